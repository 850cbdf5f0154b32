/*
 * Shows three concentration readouts and Start/Stop buttons that drive a leak check through tags.
 * The constructor builds the controls, fills the gasDisplays array that later loops use, and skins
 * and localizes them. OnInitialize then binds each widget to a concentration tag and looks up the
 * control, state and PM1 tags. While the screen has focus it listens to the state tag to switch
 * the buttons, and RefreshData updates the readouts. Start writes CHECK and Stop writes IDLE to
 * the control tag, and losing focus during a running check writes IDLE as well.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.HMI.Controls.Widgets;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	/// <summary>
	/// Summary description for T640LeakCheckScreen.
	/// </summary>
    public class T640LeakCheckScreen : HmiScreen
    {
        private System.ComponentModel.IContainer components;
        private HmiRoundPanel panelCenter;
        private HmiRoundPanel panelGas;
        private HmiRoundPanel panelGasScroll;
        private GasDisplayWidget gasDisplay1;
        private GasDisplayWidget gasDisplay2;
        private HmiLabel lbInfo;
        private HmiButton btStart;
        private HmiButton btStop;
        private GasDisplayWidget gasDisplay3;

        /// <summary>
        /// Assigned only in OnInitialize, so they are null before it runs; ControlTag is written to
        /// command the check, and StateTag is read to decide which button is enabled.
        /// </summary>
        private TagEnum ControlTag;
        private TagEnum StateTag;
        /// <summary>
        /// Index order matters: 0..2 hold gasDisplay1..3, InitGasWidgets pairs them with its name
        /// list in that order, and UpdateGasWidgets hides or shows index 2 alone.
        /// </summary>
        GasDisplayWidget[] gasDisplays = new GasDisplayWidget[3];
        private TagBool foPM1;

        #region Constructors

        public T640LeakCheckScreen(string title)
			: base(title)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // The array must be filled before applySkin, whose loop would otherwise pass null
            // widgets to the skinner.
            gasDisplays[0] = gasDisplay1;
            gasDisplays[1] = gasDisplay2;
            gasDisplays[2] = gasDisplay3;
            applySkin();

            HelpTitle = Localizer.GetRequiredString("T640LeakCheckHelpTitle");
            HelpText = Localizer.GetRequiredString("T640LeakCheckHelp");
            btStart.Text = Localizer.GetRequiredString("Start");
            btStop.Text = Localizer.GetRequiredString("Stop");
            lbInfo.Text = Localizer.GetRequiredString("T640LeakCheckInfo");
		}

		#endregion

        #region HmiScreen overrides

        public override void OnInitialize()
        {
            // Tag lookups and widget setup touch controls, so the call is re-run on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnInitialize));
                return;
            }

            try
            {
                InitGasWidgets();

                ControlTag = Shell.TagsManager.FindByName<TagEnum>("LEAK_CHECK_CONTROL");
                StateTag = Shell.TagsManager.FindByName<TagEnum>("LEAK_CHECK_STATE");
                foPM1 = Shell.TagsManager.FindByName<TagBool>("FO_PM1");

                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // The base runs even when a lookup or widget setup has failed and only a log entry
                // was written.
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            try
            {
                UpdateGasWidgets();
                UpdateGasDisplayValues();
                UpdateButtonState();

                // The handler is added on each focus gain and removed in OnLostFocus, so gains and
                // losses must pair or OnStateChange runs more than once per change; an exception
                // earlier in this block skips the subscription.
                StateTag.OnTagValueChange += OnStateChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnLostFocus));
                return;
            }

            try
            {
                // btStop.Enabled is true exactly when UpdateButtonState last saw a state other
                // than IDLE, so it serves as the in-progress flag.
                if (btStop.Enabled)		// If check is in progress -> Cancel it when screen is lost.
                {
                    try
                    {
                        // Failures of the write or of the message box are swallowed here, so the
                        // listener is still removed below.
                        ControlTag.ValueStr = "IDLE";
                        Shell.ShowMessageBox("Check Canceled", "Leak Check in Progress was Canceled", MessageBoxButtons.OK, true);
                    }
                    catch { }
                }

                StateTag.OnTagValueChange -= OnStateChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// There is no catch, so an error from a widget update propagates to the caller after
        /// base.RefreshData has run.
        /// </summary>
        public override void RefreshData()
        {
            try
            {
                UpdateGasDisplayValues();
            }
            finally
            {
                base.RefreshData();
            }
        }
        #endregion

        #region Private Methods

        private void applySkin()
        {
            // Without a Shell the controls keep their designer colors.
            if (Shell == null) return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelCenter, SkinType.Light);

            HmiSkinner.Apply(lbInfo, SkinType.Regular);
            HmiSkinner.Apply(btStart, SkinType.Light);
            HmiSkinner.Apply(btStop, SkinType.Light);

            foreach (GasDisplayWidget widget in gasDisplays)
            {
                HmiSkinner.Apply(widget, SkinType.Shell);
            }

        }

        private void InitGasWidgets()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.InitGasWidgets));
                return;
            }

            // The three names go to gasDisplays in order, so a fourth name would run past the end
            // of the three-slot array.
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            names.Add("LEAKCHECKPM10_CONC");
            names.Add("LEAKCHECKPM2.5_CONC");
            names.Add("LEAKCHECKPM1_CONC");

            int maxButtonText = 0;
            int i = 0;
            bool isSecondGas;
            foreach (string name in names)
            {
                // None of these three names ends with _CONC_2, so each widget gets false.
                isSecondGas = name.EndsWith("_CONC_2");
                gasDisplays[i].SetConc(name, isSecondGas);
                gasDisplays[i].Visible = true;
                if (gasDisplays[i].ButtonGasText.Length > maxButtonText)
                {
                    maxButtonText = gasDisplays[i].ButtonGasText.Length;
                }
                i++;
            }

            // All three widgets get the margin computed from the longest button text, so their
            // texts line up; for lengths 4, 6 and 5 the margin is computed from 6 and
            // gasDisplay1's button width.
            int marginLeft = GasDisplayWidget.calculateButtonGasTextMarginLeft(maxButtonText, gasDisplay1.ButtonGasWidth);
            for (int j = 0; j < 3; j++)
            {
                gasDisplays[j].ButtonGasTextMarginLeft = marginLeft;
            }
        }

        private void UpdateGasWidgets()
        {
            // Only the third readout depends on FO_PM1; the first two stay visible as
            // InitGasWidgets left them.
            gasDisplays[2].Visible = foPM1.Value ? true : false;
        }

        private void UpdateGasDisplayValues()
        {
            foreach (GasDisplayWidget widget in gasDisplays)
            {
                widget.UpdateValue();
            }
        }

        private void OnStateChange(object sender, TagEventArgs e)
        {
            // Tag events may arrive off the UI thread; UpdateButtonState marshals itself onto it.
            UpdateButtonState();
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            ControlTag.ValueStr = "CHECK";
        }

        private void btStop_Click(object sender, EventArgs e)
        {
            ControlTag.ValueStr = "IDLE";
        }

        private void UpdateButtonState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateButtonState));
                return;
            }

            bool isPerforming = false;
            // Any state other than exactly IDLE counts as running, so CHECK disables Start and
            // enables Stop.
            if (StateTag.ValueStr != "IDLE") isPerforming = true;

            btStart.Enabled = !isPerforming;
            btStop.Enabled = isPerforming;
        }

        #endregion 

		#region Component Designer generated code

        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
        {
            this.panelCenter = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.panelGas = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.panelGasScroll = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btStop = new Cylavel.HMI.Controls.HmiButton();
            this.btStart = new Cylavel.HMI.Controls.HmiButton();
            this.gasDisplay2 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay1 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.lbInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.gasDisplay3 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.panelCenter.SuspendLayout();
            this.panelGas.SuspendLayout();
            this.panelGasScroll.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Controls.Add(this.panelGas);
            this.panelCenter.Location = new System.Drawing.Point(3, 3);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Radius = 15;
            this.panelCenter.Size = new System.Drawing.Size(594, 296);
            // 
            // panelGas
            // 
            this.panelGas.Controls.Add(this.panelGasScroll);
            this.panelGas.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.panelGas.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.panelGas.Location = new System.Drawing.Point(8, 8);
            this.panelGas.Name = "panelGas";
            this.panelGas.Size = new System.Drawing.Size(500, 280);
            // 
            // panelGasScroll
            // 
            this.panelGasScroll.BackColor = System.Drawing.Color.Black;
            this.panelGasScroll.Controls.Add(this.gasDisplay3);
            this.panelGasScroll.Controls.Add(this.btStop);
            this.panelGasScroll.Controls.Add(this.btStart);
            this.panelGasScroll.Controls.Add(this.gasDisplay2);
            this.panelGasScroll.Controls.Add(this.gasDisplay1);
            this.panelGasScroll.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.panelGasScroll.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.panelGasScroll.Location = new System.Drawing.Point(0, 0);
            this.panelGasScroll.Name = "panelGasScroll";
            this.panelGasScroll.Radius = 15;
            this.panelGasScroll.Size = new System.Drawing.Size(540, 470);
            // 
            // btStop
            // 
            this.btStop.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStop.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStop.DisabledColor = System.Drawing.Color.Empty;
            this.btStop.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStop.Location = new System.Drawing.Point(375, 187);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(125, 50);
            this.btStop.TabIndex = 2;
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // btStart
            // 
            this.btStart.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStart.DisabledColor = System.Drawing.Color.Empty;
            this.btStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.Location = new System.Drawing.Point(100, 187);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(125, 50);
            this.btStart.TabIndex = 1;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // gasDisplay2
            // 
            this.gasDisplay2.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay2.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay2.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay2.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay2.Location = new System.Drawing.Point(0, 57);
            this.gasDisplay2.Name = "gasDisplay2";
            this.gasDisplay2.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay2.TabIndex = 3;
            // 
            // gasDisplay1
            // 
            this.gasDisplay1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay1.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay1.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay1.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay1.Location = new System.Drawing.Point(0, 0);
            this.gasDisplay1.Name = "gasDisplay1";
            this.gasDisplay1.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay1.TabIndex = 0;
            // 
            // lbInfo
            // 
            this.lbInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbInfo.ForeColor = System.Drawing.Color.Black;
            this.lbInfo.Location = new System.Drawing.Point(11, 316);
            this.lbInfo.MarginTopBottom = 1;
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(570, 65);
            this.lbInfo.Text = "Transparent label";
            this.lbInfo.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // gasDisplay3
            // 
            this.gasDisplay3.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay3.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay3.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay3.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay3.Location = new System.Drawing.Point(0, 114);
            this.gasDisplay3.Name = "gasDisplay3";
            this.gasDisplay3.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay3.TabIndex = 4;
            // 
            // T640LeakCheckScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.panelCenter);
            this.Name = "T640LeakCheckScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCenter.ResumeLayout(false);
            this.panelGas.ResumeLayout(false);
            this.panelGasScroll.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

 	}
}
