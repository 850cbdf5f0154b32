/*
 * Shows and edits the settings of one generation step: gas, concentration, concentration units,
 * total flow and duration. Each setting is a button bound to a tag. Initialize must run before
 * OpenScreen, because it picks the tag set for the generation type and fills the fields that
 * OpenScreen and CloseScreen dereference. OpenScreen subscribes to tag changes and refreshes every
 * button, and CloseScreen removes those subscriptions. Gas availability tags mark unavailable enum
 * items with the Param "INVALID", and a selected gas that becomes unavailable is forced to "ZERO",
 * which hides the concentration and units buttons.
 */
namespace Cylavel.HMI.Controls.Screens
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Tags;
    using Type = Cylavel.Library.Generation.Type;

    public class StepGenerateScreen : HmiSubScreen
    {
        #region Fields

        /// <summary>
        /// Chooses the tag family in Initialize: Manual binds the STEP_ tags, LevelOnly binds the
        /// LEVEL_ tags, and any other value binds the AUTO_TARG_ tags.
        /// </summary>
        private Type ctlType;
        private TagEnum stepCalGas;
        private TagDouble stepCalGasConc;
        private TagEnum stepCalGasUnits;
        private TagDouble stepTotalFlow;
        private TagDouble stepDuration;
        /// <summary>
        /// Left null when FO_O3_GEN is not found, so every use checks it first. It also acts as the
        /// availability tag for an "O3" gas item that has no O3_AVAIL tag.
        /// </summary>
        private TagBool o3GenOpt;
        /// <summary>
        /// Matches stepCalGas.Enums by position, one entry per enum item. A null entry means the
        /// gas has no availability tag and is treated as always available.
        /// </summary>
        private List<TagBool> gasAvail;

        #endregion

        #region Constructors

        /// <summary>
        /// Uses the Manual tag set by default.
        /// </summary>
        public StepGenerateScreen(HmiScreen screen) : this(screen, Type.Manual)
        {             
        }

        public StepGenerateScreen(HmiScreen screen, Type type) : base(screen)
        {
            InitializeComponent();
            ctlType = type;
            // On instrument family "703" only the flow controls are hidden. The flow tag is still
            // bound, and UpdateTotalFlow still writes the button text.
            if (Configuration.Instance.InstrumentFamily == "703")
            {
                lbTotalFlow.Visible = false;
                btTotalFlow.Visible = false;
                lbTotalFlowUnits.Visible = false;
            }
            // Runs after InitializeComponent because it styles the controls created there.
            applySkin();
        }

        #endregion

        #region Methodes

        public override void OpenScreen()
        {
            // Re-enters on the UI thread so that tag subscriptions and control updates happen
            // there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OpenScreen));
            }
            else
            {
                try
                {
                    // Availability marks are refreshed before UpdateStepInfo, so UpdateCalGas sees
                    // current Param values and can reset an unavailable selected gas to "ZERO".
                    UpdateGasAvail();

                    foreach (TagBool gas in gasAvail)
                    {
                        if (gas != null)
                        {
                            // Null placeholders from Initialize are skipped because they have no
                            // tag to watch.
                            gas.OnTagValueChange += GasAvail_OnTagValueChange;
                        }
                    }
                    if (o3GenOpt != null)
                    {
                        // If o3GenOpt was also added to gasAvail for the O3 item, the handler is
                        // attached twice and runs twice for each change. CloseScreen removes both
                        // attachments.
                        o3GenOpt.OnTagValueChange += GasAvail_OnTagValueChange;
                    }

                    // Register event handlers. 
                    UpdateStepInfo();
                    // If Initialize failed and left any of these fields null, this throws. The
                    // catch only logs the error, so later subscriptions are skipped.
                    stepCalGas.OnTagValueChange += StepCalGas_OnTagValueChange;
                    stepCalGasConc.OnTagValueChange += StepCalGasConc_OnTagValueChange;
                    stepCalGasUnits.OnTagValueChange += StepCalGasUnits_OnTagValueChange;
                    stepTotalFlow.OnTagValueChange += StepTotalFlow_OnTagValueChange;
                    stepDuration.OnTagValueChange += StepDuration_OnTagValueChange;
                }
                catch (Exception ex)
                {
                    Shell.Log.Info(string.Format("StepGenerateScreen.OpenScreen exception: {0}", ex.Message));
                }
                finally
                {
                    // Runs even when subscription failed, so the base screen still opens.
                    base.OpenScreen();
                }
            }
        }

        public override void CloseScreen()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(CloseScreen));
            }
            else
            {
                try
                {
                    // Detaches exactly the handlers OpenScreen attached, in the same null-checked
                    // way, so the tags no longer update this screen after it closes.
                    foreach (TagBool gas in gasAvail)
                    {
                        if (gas != null)
                        {
                            gas.OnTagValueChange -= GasAvail_OnTagValueChange;
                        }
                    }
                    if (o3GenOpt != null)
                    {
                        o3GenOpt.OnTagValueChange -= GasAvail_OnTagValueChange;
                    }

                    // Unregister event handlers. 
                    stepCalGas.OnTagValueChange -= StepCalGas_OnTagValueChange;
                    stepCalGasConc.OnTagValueChange -= StepCalGasConc_OnTagValueChange;
                    stepCalGasUnits.OnTagValueChange -= StepCalGasUnits_OnTagValueChange;
                    stepTotalFlow.OnTagValueChange -= StepTotalFlow_OnTagValueChange;
                    stepDuration.OnTagValueChange -= StepDuration_OnTagValueChange;
                }
                catch (Exception ex)
                {
                    Shell.Log.Info(string.Format("StepGenerateScreen.CloseScreen already called: {0}", ex.Message));
                }
                finally
                {
                    // Runs even when unsubscribing throws, so the base close always happens.
                    base.CloseScreen();
                }
            }
        }

        public override void Initialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(Initialize));
            }
            else
            {
                try
                {
                    lbCalGas.Text = Localizer.GetRequiredString("Gas");
                    lbTotalFlow.Text = Localizer.GetRequiredString("TotalFlow");
                    lbTotalFlowUnits.Text = Localizer.GetRequiredString("SLPM");
                    lbDuration.Text = Localizer.GetRequiredString("Duration");
                    lbDurationUnits.Text = Localizer.GetRequiredString("Minutes");
                    // The header reads the localized "Auto" text in upper case for every ctlType,
                    // Manual included.
                    lbStepName.Text = Localizer.GetRequiredString("Auto").ToUpper();

                    if (ctlType == Type.Manual)
                    {
                        stepCalGas = Shell.TagsManager.FindByName<TagEnum>("STEP_CAL_GAS");
                        stepCalGasConc = Shell.TagsManager.FindByName<TagDouble>("STEP_GAS_CONC");
                        stepCalGasUnits = Shell.TagsManager.FindByName<TagEnum>("STEP_GAS_UNITS");
                        stepTotalFlow = Shell.TagsManager.FindByName<TagDouble>("STEP_TOTAL_FLOW");
                    }
                    else
                    {
                        // For non-Manual types the panel is cut off just above the duration row.
                        // With the layout values this gives 134 - 1 = 133, which clips the
                        // duration label, button and units. The duration tag is still bound.
                        pnlStep.Height = lbDuration.Location.Y -1;

                        if (ctlType == Type.LevelOnly)
                        {
                            stepCalGas = Shell.TagsManager.FindByName<TagEnum>("LEVEL_CAL_GAS");
                            stepCalGasConc = Shell.TagsManager.FindByName<TagDouble>("LEVEL_GAS_CONC");
                            stepCalGasUnits = Shell.TagsManager.FindByName<TagEnum>("LEVEL_GAS_UNITS");
                            stepTotalFlow = Shell.TagsManager.FindByName<TagDouble>("LEVEL_TOTAL_FLOW");
                        }
                        else
                        {
                            stepCalGas = Shell.TagsManager.FindByName<TagEnum>("AUTO_TARG_GAS_NAME");
                            stepCalGasConc = Shell.TagsManager.FindByName<TagDouble>("AUTO_TARG_CONC");
                            stepCalGasUnits = Shell.TagsManager.FindByName<TagEnum>("AUTO_TARG_GAS_UNITS");
                            stepTotalFlow = Shell.TagsManager.FindByName<TagDouble>("AUTO_TARG_TOTAL_FLOW");
                        }
                        
                    }

                    // Every ctlType shares the same duration tag. Only the gas, concentration,
                    // units and flow tags depend on the type.
                    stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");
                    // A missing FO_O3_GEN tag is allowed here. Later code checks o3GenOpt for
                    // null.
                    Shell.TagsManager.TryFindByName<TagBool>("FO_O3_GEN", out o3GenOpt);

                    gasAvail = new List<TagBool>();

                    // Looks up a "<name>_AVAIL" tag for each gas item. For an item named "O3", it
                    // tries "O3_AVAIL" first and falls back to o3GenOpt.
                    foreach (EnumItem item in stepCalGas.Enums)
                    {
                        string avail = item.Name + "_AVAIL";
                        TagBool availTag;

                        if (Shell.TagsManager.TryFindByName(avail, out availTag))
                        {
                            gasAvail.Add(availTag);
                        }
                        else if (item.Name == "O3" && o3GenOpt != null)
                        {
                            gasAvail.Add(o3GenOpt);
                        }
                        else
                        {
                            // Keeps the list aligned by position with the enum items, which
                            // UpdateGasAvail relies on when it walks both together.
                            gasAvail.Add(null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and base.Initialize still runs, but some tag fields may
                    // be left null for OpenScreen.
                    Shell.Log.Error(string.Format("StepGenerateScreen.Initialize exception: {0}", ex.Message));
                }
                finally
                {
                    base.Initialize();
                }
            }
        }
        
        private void applySkin()
        {
            // Skinning is skipped when Shell is null.
            if (Shell != null)
            {
                HmiSkinner.Apply(this);
                HmiSkinner.Apply(pnlStep, SkinType.Light);
                HmiSkinner.Apply(lbStepName, SkinType.Light);
                HmiSkinner.Apply(lbCalGas, SkinType.Light);
                HmiSkinner.Apply(lbTotalFlow, SkinType.Light);
                HmiSkinner.Apply(lbTotalFlowUnits, SkinType.Light);
                HmiSkinner.Apply(btCalGas, SkinType.Editable);
                HmiSkinner.Apply(btCalGasConc, SkinType.Editable);
                HmiSkinner.Apply(btCalGasUnits, SkinType.Editable);
                HmiSkinner.Apply(btTotalFlow, SkinType.Editable);
                HmiSkinner.Apply(lbDuration, SkinType.Light);
                HmiSkinner.Apply(lbDurationUnits, SkinType.Light);
                HmiSkinner.Apply(btDuration, SkinType.Editable);
            }
        }

        private void UpdateGasAvail()
        {
            // Walks the enum items and gasAvail together and stops at the shorter one. An item
            // whose tag is null or true gets an empty Param. An item whose tag is false gets
            // "INVALID". For example, an item with an availability tag reading false becomes
            // "INVALID", and an item with no tag stays selectable.
            using (IEnumerator<EnumItem> enumItrm = stepCalGas.Enums.GetEnumerator())
            using (List<TagBool>.Enumerator tagItr = gasAvail.GetEnumerator())
            {
                while (enumItrm.MoveNext() && tagItr.MoveNext())
                {
                    if (tagItr.Current == null || tagItr.Current.Value)
                    {
                        enumItrm.Current.Param = string.Empty;
                    }
                    else
                    {
                        enumItrm.Current.Param = "INVALID";
                    }
                }
            }
        }

        private void UpdateStepInfo()
        {
            // Refreshes every button from the current tag values, in the order the rows appear on
            // screen.
            UpdateCalGas();
            UpdateCalGasConc();
            UpdateCalGasUnits();
            UpdateTotalFlow();
            UpdateDuration();
        }

        private void UpdateCalGas()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateCalGas));
            }
            else
            {
                // If the selected gas was marked unavailable, the tag itself is rewritten to
                // "ZERO", not just the display.
                if (stepCalGas.Value.Param == "INVALID")
                {
                    stepCalGas.ValueStr = "ZERO";
                }
                btCalGas.Text = stepCalGas.HmiValueStr;
                // Concentration and units only apply to a real gas, so both buttons are hidden
                // while "ZERO" is selected.
                btCalGasUnits.Visible = btCalGasConc.Visible = (stepCalGas.ValueStr != "ZERO");
            }
        }

        /// <summary>
        /// Re-invokes on the UI thread because tag change events can arrive on another thread.
        /// </summary>
        private void UpdateCalGasConc()
        {
            // Check if invoke is required. If required, invoke can throw exception without the check
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateCalGasConc));
            }
            else
            {
                btCalGasConc.Text = stepCalGasConc.HmiValueStr;
            }
        }

        private void UpdateCalGasUnits()
        {
            // Check if invoke is required. If required, invoke can throw exception without the check
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateCalGasUnits));
            }
            else
            {
                btCalGasUnits.Text = stepCalGasUnits.HmiValueStr;
            }
        }

        private void UpdateTotalFlow()
        {
            // Check if invoke is required. If required, invoke can throw exception without the check
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateTotalFlow));
            }
            else
            {
                btTotalFlow.Text = stepTotalFlow.HmiValueStr;
            }
        }

        private void UpdateDuration()
        {
            // Check if invoke is required. If required, invoke can throw exception without the check
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateDuration));
            }
            else
            {
                btDuration.Text = stepDuration.HmiValueStr;
            }
        }

        // Update HMI when the tag value changes.
        private void GasAvail_OnTagValueChange(object sender, TagEventArgs e)
        {
            // When any availability tag changes, the marks are recomputed and the current
            // selection is rechecked, which can reset it to "ZERO".
            UpdateGasAvail();
            UpdateCalGas();
        }

        private void StepCalGas_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateCalGas();
        }
        private void StepCalGasConc_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateCalGasConc();
        }
        private void StepCalGasUnits_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateCalGasUnits();
        }
        private void StepTotalFlow_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateTotalFlow();
        }
        private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        // Update tag value when the user changes HMI values.
        private void btStepCalGas_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Re-invokes on the UI thread with the original sender and event args.
                this.Invoke(new MethodInvoker<object, EventArgs>(btStepCalGas_Click), new[] { sender, e });
            }
            else
            {
                try
                {
                    // Whatever string the editor returns is written back to the tag. Any exception
                    // from the editor or from this assignment is swallowed, and the button text is
                    // left as it was. The button itself is refreshed only through the tag's change
                    // event subscribed in OpenScreen.
                    stepCalGas.ValueStr = Shell.ShowEditor(stepCalGas);
                }
                catch
                {
                }
            }
        }

        private void btStepCalGasConc_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btStepCalGasConc_Click), new[] { sender, e });
            }
            else
            {
                try
                {
                    // Works the same way as the gas editor. A successful write reaches
                    // btCalGasConc through StepCalGasConc_OnTagValueChange.
                    stepCalGasConc.ValueStr = Shell.ShowEditor(stepCalGasConc);
                }
                catch
                {
                }
            }
        }

        private void btStepCalGasUnits_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btStepCalGasUnits_Click), new[] { sender, e });
            }
            else
            {
                try
                {
                    // The edited units string goes to the units tag, and UpdateCalGasUnits
                    // refreshes the button when the tag reports the change.
                    stepCalGasUnits.ValueStr = Shell.ShowEditor(stepCalGasUnits);
                }
                catch
                {
                }
            }
        }

        private void btStepTotalFlow_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btStepTotalFlow_Click), new[] { sender, e });
            }
            else
            {
                try
                {
                    // Still reachable in code even when the flow controls are hidden on family
                    // "703", but only through this button.
                    stepTotalFlow.ValueStr = Shell.ShowEditor(stepTotalFlow);
                }
                catch
                { 
                }
            }
        }

        private void btStepDuration_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btStepDuration_Click), new[] { sender, e });
            }
            else
            {
                try
                {
                    // Writes the shared STEP_DURATION tag whatever the ctlType, so the change
                    // shows on every screen bound to that tag.
                    stepDuration.ValueStr = Shell.ShowEditor(stepDuration);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlStep;
        private HmiButton btCalGas;
        private HmiLabel lbCalGas;
        private HmiLabel lbTotalFlow;
        private HmiButton btCalGasUnits;
        private HmiButton btDuration;
        private HmiLabel lbDuration;
        private HmiLabel lbTotalFlowUnits;
        private HmiButton btTotalFlow;
        private HmiLabel lbDurationUnits;
        private HmiButton btCalGasConc;
        private HmiLabel lbStepName;

        /// <summary>
        /// Builds the fixed layout. The duration row sits at Y 134, and the constructor and
        /// Initialize depend on that position when they clip the panel. The text placed here is
        /// only a placeholder until Initialize and the update methods replace it with localized or
        /// tag values.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlStep = new HmiRoundPanel();
            this.lbStepName = new HmiLabel();
            this.btCalGasConc = new HmiButton();
            this.lbDurationUnits = new HmiLabel();
            this.btDuration = new HmiButton();
            this.lbDuration = new HmiLabel();
            this.lbTotalFlowUnits = new HmiLabel();
            this.btTotalFlow = new HmiButton();
            this.lbTotalFlow = new HmiLabel();
            this.btCalGasUnits = new HmiButton();
            this.lbCalGas = new HmiLabel();
            this.btCalGas = new HmiButton();
            this.pnlStep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.btCalGasConc);
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.Controls.Add(this.lbTotalFlowUnits);
            this.pnlStep.Controls.Add(this.btTotalFlow);
            this.pnlStep.Controls.Add(this.lbTotalFlow);
            this.pnlStep.Controls.Add(this.btCalGasUnits);
            this.pnlStep.Controls.Add(this.lbCalGas);
            this.pnlStep.Controls.Add(this.btCalGas);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 198);
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = System.Drawing.Color.Transparent;
            this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStepName.Location = new System.Drawing.Point(6, 3);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new System.Drawing.Size(79, 30);
            this.lbStepName.Text = "AUTO";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalGasConc
            // 
            this.btCalGasConc.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalGasConc.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalGasConc.DisabledColor = System.Drawing.Color.Empty;
            this.btCalGasConc.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalGasConc.ForeColor = System.Drawing.Color.White;
            this.btCalGasConc.Location = new System.Drawing.Point(307, 11);
            this.btCalGasConc.Name = "btCalGasConc";
            this.btCalGasConc.Size = new System.Drawing.Size(125, 50);
            this.btCalGasConc.TabIndex = 65;
            this.btCalGasConc.Text = "9999.9";
            this.btCalGasConc.Click += new System.EventHandler(this.btStepCalGasConc_Click);
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDurationUnits.Location = new System.Drawing.Point(324, 134);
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
            this.btDuration.Location = new System.Drawing.Point(193, 134);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new System.Drawing.Size(125, 50);
            this.btDuration.TabIndex = 60;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new System.EventHandler(this.btStepDuration_Click);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = System.Drawing.Color.Transparent;
            this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDuration.Location = new System.Drawing.Point(49, 134);
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new System.Drawing.Size(138, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbTotalFlowUnits
            // 
            this.lbTotalFlowUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTotalFlowUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbTotalFlowUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTotalFlowUnits.Location = new System.Drawing.Point(324, 72);
            this.lbTotalFlowUnits.Name = "lbTotalFlowUnits";
            this.lbTotalFlowUnits.Size = new System.Drawing.Size(170, 50);
            this.lbTotalFlowUnits.Text = "SLPM";
            this.lbTotalFlowUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btTotalFlow
            // 
            this.btTotalFlow.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btTotalFlow.DisabledBackColor = System.Drawing.Color.Empty;
            this.btTotalFlow.DisabledColor = System.Drawing.Color.Empty;
            this.btTotalFlow.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btTotalFlow.ForeColor = System.Drawing.Color.White;
            this.btTotalFlow.Location = new System.Drawing.Point(193, 72);
            this.btTotalFlow.Name = "btTotalFlow";
            this.btTotalFlow.Size = new System.Drawing.Size(125, 50);
            this.btTotalFlow.TabIndex = 56;
            this.btTotalFlow.Text = "Flow";
            this.btTotalFlow.Click += new System.EventHandler(this.btStepTotalFlow_Click);
            // 
            // lbTotalFlow
            // 
            this.lbTotalFlow.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTotalFlow.BackColor = System.Drawing.Color.Transparent;
            this.lbTotalFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTotalFlow.Location = new System.Drawing.Point(49, 72);
            this.lbTotalFlow.Name = "lbTotalFlow";
            this.lbTotalFlow.Size = new System.Drawing.Size(138, 50);
            this.lbTotalFlow.Text = "Total Flow";
            this.lbTotalFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbTotalFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalGasUnits
            // 
            this.btCalGasUnits.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalGasUnits.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalGasUnits.DisabledColor = System.Drawing.Color.Empty;
            this.btCalGasUnits.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalGasUnits.ForeColor = System.Drawing.Color.White;
            this.btCalGasUnits.Location = new System.Drawing.Point(445, 11);
            this.btCalGasUnits.Name = "btCalGasUnits";
            this.btCalGasUnits.Size = new System.Drawing.Size(100, 50);
            this.btCalGasUnits.TabIndex = 53;
            this.btCalGasUnits.Text = "PPM";
            this.btCalGasUnits.Click += new System.EventHandler(this.btStepCalGasUnits_Click);
            // 
            // lbCalGas
            // 
            this.lbCalGas.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCalGas.BackColor = System.Drawing.Color.Transparent;
            this.lbCalGas.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbCalGas.Location = new System.Drawing.Point(119, 11);
            this.lbCalGas.Name = "lbCalGas";
            this.lbCalGas.Size = new System.Drawing.Size(68, 50);
            this.lbCalGas.Text = "USR0";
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
            this.btCalGas.Location = new System.Drawing.Point(193, 11);
            this.btCalGas.Name = "btCalGas";
            this.btCalGas.Size = new System.Drawing.Size(100, 50);
            this.btCalGas.TabIndex = 49;
            this.btCalGas.Text = "Gas";
            this.btCalGas.Click += new System.EventHandler(this.btStepCalGas_Click);
            // 
            // StepGenerateScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepGenerateScreen";
            this.Size = new System.Drawing.Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
