/*
 * Shows and edits the settings of one manual step: calibration gas, cal and dilution flows, ozone
 * generator mode with its mV or PPB setpoint, and duration. Initialize must run before OpenScreen.
 * It localizes the labels, binds one of three tag families chosen by the Generation.Type given to
 * the constructor, looks up optional generator feature tags, and builds a list of gas availability
 * tags aligned with the gas enum items. OpenScreen marks unavailable enum items, fills the buttons
 * from the tags and subscribes to tag change events; CloseScreen removes those subscriptions. Tag
 * changes re-render the matching button, and button clicks open the shell editor and write the
 * chosen value into the tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Sub-screen whose buttons mirror tag values and whose clicks edit them; every UI-touching
    /// method re-invokes itself on the control's thread when InvokeRequired is true.
    /// </summary>
    public class StepManualScreen : HmiSubScreen
    {
        private IContainer components;

        /// <summary>
        /// Chooses which tag family Initialize binds and whether the duration row stays visible;
        /// the one-argument constructor sets Static.
        /// </summary>
        Generation.Type ctlType;

        /// <summary>
        /// Outer panel holding every other control; for non-Static types Initialize shortens it so
        /// the duration row at the bottom is cut off.
        /// </summary>
        private HmiRoundPanel pnlStep;
        private HmiButton btCalGas;
        private HmiLabel lbCalGas;
        private HmiLabel lbCalFlow;
        private HmiButton btDuration;
        private HmiLabel lbDuration;
        private HmiLabel lbFlowUnits;
        private HmiButton btCalFlow;
        private HmiLabel lbDurationUnits;
        private HmiLabel lbGenModePPB;
        private HmiButton btGenMode;
        private HmiLabel lbGenMode;

        private HmiRoundPanel pnlFlow;
        private HmiLabel lbFlow;
        private HmiLabel lbDilFlow;
        private HmiButton btDilFlow;

        /// <summary>
        /// The mV pair and the PPB pair occupy the same coordinates in this panel, so
        /// UpdateO3GenMode shows at most one pair at a time.
        /// </summary>
        private HmiRoundPanel pnlGenMode;
        private HmiLabel lbO3Gen;
        private HmiButton btGenModePPB;
        private HmiButton btGenModeMV;
        private HmiLabel lbGenModeMV; //in MV

       
        /// <summary>
        /// Step setting tags bound in Initialize, with tag names that depend on ctlType; all are
        /// used without null checks after Initialize.
        /// </summary>
        TagEnum stepCalGas;
        TagDouble stepCalFlow;
        TagDouble stepDilFlow;

        /// <summary>
        /// Optional feature flags found with TryFindByName; the null checks elsewhere cover a tag
        /// that was not found.
        /// </summary>
        TagBool o3GenOpt;
        TagBool o3GenRefOpt;
        TagBool o3PhotoOpt;

        /// <summary>
        /// Its enum items REF and BNCH get their Param set by UpdateO3GenAvail, and UpdateO3GenMode
        /// reads that Param.
        /// </summary>
        TagEnum stepO3GenMode;
        TagDouble stepO3GenMV;
        TagDouble stepO3GenPPB;

        /// <summary>
        /// Bound to the same tag name whatever ctlType is.
        /// </summary>
        TagDouble stepDuration;

        /// <summary>
        /// One entry per item of stepCalGas.Enums, in the same order; a null entry means no
        /// availability tag exists, and UpdateGasAvail treats that item as available.
        /// </summary>
        List<TagBool> gasAvail;

        private HmiLabel lbStepName;

        public StepManualScreen(HmiScreen screen)
            : this(screen, Generation.Type.Static)
        { }

        /// <summary>
        /// InitializeComponent must run before applySkin, because skinning needs the controls to
        /// exist; applySkin does nothing when Shell is null.
        /// </summary>
        public StepManualScreen(HmiScreen screen, Generation.Type type)
            : base(screen)
        {
            /* This call is required by the Windows.Forms Designer. */
            InitializeComponent();
            ctlType = type;
            applySkin();
        }

        /// <summary>
        /// Relies on Initialize having set gasAvail and the step tags. Any exception is logged, and
        /// base.OpenScreen still runs through the finally block.
        /// </summary>
        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }
            try
            {
                // Availability is refreshed before the handlers are attached, so the enum Params
                // are current before the first display.
                UpdateGasAvail();
                foreach (TagBool tb in gasAvail)
                {
                    if (tb != null)
                    {
                        tb.OnTagValueChange += new EventHandler<TagEventArgs>(GasAvail_OnTagValueChange);
                    }
                }


                // Must come before UpdateStepInfo, because UpdateO3GenMode forces the mode to OFF
                // when the current item's Param is "INVALID".
                UpdateO3GenAvail();
                if (o3GenOpt != null)
                {
                    o3GenOpt.OnTagValueChange += new EventHandler<TagEventArgs>(O3GenAvail_OnTagValueChange);
                }
                if (o3GenRefOpt != null)
                {
                    o3GenRefOpt.OnTagValueChange += new EventHandler<TagEventArgs>(O3GenAvail_OnTagValueChange);
                }
                if (o3PhotoOpt != null)
                {
                    o3PhotoOpt.OnTagValueChange += new EventHandler<TagEventArgs>(O3GenAvail_OnTagValueChange);
                }


                // Fills every button once before the events are hooked, so the screen shows
                // current values even if no tag changes later.
                UpdateStepInfo();
                stepCalGas.OnTagValueChange += new EventHandler<TagEventArgs>(StepCalGas_OnTagValueChange);
                stepCalFlow.OnTagValueChange += new EventHandler<TagEventArgs>(StepCalFlow_OnTagValueChange);
                stepDilFlow.OnTagValueChange += new EventHandler<TagEventArgs>(StepDilFlow_OnTagValueChange);
                stepO3GenMode.OnTagValueChange += new EventHandler<TagEventArgs>(StepO3GenMode_OnTagValueChange);
                stepO3GenMV.OnTagValueChange += new EventHandler<TagEventArgs>(StepO3GenMV_OnTagValueChange);
                stepO3GenPPB.OnTagValueChange += new EventHandler<TagEventArgs>(StepO3GenPPB_OnTagValueChange);
                stepDuration.OnTagValueChange += new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
            }
            catch (Exception e)
            {
                Shell.Log.Info(String.Format("StepManualScreen.OpenScreen exception: {0}", e.Message));
            }
            finally
            {
                base.OpenScreen();
            }
        }

        /// <summary>
        /// The -= calls build new delegates, but C# delegates with the same target and method
        /// compare equal, so they remove the handlers OpenScreen added.
        /// </summary>
        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }
            try
            {
                foreach (TagBool tb in gasAvail)
                {
                    if (tb != null)
                    {
                        tb.OnTagValueChange -= new EventHandler<TagEventArgs>(GasAvail_OnTagValueChange);
                    }
                }

                if (o3GenOpt != null)
                {
                    o3GenOpt.OnTagValueChange -= new EventHandler<TagEventArgs>(O3GenAvail_OnTagValueChange);
                }
                if (o3GenRefOpt != null)
                {
                    o3GenRefOpt.OnTagValueChange -= new EventHandler<TagEventArgs>(O3GenAvail_OnTagValueChange);
                }
                if (o3PhotoOpt != null)
                {
                    o3PhotoOpt.OnTagValueChange -= new EventHandler<TagEventArgs>(O3GenAvail_OnTagValueChange);
                }

                stepCalGas.OnTagValueChange -= new EventHandler<TagEventArgs>(StepCalGas_OnTagValueChange);
                stepCalFlow.OnTagValueChange -= new EventHandler<TagEventArgs>(StepCalFlow_OnTagValueChange);
                stepDilFlow.OnTagValueChange -= new EventHandler<TagEventArgs>(StepDilFlow_OnTagValueChange);
                stepO3GenMode.OnTagValueChange -= new EventHandler<TagEventArgs>(StepO3GenMode_OnTagValueChange);
                stepO3GenMV.OnTagValueChange -= new EventHandler<TagEventArgs>(StepO3GenMV_OnTagValueChange);
                stepO3GenPPB.OnTagValueChange -= new EventHandler<TagEventArgs>(StepO3GenPPB_OnTagValueChange);
                stepDuration.OnTagValueChange -= new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
            }
            catch (Exception e)
            {
                // Any exception here is logged at Info level, and base.CloseScreen still runs in
                // the finally block.
                Shell.Log.Info(String.Format("StepManualScreen.CloseScreen already called: {0}", e.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        /// <summary>
        /// Localizes the labels, binds the tags for ctlType and builds gasAvail. Exceptions are
        /// logged as errors, and base.Initialize still runs in the finally block.
        /// </summary>
        public override void Initialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Initialize));
                return;
            }

            try
            {
                lbCalGas.Text = Localizer.GetRequiredString("Gas");
                lbFlow.Text = Localizer.GetRequiredString("Flow");
                lbCalFlow.Text = Localizer.GetRequiredString("Cal");
                lbDilFlow.Text = Localizer.GetRequiredString("Dil");
                lbFlowUnits.Text = Localizer.GetRequiredString("SLPM");
                lbO3Gen.Text = Localizer.GetRequiredString("O3Gen");
                lbGenMode.Text = Localizer.GetRequiredString("Mode");
                lbGenModeMV.Text = Localizer.GetRequiredString("MillivoltAbbrev");
                lbGenModePPB.Text = Localizer.GetRequiredString("PPB");
                lbDuration.Text = Localizer.GetRequiredString("Duration");
                lbDurationUnits.Text = Localizer.GetRequiredString("Minutes");
                // ToUpper uses the current culture, so the heading is upper-cased by the rules of
                // the active locale.
                lbStepName.Text = Localizer.GetRequiredString("Manual").ToUpper();

                // Static binds the STEP_* tags. Any other type first shortens pnlStep: lbDuration
                // sits at Y 191, so the height becomes 190 of 245, clipping the duration label,
                // button and units. DynamicCal then binds the LEVEL_* tags, and any remaining type
                // binds the MAN_* tags.
                if (ctlType == Generation.Type.Static)
                {
                    stepCalGas = Shell.TagsManager.FindByName<TagEnum>("STEP_MAN_CAL_GAS");
                    stepCalFlow = Shell.TagsManager.FindByName<TagDouble>("STEP_CAL_FLOW");
                    stepDilFlow = Shell.TagsManager.FindByName<TagDouble>("STEP_DIL_FLOW");
                    stepO3GenMode = Shell.TagsManager.FindByName<TagEnum>("STEP_O3_GEN_MODE");
                    stepO3GenMV = Shell.TagsManager.FindByName<TagDouble>("STEP_O3_GEN_MV");
                    stepO3GenPPB = Shell.TagsManager.FindByName<TagDouble>("STEP_O3_GEN_PPB");
                }
                else
                {
                    // Dynamic cal and LCR have duration
                    //
                    pnlStep.Height = lbDuration.Location.Y - 1;

                    // Dynamic cal and LCR have different manual controls on the step panel
                    //
                    if (ctlType == Generation.Type.DynamicCal)
                    {
                        // DynamicCal binds the LEVEL_* family.
                        stepCalGas = Shell.TagsManager.FindByName<TagEnum>("LEVEL_MAN_CAL_GAS");
                        stepCalFlow = Shell.TagsManager.FindByName<TagDouble>("LEVEL_CAL_FLOW");
                        stepDilFlow = Shell.TagsManager.FindByName<TagDouble>("LEVEL_DIL_FLOW");
                        stepO3GenMode = Shell.TagsManager.FindByName<TagEnum>("LEVEL_O3_GEN_MODE");
                        stepO3GenMV = Shell.TagsManager.FindByName<TagDouble>("LEVEL_O3_GEN_MV");
                        stepO3GenPPB = Shell.TagsManager.FindByName<TagDouble>("LEVEL_O3_GEN_PPB");
                    }
                    else // only non-generating screen
                    {
                        // Every type other than Static and DynamicCal lands here and uses the
                        // MAN_* family.
                        stepCalGas = Shell.TagsManager.FindByName<TagEnum>("MAN_TARG_GAS_NAME");
                        stepCalFlow = Shell.TagsManager.FindByName<TagDouble>("MAN_TARG_CAL_FLOW");
                        stepDilFlow = Shell.TagsManager.FindByName<TagDouble>("MAN_TARG_DIL_FLOW");
                        stepO3GenMode = Shell.TagsManager.FindByName<TagEnum>("MAN_O3_GEN_MODE");
                        stepO3GenMV = Shell.TagsManager.FindByName<TagDouble>("MAN_O3_GEN_MV");
                        stepO3GenPPB = Shell.TagsManager.FindByName<TagDouble>("MAN_O3_GEN_PPB");
                    }
                }
                stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");

                // Determine which optional components
                //
                Shell.TagsManager.TryFindByName<TagBool>("FO_O3_GEN", out o3GenOpt);
                // These lookups do not stop Initialize when a tag is absent.
                Shell.TagsManager.TryFindByName<TagBool>("FO_O3_GEN_REF", out o3GenRefOpt);
                Shell.TagsManager.TryFindByName<TagBool>("FO_PHOTO", out o3PhotoOpt);

                // Tags for each available gas should be named XXX_AVAIL
                //
                gasAvail = new List<TagBool>();
                String name;
                TagBool avail;
                // Looks up one tag per gas enum item by appending "_AVAIL" to the item name; for
                // example, an item named X maps to X_AVAIL.
                foreach (EnumItem item in stepCalGas.Enums)
                {
                    name = item.Name + "_AVAIL"; 
                    if (Shell.TagsManager.TryFindByName<TagBool>(name, out avail))
                    {
                        gasAvail.Add(avail);
                    }
                    else
                    {
                        // The null placeholder keeps gasAvail indexes aligned with the enum items,
                        // which UpdateGasAvail walks in lockstep.
                        gasAvail.Add(null);
                    }
                }

            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("StepManualScreen.Initialize exception: {0}",e.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        #region Apply skins
        /// <summary>
        /// Skins the whole control first, then panels and labels as Light and value buttons as
        /// Editable.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            {
                return;  // can't do it w/o a shell
            }
            // Everything below overrides the base skin for individual controls.
            HmiSkinner.Apply(this);

            // Panels
            //
            HmiSkinner.Apply(pnlStep, SkinType.Light);
            HmiSkinner.Apply(lbStepName, SkinType.Light);
            HmiSkinner.Apply(pnlFlow, SkinType.Light);
            HmiSkinner.Apply(pnlGenMode, SkinType.Light);

            
            // Labels
            //
            HmiSkinner.Apply(lbCalGas, SkinType.Light);
            HmiSkinner.Apply(lbFlow, SkinType.Light);
            HmiSkinner.Apply(lbCalFlow, SkinType.Light);
            HmiSkinner.Apply(lbDilFlow, SkinType.Light);
            HmiSkinner.Apply(lbO3Gen, SkinType.Light);
            HmiSkinner.Apply(lbGenMode, SkinType.Light);
            HmiSkinner.Apply(lbGenModePPB, SkinType.Light);
            HmiSkinner.Apply(lbGenModeMV, SkinType.Light);
            HmiSkinner.Apply(lbFlowUnits, SkinType.Light);

            // Buttons
            //
            HmiSkinner.Apply(btCalGas, SkinType.Editable);
            HmiSkinner.Apply(btCalFlow, SkinType.Editable);
            HmiSkinner.Apply(btDilFlow, SkinType.Editable);
            HmiSkinner.Apply(btGenMode, SkinType.Editable);
            HmiSkinner.Apply(btGenModePPB, SkinType.Editable);
            HmiSkinner.Apply(btGenModeMV, SkinType.Editable);
            HmiSkinner.Apply(lbDuration, SkinType.Light);
            HmiSkinner.Apply(lbDurationUnits, SkinType.Light);
            HmiSkinner.Apply(btDuration, SkinType.Editable);
        }
        #endregion

        /// <summary>
        /// Walks the enum items and gasAvail side by side and stops at the shorter list. A null tag
        /// or a true value clears Param; a false value marks the item "INVALID". For example, with
        /// tags [null, false], the first item gets an empty Param and the second gets "INVALID".
        /// </summary>
        private void UpdateGasAvail()
        {
            using (IEnumerator<EnumItem> ieItem = stepCalGas.Enums.GetEnumerator())
            using (IEnumerator<TagBool> ieBool = gasAvail.GetEnumerator())
            {
                while (ieItem.MoveNext() && ieBool.MoveNext())
                {
                    if (ieBool.Current == null || ieBool.Current.Value)
                    {
                        ieItem.Current.Param = String.Empty;
                    }
                    else
                    {
                        ieItem.Current.Param = "INVALID";
                    }
                }
            }
        }

        /// <summary>
        /// Only items named REF and BNCH are changed; every other item keeps its Param. REF needs
        /// o3GenRefOpt present and true, and BNCH needs o3PhotoOpt present and true; otherwise the
        /// item becomes "INVALID".
        /// </summary>
        private void UpdateO3GenAvail()
        {
            foreach (EnumItem item in stepO3GenMode.Enums)
            {
                if (item.Name == "REF")
                {
                    item.Param = (o3GenRefOpt != null && o3GenRefOpt.Value) ? String.Empty : "INVALID";
                }
                else if (item.Name == "BNCH")
                {
                    item.Param = (o3PhotoOpt != null && o3PhotoOpt.Value) ? String.Empty : "INVALID";
                }
            }
        }

        /// <summary>
        /// Re-renders every button from its tag. UpdateO3GenMode may rewrite the mode tag before
        /// its setpoint buttons are filled.
        /// </summary>
        private void UpdateStepInfo()
        {
            UpdateCalGas();
            UpdateCalFlow();
            UpdateDilFlow();
            UpdateO3GenMode();
            UpdateO3GenDriveMV();
            UpdateO3GenDrivePPB();
            UpdateDuration();
        }

        /// <summary>
        /// This and the other Update methods marshal to the UI thread, so tag event handlers can
        /// call them from any thread.
        /// </summary>
        private void UpdateCalGas()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateCalGas));
                return;
            }
            // HmiValueStr is the tag's display text, which can differ from ValueStr.
            btCalGas.Text = stepCalGas.HmiValueStr;
        }

        private void UpdateCalFlow()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateCalFlow));
                return;
            }
            btCalFlow.Text = stepCalFlow.HmiValueStr;
        }

        private void UpdateDilFlow()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateDilFlow));
                return;
            }
            btDilFlow.Text = stepDilFlow.HmiValueStr;
        }

        /// <summary>
        /// Enforces generator availability, then shows the setpoint matching the mode.
        /// </summary>
        private void UpdateO3GenMode()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateO3GenMode));
                return;
            }
            // With no generator option tag, or with it false, the mode button is disabled and the
            // tag is forced to OFF.
            if (o3GenOpt == null || o3GenOpt.Value == false) // no generator available
            {
                btGenMode.Enabled = false;
                stepO3GenMode.ValueStr = "OFF";
            }
            else
            {
                btGenMode.Enabled = true;
                // A mode item made "INVALID" by UpdateO3GenAvail, such as REF while the reference
                // option is off, is also reset to OFF.
                if (stepO3GenMode.Value.Param == "INVALID")
                {
                    stepO3GenMode.ValueStr = "OFF";
                }
            }
            // Read after any forced reset, so the button shows the value actually left in the tag.
            btGenMode.Text = stepO3GenMode.HmiValueStr;

            // CNST shows the mV pair; REF and BNCH show the PPB pair; OFF hides both. Any other
            // value leaves visibility as it was.
            switch (stepO3GenMode.ValueStr)
            {
                case "OFF":
                    lbGenModePPB.Hide();
                    btGenModePPB.Hide();
                    lbGenModeMV.Hide();
                    btGenModeMV.Hide();
                    break;
                case "CNST":
                    lbGenModePPB.Hide();
                    btGenModePPB.Hide();
                    lbGenModeMV.Show();
                    btGenModeMV.Show();
                    break;
                case "REF":
                    lbGenModeMV.Hide();
                    btGenModeMV.Hide();
                    lbGenModePPB.Show();
                    btGenModePPB.Show();
                    break;
                case "BNCH":
                    lbGenModeMV.Hide();
                    btGenModeMV.Hide();
                    lbGenModePPB.Show();
                    btGenModePPB.Show();
                    break;
            }
        }

        private void UpdateO3GenDriveMV()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateO3GenDriveMV));
                return;
            }
            btGenModeMV.Text = stepO3GenMV.HmiValueStr;
        }

        private void UpdateO3GenDrivePPB()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateO3GenDrivePPB));
                return;
            }
            btGenModePPB.Text = stepO3GenPPB.HmiValueStr;
        }

        private void UpdateDuration()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateDuration));
                return;
            }
            btDuration.Text = stepDuration.HmiValueStr;
        }

        /// <summary>
        /// A gas availability change updates the item Params first, then re-renders the gas button.
        /// </summary>
        private void GasAvail_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateGasAvail();
            UpdateCalGas();  // Edit list may have changed
        }

        /// <summary>
        /// Any of the three generator option tags changing re-marks the REF and BNCH items, then
        /// re-applies the mode rules, which may force OFF.
        /// </summary>
        private void O3GenAvail_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateO3GenAvail();
            UpdateO3GenMode(); // Edit list may have changed
        }

        /// <summary>
        /// This and the handlers below each refresh only the button tied to the tag that changed.
        /// </summary>
        private void StepCalGas_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateCalGas();
        }

        private void StepCalFlow_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateCalFlow();
        }

        private void StepDilFlow_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDilFlow();
        }

        private void StepO3GenMode_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateO3GenMode();
        }

        private void StepO3GenMV_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateO3GenDriveMV();
        }

        private void StepO3GenPPB_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateO3GenDrivePPB();
        }

        private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        // Handle button clicks
        // -----------------------------------------------------------------------------
        //
        private void btStepCalGas_Click(object sender, EventArgs e)
        {
            // Marshals through the two-argument invoker so sender and e are passed to the
            // re-invocation.
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btStepCalGas_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // The string returned by ShowEditor is written through ValueStr. If anything
                // throws, the exception is swallowed and this call does not assign the tag.
                stepCalGas.ValueStr = Shell.ShowEditor(stepCalGas);
            }
            catch { }
        }

        private void btCalFlow_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btCalFlow_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // Same pattern as the gas button; the editor result is parsed by the tag through
                // ValueStr.
                stepCalFlow.ValueStr = Shell.ShowEditor(stepCalFlow);
            }
            catch { }
        }

        private void btDilFlow_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btDilFlow_Click), new object[] { sender, e });
                return;
            }
            try
            {
                stepDilFlow.ValueStr = Shell.ShowEditor(stepDilFlow);
            }
            catch { }
        }

        private void btGenMode_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btGenMode_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // btGenMode is disabled while no generator is available, so this edit is reachable
                // only when UpdateO3GenMode has enabled it.
                stepO3GenMode.ValueStr = Shell.ShowEditor(stepO3GenMode);
            }
            catch { }
        }

        private void btGenModePPB_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btGenModePPB_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // Only reachable while the PPB pair is shown, which is in REF or BNCH mode.
                stepO3GenPPB.ValueStr = Shell.ShowEditor(stepO3GenPPB);
            }
            catch { }
        }

        private void btGenModeMV_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btGenModeMV_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // Only reachable while the mV pair is shown, which is in CNST mode.
                stepO3GenMV.ValueStr = Shell.ShowEditor(stepO3GenMV);
            }
            catch { }
        }

        private void btStepDuration_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btStepDuration_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // For non-Static types this button lies below pnlStep's shortened height.
                stepDuration.ValueStr = Shell.ShowEditor(stepDuration);
            }
            catch { }
        }

        /// <summary>
        /// Builds the fixed 561x245 layout. The gas row is at Y 4, pnlFlow at Y 59, pnlGenMode at Y
        /// 125 and the duration row at Y 191, with the mV and PPB pairs overlapping at X 372 and
        /// 486. Each value button's Click handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlStep = new HmiRoundPanel();
            this.lbStepName = new HmiLabel();
            this.pnlGenMode = new HmiRoundPanel();
            this.lbO3Gen = new HmiLabel();
            this.lbGenMode = new HmiLabel();
            this.btGenMode = new HmiButton();
            this.lbGenModeMV = new HmiLabel();
            this.btGenModePPB = new HmiButton();
            this.btGenModeMV = new HmiButton();
            this.lbGenModePPB = new HmiLabel();
            this.pnlFlow = new HmiRoundPanel();
            this.lbFlow = new HmiLabel();
            this.lbDilFlow = new HmiLabel();
            this.btDilFlow = new HmiButton();
            this.lbCalFlow = new HmiLabel();
            this.lbFlowUnits = new HmiLabel();
            this.btCalFlow = new HmiButton();
            this.lbDurationUnits = new HmiLabel();
            this.btDuration = new HmiButton();
            this.lbDuration = new HmiLabel();
            this.lbCalGas = new HmiLabel();
            this.btCalGas = new HmiButton();

            this.pnlStep.SuspendLayout();
            this.pnlGenMode.SuspendLayout();
            this.pnlFlow.SuspendLayout();      
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.pnlGenMode);
            this.pnlStep.Controls.Add(this.pnlFlow);
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.Controls.Add(this.lbCalGas);
            this.pnlStep.Controls.Add(this.btCalGas);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 245);
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = System.Drawing.Color.Transparent;
            this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStepName.Location = new System.Drawing.Point(6, 3);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new System.Drawing.Size(98, 30);
            this.lbStepName.Text = "MANUAL";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlGenMode
            // 
            this.pnlGenMode.BorderColor = System.Drawing.Color.Black;
            this.pnlGenMode.Controls.Add(this.lbO3Gen);
            this.pnlGenMode.Controls.Add(this.lbGenMode);
            this.pnlGenMode.Controls.Add(this.btGenMode);
            this.pnlGenMode.Controls.Add(this.lbGenModeMV);
            this.pnlGenMode.Controls.Add(this.btGenModePPB);
            this.pnlGenMode.Controls.Add(this.btGenModeMV);
            this.pnlGenMode.Controls.Add(this.lbGenModePPB);
            this.pnlGenMode.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlGenMode.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlGenMode.Location = new System.Drawing.Point(3, 125);
            this.pnlGenMode.Name = "pnlGenMode";
            this.pnlGenMode.Radius = 16;
            this.pnlGenMode.Size = new System.Drawing.Size(555, 62);
            // 
            // lbO3Gen
            // 
            this.lbO3Gen.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbO3Gen.BackColor = System.Drawing.Color.Transparent;
            this.lbO3Gen.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbO3Gen.Location = new System.Drawing.Point(3, 6);
            this.lbO3Gen.MarginLeftRight = 2;
            this.lbO3Gen.Name = "lbO3Gen";
            this.lbO3Gen.Size = new System.Drawing.Size(98, 50);
            this.lbO3Gen.Text = "O3 Gen";
            this.lbO3Gen.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbO3Gen.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbGenMode
            // 
            this.lbGenMode.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbGenMode.BackColor = System.Drawing.Color.Transparent;
            this.lbGenMode.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGenMode.Location = new System.Drawing.Point(107, 6);
            this.lbGenMode.MarginLeftRight = 2;
            this.lbGenMode.Name = "lbGenMode";
            this.lbGenMode.Size = new System.Drawing.Size(75, 50);
            this.lbGenMode.Text = "Mode";
            this.lbGenMode.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbGenMode.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btGenMode
            // 
            this.btGenMode.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btGenMode.DisabledBackColor = System.Drawing.Color.Empty;
            this.btGenMode.DisabledColor = System.Drawing.Color.Empty;
            this.btGenMode.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btGenMode.ForeColor = System.Drawing.Color.White;
            this.btGenMode.Location = new System.Drawing.Point(188, 6);
            this.btGenMode.Name = "btGenMode";
            this.btGenMode.Size = new System.Drawing.Size(110, 50);
            this.btGenMode.TabIndex = 67;
            this.btGenMode.Text = "Bench";
            this.btGenMode.Click += new System.EventHandler(btGenMode_Click);
            // 
            // lbGenModeMV
            // 
            this.lbGenModeMV.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbGenModeMV.BackColor = System.Drawing.Color.Transparent;
            this.lbGenModeMV.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGenModeMV.Location = new System.Drawing.Point(486, 6);
            this.lbGenModeMV.MarginLeftRight = 2;
            this.lbGenModeMV.Name = "lbGenModeMV";
            this.lbGenModeMV.Size = new System.Drawing.Size(66, 50);
            this.lbGenModeMV.Text = "mV";
            this.lbGenModeMV.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btGenModePPB
            // 
            this.btGenModePPB.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btGenModePPB.DisabledBackColor = System.Drawing.Color.Empty;
            this.btGenModePPB.DisabledColor = System.Drawing.Color.Empty;
            this.btGenModePPB.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btGenModePPB.ForeColor = System.Drawing.Color.White;
            this.btGenModePPB.Location = new System.Drawing.Point(372, 6);
            this.btGenModePPB.Name = "btGenModePPB";
            this.btGenModePPB.Size = new System.Drawing.Size(110, 50);
            this.btGenModePPB.TabIndex = 72;
            this.btGenModePPB.Text = "PPB";
            this.btGenModePPB.Click += new System.EventHandler(btGenModePPB_Click);
            // 
            // btGenModeMV
            // 
            this.btGenModeMV.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btGenModeMV.DisabledBackColor = System.Drawing.Color.Empty;
            this.btGenModeMV.DisabledColor = System.Drawing.Color.Empty;
            this.btGenModeMV.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btGenModeMV.ForeColor = System.Drawing.Color.White;
            this.btGenModeMV.Location = new System.Drawing.Point(372, 6);
            this.btGenModeMV.Name = "btGenModeMV";
            this.btGenModeMV.Size = new System.Drawing.Size(110, 50);
            this.btGenModeMV.TabIndex = 77;
            this.btGenModeMV.Text = "mV";
            this.btGenModeMV.Click += new System.EventHandler(btGenModeMV_Click);
            // 
            // lbGenModePPB
            // 
            this.lbGenModePPB.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbGenModePPB.BackColor = System.Drawing.Color.Transparent;
            this.lbGenModePPB.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGenModePPB.Location = new System.Drawing.Point(486, 6);
            this.lbGenModePPB.MarginLeftRight = 2;
            this.lbGenModePPB.Name = "lbGenModePPB";
            this.lbGenModePPB.Size = new System.Drawing.Size(66, 50);
            this.lbGenModePPB.Text = "PPB";
            this.lbGenModePPB.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlFlow
            // 
            this.pnlFlow.BorderColor = System.Drawing.Color.Black;
            this.pnlFlow.Controls.Add(this.lbFlow);
            this.pnlFlow.Controls.Add(this.lbDilFlow);
            this.pnlFlow.Controls.Add(this.btDilFlow);
            this.pnlFlow.Controls.Add(this.lbCalFlow);
            this.pnlFlow.Controls.Add(this.lbFlowUnits);
            this.pnlFlow.Controls.Add(this.btCalFlow);
            this.pnlFlow.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlFlow.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlFlow.Location = new System.Drawing.Point(3, 59);
            this.pnlFlow.Name = "pnlFlow";
            this.pnlFlow.Radius = 16;
            this.pnlFlow.Size = new System.Drawing.Size(555, 62);
            // 
            // lbFlow
            // 
            this.lbFlow.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbFlow.BackColor = System.Drawing.Color.Transparent;
            this.lbFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbFlow.Location = new System.Drawing.Point(3, 6);
            this.lbFlow.MarginLeftRight = 2;
            this.lbFlow.Name = "lbFlow";
            this.lbFlow.Size = new System.Drawing.Size(98, 50);
            this.lbFlow.Text = "Flow";
            this.lbFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbDilFlow
            // 
            this.lbDilFlow.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDilFlow.BackColor = System.Drawing.Color.Transparent;
            this.lbDilFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDilFlow.Location = new System.Drawing.Point(303, 6);
            this.lbDilFlow.MarginLeftRight = 2;
            this.lbDilFlow.Name = "lbDilFlow";
            this.lbDilFlow.Size = new System.Drawing.Size(65, 50);
            this.lbDilFlow.Text = "Dil";
            this.lbDilFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDilFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDilFlow
            // 
            this.btDilFlow.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDilFlow.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDilFlow.DisabledColor = System.Drawing.Color.Empty;
            this.btDilFlow.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDilFlow.ForeColor = System.Drawing.Color.White;
            this.btDilFlow.Location = new System.Drawing.Point(372, 6);
            this.btDilFlow.Name = "btDilFlow";
            this.btDilFlow.Size = new System.Drawing.Size(110, 50);
            this.btDilFlow.TabIndex = 70;
            this.btDilFlow.Text = "Flow";
            this.btDilFlow.Click += new System.EventHandler(btDilFlow_Click);
            // 
            // lbCalFlow
            // 
            this.lbCalFlow.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCalFlow.BackColor = System.Drawing.Color.Transparent;
            this.lbCalFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbCalFlow.Location = new System.Drawing.Point(117, 6);
            this.lbCalFlow.MarginLeftRight = 2;
            this.lbCalFlow.Name = "lbCalFlow";
            this.lbCalFlow.Size = new System.Drawing.Size(65, 50);
            this.lbCalFlow.Text = "Cal";
            this.lbCalFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbCalFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbFlowUnits
            // 
            this.lbFlowUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbFlowUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbFlowUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbFlowUnits.Location = new System.Drawing.Point(486, 6);
            this.lbFlowUnits.MarginLeftRight = 2;
            this.lbFlowUnits.Name = "lbFlowUnits";
            this.lbFlowUnits.Size = new System.Drawing.Size(66, 50);
            this.lbFlowUnits.Text = "SLPM";
            this.lbFlowUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalFlow
            // 
            this.btCalFlow.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalFlow.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalFlow.DisabledColor = System.Drawing.Color.Empty;
            this.btCalFlow.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalFlow.ForeColor = System.Drawing.Color.White;
            this.btCalFlow.Location = new System.Drawing.Point(188, 6);
            this.btCalFlow.Name = "btCalFlow";
            this.btCalFlow.Size = new System.Drawing.Size(110, 50);
            this.btCalFlow.TabIndex = 56;
            this.btCalFlow.Text = "Flow";
            this.btCalFlow.Click += new System.EventHandler(btCalFlow_Click);
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDurationUnits.Location = new System.Drawing.Point(315, 191);
            this.lbDurationUnits.MarginLeftRight = 2;
            this.lbDurationUnits.Name = "lbDurationUnits";
            this.lbDurationUnits.Size = new System.Drawing.Size(170, 50);
            this.lbDurationUnits.Text = "Minutes";
            this.lbDurationUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDuration
            // 
            this.btDuration.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDuration.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDuration.DisabledColor = System.Drawing.Color.Empty;
            this.btDuration.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDuration.ForeColor = System.Drawing.Color.White;
            this.btDuration.Location = new System.Drawing.Point(191, 191);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new System.Drawing.Size(110, 50);
            this.btDuration.TabIndex = 60;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new System.EventHandler(btStepDuration_Click);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = System.Drawing.Color.Transparent;
            this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDuration.Location = new System.Drawing.Point(6, 191);
            this.lbDuration.MarginLeftRight = 2;
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new System.Drawing.Size(179, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbCalGas
            // 
            this.lbCalGas.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCalGas.BackColor = System.Drawing.Color.Transparent;
            this.lbCalGas.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbCalGas.Location = new System.Drawing.Point(110, 4);
            this.lbCalGas.MarginLeftRight = 2;
            this.lbCalGas.Name = "lbCalGas";
            this.lbCalGas.Size = new System.Drawing.Size(75, 50);
            this.lbCalGas.Text = "Gas";
            this.lbCalGas.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbCalGas.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalGas
            // 
            this.btCalGas.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalGas.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalGas.DisabledColor = System.Drawing.Color.Empty;
            this.btCalGas.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalGas.ForeColor = System.Drawing.Color.White;
            this.btCalGas.Location = new System.Drawing.Point(191, 4);
            this.btCalGas.Name = "btCalGas";
            this.btCalGas.Size = new System.Drawing.Size(110, 50);
            this.btCalGas.TabIndex = 49;
            this.btCalGas.Text = "Gas";
            this.btCalGas.Click += new System.EventHandler(btStepCalGas_Click);
            			
            // 
            // StepManualScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepManualScreen";
            this.Size = new System.Drawing.Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.pnlGenMode.ResumeLayout(false);
            this.pnlFlow.ResumeLayout(false);

            this.ResumeLayout(false);
        }  
    }
}
