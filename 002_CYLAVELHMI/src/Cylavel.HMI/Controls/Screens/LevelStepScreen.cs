/*
 * Shows a step-type selector above a slot that hosts one step-detail sub-screen, chosen by the
 * value of the LEVEL_STEP_TYPE enum tag. The constructor builds the manual, generate and GPT
 * sub-screens hidden, adds them to the parent screen and places them at pnlStepInfo's coordinates.
 * Initialize resolves the tag and must run before OpenScreen, which opens the matching sub-screen
 * and subscribes to tag changes. Each tag change closes the current sub-screen and opens the one
 * for the new value. CloseScreen closes the sub-screen and unsubscribes.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.HMI.Controls;
using System.Windows.Forms;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class LevelStepScreen : HmiSubScreen
    {
        /// <summary>
        /// Null until Initialize finds the tag; OpenScreen, CloseScreen and OpenStepInfoScreen all
        /// dereference it.
        /// </summary>
        Tags.TagEnum stepType;
        StepManualScreen manualScreen;
        StepGenerateScreen generateScreen;
        StepGPTScreen gptScreen;
        /// <summary>
        /// The sub-screen currently open, or null; CloseStepInfoScreen resets it, so a tag value
        /// that matches no case leaves nothing open.
        /// </summary>
        HmiSubScreen openStepInfoScreen;

        private System.ComponentModel.IContainer components;
        private HmiButton btDone;
        private HmiRoundPanel pnlStepInfo;
        private HmiRoundPanel pnlStepType;
        private HmiButton btStepType;
        private HmiLabel lbStepType;

        public LevelStepScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            // On family "703" the manual and GPT screens are never built, so those fields stay
            // null; Initialize skips them under the same test.
            if (Configuration.Instance.InstrumentFamily != "703")
            {
                // Create manual screen
                manualScreen = new StepManualScreen(screen, Cylavel.Library.Generation.Type.DynamicCal);
                // Added to the parent screen's controls rather than to this one, and given
                // pnlStepInfo's location so it occupies that slot.
                screen.Controls.Add(manualScreen);
                manualScreen.Location = pnlStepInfo.Location;
                manualScreen.Hide();
            }

            // Create generate screen
            generateScreen = new StepGenerateScreen(screen, Cylavel.Library.Generation.Type.LevelOnly);
            screen.Controls.Add(generateScreen);
            generateScreen.Location = pnlStepInfo.Location;
            generateScreen.Hide();

            if (Configuration.Instance.InstrumentFamily != "703")
            {
                // Create GPT screen
                gptScreen = new StepGPTScreen(screen, Cylavel.Library.Generation.Type.LevelStudy);
                screen.Controls.Add(gptScreen);
                gptScreen.Location = pnlStepInfo.Location;
                gptScreen.Hide();
            }

            applySkin();
        }

        public override void OpenScreen()
        {
            // Re-enters itself on the UI thread through Invoke and returns, so the body runs once
            // there; the other methods use the same pattern.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                // If stepType is still null this throws, the exception is logged, and the finally
                // block still calls base.OpenScreen.
                OpenStepInfoScreen();
                
                // Listen changes in the step type
                stepType.OnTagValueChange += new EventHandler<TagEventArgs>(StepType_OnTagValueChange);
            }
            catch (System.Exception x)
            {
                Shell.Log.Info("StepScreen.OpenScreen exception: " + x.Message);
            }
            finally
            {
                // Call base screen method
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                // Stop subscreen container first
                CloseStepInfoScreen();

                // Release tag
                stepType.OnTagValueChange -= new EventHandler<TagEventArgs>(StepType_OnTagValueChange);
            }
            catch (System.Exception x)
            {
                Shell.Log.Info("StepScreen.CloseScreen already called: " + x.Message);
                // Ignore exception, acquired could be released or disposed
            }
            finally
            {
                // Call base screen method
                base.CloseScreen();
            }
        }

        public override void Initialize()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(Initialize));
                return;
            }

            try
            {
                // Initialize screens
                generateScreen.Initialize();
                if (Configuration.Instance.InstrumentFamily != "703")
                {
                    manualScreen.Initialize();
                    gptScreen.Initialize();
                }

                // Localize labels
                lbStepType.Text = Localizer.GetRequiredString("StepType");
                btDone.Text = Localizer.GetRequiredString("Done");

                // Get tags
                stepType = Shell.TagsManager.FindByName<Tags.TagEnum>("LEVEL_STEP_TYPE");
            }
            catch (System.Exception x)
            {
                Shell.Log.Error("LevelStepScreen.Initialize exception: " + x.Message);
            }
            finally
            {
                // Call base screen method
                base.Initialize();
            }
        }

        #region Skin

        private void applySkin()
        {
            // The constructor calls this, and skinning is skipped while no Shell is available.
            if (Shell == null)
            {
                return;
            }

            // Apply skin
            HmiSkinner.Apply(this);

            // Special components
            HmiSkinner.Apply(btDone, SkinType.Regular);

            // Step type
            HmiSkinner.Apply(pnlStepType, SkinType.Light);
            HmiSkinner.Apply(lbStepType, SkinType.Light);
            HmiSkinner.Apply(btStepType, SkinType.Editable);

            // Step info
            HmiSkinner.Apply(pnlStepInfo, SkinType.Light);
        }

        #endregion // Skin

        #region StepScreen
        #region SubScreen

        private void OpenStepInfoScreen()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenStepInfoScreen));
                return;
            }

            // Close previous
            CloseStepInfoScreen();

            // Update label
            btStepType.Text = stepType.ValueStr;

            // Open screen
            switch (stepType.ValueStr)
            {
                case "MANUAL": openStepInfoScreen = manualScreen; break;
                case "GENERATE": openStepInfoScreen = generateScreen; break;
                // The three GPT values share one screen and differ only by the Type set before
                // opening; for example "GPTZ" sets GptType.GPTZ and then opens gptScreen.
                case "GPT": gptScreen.Type = StepGPTScreen.GptType.GPT; openStepInfoScreen = gptScreen; break;
                case "GPTZ": gptScreen.Type = StepGPTScreen.GptType.GPTZ; openStepInfoScreen = gptScreen; break;
                case "GPTPS": gptScreen.Type = StepGPTScreen.GptType.GPTPS; openStepInfoScreen = gptScreen; break;
            }
            // On family "703", "MANUAL" assigns the null manualScreen, so this check skips opening
            // anything.
            if (openStepInfoScreen != null)
                openStepInfoScreen.OpenScreen();
        }

        private void CloseStepInfoScreen()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseStepInfoScreen));
                return;
            }

            if (openStepInfoScreen != null)
            {
                openStepInfoScreen.CloseScreen();
                openStepInfoScreen = null;
            }
        }

        void StepType_OnTagValueChange(object sender, TagEventArgs e)
        {
            // Rebuilds the sub-screen for the new value; the Invoke checks in both calls move the
            // work to the UI thread if the event arrives on another thread.
            CloseStepInfoScreen();
            OpenStepInfoScreen();
        }

        private void btStepType_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btStepType_Click), sender, e);
                return;
            }

            try
            {
                // If the editor throws, the assignment never happens and the tag keeps its value.
                // This handler does not reopen the sub-screen itself; that is left to the tag's
                // change event.
                stepType.ValueStr = Shell.ShowEditor(stepType);
            }
            catch
            {
                // Ignore editor errors
            }
        }

        private void btDone_Click(object sender, EventArgs e)
        {
            // Closing here also closes the open sub-screen and drops the tag subscription.
            CloseScreen();
        }
        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The texts "Done", "Step Type" and "Generate" are only initial values:
        /// Initialize overwrites the first two with localized strings, and OpenStepInfoScreen sets
        /// the button to the tag value.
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
            this.btStepType.Text = "Generate";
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
            // LevelStepScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStepInfo);
            this.Controls.Add(this.pnlStepType);
            this.Controls.Add(this.btDone);
            this.Name = "LevelStepScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.pnlStepType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
