/*
 * Hosts the step editing panel: a step-type selector on top and, below it, one of several
 * step-specific sub-screens chosen by the text value of the STEP_TYPE tag. The constructor builds
 * the sub-screens once, adds each to the parent screen at pnlStepInfo's location and hides it.
 * Initialize then looks up the two tags and initializes each sub-screen, and it must run before
 * OpenScreen, which reads stepType. While the screen is open, a change to STEP_TYPE swaps the
 * shown sub-screen, and Done writes APPLY to STEP_CONFIG_CONTROL before closing. UI work is moved
 * to the control's thread through Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.HMI.Controls;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class StepScreen : HmiSubScreen
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        private HmiButton btDone;
        private HmiRoundPanel pnlStepInfo;
        private HmiRoundPanel pnlStepType;
        private HmiButton btStepType;
        private HmiLabel lbStepType;
        /// <summary>
        /// Command tag found by name in Initialize; only btDone_Click writes to it.
        /// </summary>
        private TagEnum stepCmd;

        /// <summary>
        /// Tag found by name in Initialize whose ValueStr selects the sub-screen; it stays null
        /// until then, so OpenScreen and CloseScreen rely on Initialize having run first.
        /// </summary>
        private TagEnum stepType;

        private StepCCOutputScreen ccOutputScreen;
        private StepManualScreen manualScreen;
        private StepGenerateScreen generateScreen;
        private StepGPTScreen gptScreen;
        private StepPurgeScreen purgeScreen;
        private StepStandbyScreen standbyScreen;
        private StepExecSeqScreen execSeqScreen;
        private StepSelOutputScreen selOutputScreen;
        private ExecLevScreen execLevScreen;
        private StepStatusBlockScreen statusBlockScreen;
        /// <summary>
        /// The sub-screen currently open, or null when none is; OpenStepInfoScreen closes the
        /// previous one before setting it, so this code keeps at most one open.
        /// </summary>
        private HmiSubScreen openStepInfoScreen;

        #endregion

        #region Constructor

        /// <summary>
        /// Each sub-screen is added to the parent screen's controls rather than to this control and
        /// is given pnlStepInfo's Location, so they all occupy one spot and start hidden.
        /// </summary>
        public StepScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            ccOutputScreen = new StepCCOutputScreen(screen);
            screen.Controls.Add(ccOutputScreen);
            ccOutputScreen.Location = pnlStepInfo.Location;
            ccOutputScreen.Hide();

            // When the configured instrument family is "703", the manual, GPT, purge and
            // gas-output sub-screens are never created and their fields stay null, so those step
            // types open nothing later.
            if (Cylavel.Common.Configuration.Instance.InstrumentFamily != "703")
            {
                manualScreen = new StepManualScreen(screen);
                screen.Controls.Add(manualScreen);
                manualScreen.Location = pnlStepInfo.Location;
                manualScreen.Hide();
            }

            generateScreen = new StepGenerateScreen(screen);
            screen.Controls.Add(generateScreen);
            generateScreen.Location = pnlStepInfo.Location;
            generateScreen.Hide();

            if (Cylavel.Common.Configuration.Instance.InstrumentFamily != "703")
            {
                gptScreen = new StepGPTScreen(screen);
                screen.Controls.Add(gptScreen);
                gptScreen.Location = pnlStepInfo.Location;
                gptScreen.Hide();
                purgeScreen = new StepPurgeScreen(screen);
                screen.Controls.Add(purgeScreen);
                purgeScreen.Location = pnlStepInfo.Location;
                purgeScreen.Hide();
            }

            standbyScreen = new StepStandbyScreen(screen);
            screen.Controls.Add(standbyScreen);
            standbyScreen.Location = pnlStepInfo.Location;
            standbyScreen.Hide();

            execSeqScreen = new StepExecSeqScreen(screen);
            screen.Controls.Add(execSeqScreen);
            execSeqScreen.Location = pnlStepInfo.Location;
            execSeqScreen.Hide();

            execLevScreen = new ExecLevScreen(screen);
            screen.Controls.Add(execLevScreen);
            execLevScreen.Location = pnlStepInfo.Location;
            execLevScreen.Hide();

            statusBlockScreen = new StepStatusBlockScreen(screen);
            screen.Controls.Add(statusBlockScreen);
            statusBlockScreen.Location = pnlStepInfo.Location;
            statusBlockScreen.Hide();

            if (Cylavel.Common.Configuration.Instance.InstrumentFamily != "703")
            {
                selOutputScreen = new StepSelOutputScreen(screen);
                screen.Controls.Add(selOutputScreen);
                selOutputScreen.Location = pnlStepInfo.Location;
                selOutputScreen.Hide();
            }

            this.applySkin();
        }

        #endregion

        #region Override Functions

        public override void OpenScreen()
        {
            // Re-enters itself on the UI thread and returns, so the body below only runs on the
            // control's own thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                // Opens the sub-screen for the current step type first; if stepType is still null,
                // this throws before the handler is attached, and the exception is only logged.
                OpenStepInfoScreen();

                //subscribe to step type change
                stepType.OnTagValueChange += StepType_OnTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("StepScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                // Runs in finally so the base screen opens even when the sub-screen or the
                // subscription failed.
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                // Closing clears openStepInfoScreen, so the next OpenScreen starts with no
                // sub-screen recorded.
                CloseStepInfoScreen();

                //Unsubscribe to step type change
                stepType.OnTagValueChange -= StepType_OnTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("StepScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        public override void Initialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Initialize));
                return;
            }

            try
            {
                ccOutputScreen.Initialize();
                generateScreen.Initialize();
                standbyScreen.Initialize();
                execSeqScreen.Initialize();
                execLevScreen.Initialize();
                statusBlockScreen.Initialize();
                // Same family test as the constructor; these four fields are null for family
                // "703", so their calls must stay inside this guard.
                if (Cylavel.Common.Configuration.Instance.InstrumentFamily != "703")
                {
                    manualScreen.Initialize();
                    gptScreen.Initialize();
                    purgeScreen.Initialize();
                    selOutputScreen.Initialize();
                }
                // Localized texts replace the designer's default label and button texts.
                this.lbStepType.Text = Localizer.GetRequiredString("StepType");
                this.btDone.Text = Localizer.GetRequiredString("Done");

                // The tags are looked up after the sub-screens are initialized; OpenScreen and
                // btDone_Click use them, so this must run before either.
                stepType = Shell.TagsManager.FindByName<TagEnum>("STEP_TYPE");
                stepCmd = Shell.TagsManager.FindByName<TagEnum>("STEP_CONFIG_CONTROL");

            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("StepScreen.Initialize exception: {0}", ex.Message));
            }
            finally
            {
                // In finally, so the base initialization runs even if a sub-screen or tag lookup
                // threw.
                base.Initialize();
            }
        }

        #endregion
               
        #region Utility Functions

        /// <summary>
        /// Applies the general skin to the whole control, then a skin type to each child; it does
        /// nothing when Shell is null.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(this.btDone, SkinType.Regular);
            HmiSkinner.Apply(this.pnlStepType, SkinType.Light);
            HmiSkinner.Apply(this.lbStepType, SkinType.Light);
            HmiSkinner.Apply(this.btStepType, SkinType.Editable);
            HmiSkinner.Apply(this.pnlStepInfo, SkinType.Light);
        }

        private void OpenStepInfoScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenStepInfoScreen));
                return;
            }

            // Closes whatever is open first, so switching from, say, GENERATE to STANDBY leaves
            // only the standby sub-screen open.
            CloseStepInfoScreen();

            // The button shows the raw tag text, replacing the designer placeholder.
            btStepType.Text = stepType.ValueStr;
            // Matching is on exact text. The three GPT values share one sub-screen and differ only
            // in the Type set before it opens.
            switch (stepType.ValueStr)
            {
                case "SET CC OUTPUT":
                    openStepInfoScreen = ccOutputScreen;
                    break;
                case "MANUAL":
                    openStepInfoScreen = manualScreen;
                    break;
                case "GENERATE":
                    openStepInfoScreen = generateScreen;
                    break;
                case "GPT":
                    gptScreen.Type = StepGPTScreen.GptType.GPT;
                    openStepInfoScreen = gptScreen;
                    break;
                case "GPTZ":
                    gptScreen.Type = StepGPTScreen.GptType.GPTZ;
                    openStepInfoScreen = gptScreen;
                    break;
                case "GPTPS":
                    gptScreen.Type = StepGPTScreen.GptType.GPTPS;
                    openStepInfoScreen = gptScreen;
                    break;
                case "PURGE":
                    openStepInfoScreen = purgeScreen;
                    break;
                case "STANDBY":
                    openStepInfoScreen = standbyScreen;
                    break;
                case "EXECSEQ":
                    openStepInfoScreen = execSeqScreen;
                    break;
                case "SET GAS OUTPUT":
                    openStepInfoScreen = selOutputScreen;
                    break;
                case "LEVEL":
                    openStepInfoScreen = execLevScreen;
                    break;
                case "SET STATUS BLOCK":
                    openStepInfoScreen = statusBlockScreen;
                    break;
            }

            // Null here when the value matched no case (the close above already cleared the field)
            // or when the matching sub-screen was not created for this instrument family.
            if (openStepInfoScreen != null)
                openStepInfoScreen.OpenScreen();
        }

        private void CloseStepInfoScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseStepInfoScreen));
                return;
            }

            if (openStepInfoScreen != null)
            {
                openStepInfoScreen.CloseScreen();
                // Clearing the field makes repeated calls harmless: a second call finds null and
                // does nothing.
                openStepInfoScreen = null;
            }
        }

        #endregion

        #region Event Handler Functions

        /// <summary>
        /// Subscribed only while this screen is open; rebuilds the info area for the new STEP_TYPE
        /// value.
        /// </summary>
        void StepType_OnTagValueChange(object sender, TagEventArgs e)
        {
            CloseStepInfoScreen();
            OpenStepInfoScreen();
        }

        /// <summary>
        /// Invoke passes sender and e so the handler re-runs unchanged on the UI thread.
        /// </summary>
        private void btStepType_Click(object sender, EventArgs e)
        {            
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btStepType_Click), sender, e);
                return;
            }

            try
            {
                // Shows the tag's editor and writes the returned text back to the tag; any
                // exception from the editor or the write is discarded. The sub-screen switch comes
                // from the tag change handler, not from this method.
                stepType.ValueStr = Shell.ShowEditor(stepType);
            }
            catch
            {
            }
        }

        private void btDone_Click(object sender, EventArgs e)
        {
            // Writes the APPLY command to STEP_CONFIG_CONTROL, then closes this screen, which also
            // closes the open sub-screen and detaches the step-type handler.
            stepCmd.ValueStr = "APPLY";

            CloseScreen();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: pnlStepType holds the label and type button on top, pnlStepInfo below
        /// marks the area the sub-screens overlay, and btDone sits bottom right. Texts set here are
        /// placeholders that Initialize and OpenStepInfoScreen replace.
        /// </summary>
        private void InitializeComponent()
        {
            this.btDone = new HmiButton();
            this.pnlStepInfo = new HmiRoundPanel();
            this.pnlStepType = new HmiRoundPanel();
            this.btStepType = new HmiButton();
            this.lbStepType = new HmiLabel();
            this.pnlStepType.SuspendLayout();
            this.SuspendLayout();
            // 
            // btDone
            // 
            this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(450, 337);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // pnlStepInfo
            // 
            this.pnlStepInfo.BorderColor = System.Drawing.Color.Black;
            this.pnlStepInfo.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlStepInfo.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStepInfo.Location = new System.Drawing.Point(9, 84);
            this.pnlStepInfo.Name = "pnlStepInfo";
            this.pnlStepInfo.Radius = 24;
            this.pnlStepInfo.Size = new System.Drawing.Size(561, 245);
            // 
            // pnlStepType
            // 
            this.pnlStepType.BorderColor = System.Drawing.Color.Black;
            this.pnlStepType.Controls.Add(this.btStepType);
            this.pnlStepType.Controls.Add(this.lbStepType);
            this.pnlStepType.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlStepType.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStepType.Location = new System.Drawing.Point(9, 3);
            this.pnlStepType.Name = "pnlStepType";
            this.pnlStepType.Radius = 24;
            this.pnlStepType.Size = new System.Drawing.Size(561, 72);
            // 
            // btStepType
            // 
            this.btStepType.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStepType.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStepType.DisabledColor = System.Drawing.Color.Empty;
            this.btStepType.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStepType.ForeColor = System.Drawing.Color.White;
            this.btStepType.Location = new System.Drawing.Point(229, 12);
            this.btStepType.Name = "btStepType";
            this.btStepType.Size = new System.Drawing.Size(256, 50);
            this.btStepType.TabIndex = 49;
            this.btStepType.Text = "Purge";
            this.btStepType.Click += new System.EventHandler(this.btStepType_Click);
            // 
            // lbStepType
            // 
            this.lbStepType.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStepType.BackColor = System.Drawing.Color.Transparent;
            this.lbStepType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStepType.Location = new System.Drawing.Point(6, 10);
            this.lbStepType.Name = "lbStepType";
            this.lbStepType.Size = new System.Drawing.Size(256, 43);
            this.lbStepType.Text = "Step Type";
            this.lbStepType.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbStepType.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // StepScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStepInfo);
            this.Controls.Add(this.pnlStepType);
            this.Controls.Add(this.btDone);
            this.Name = "StepScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.pnlStepType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
