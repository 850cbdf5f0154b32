/*
 * Shows a fixed message saying the screen is available only on the instrument's front panel. The
 * constructor builds the controls and takes the canvas color from the shell skin. OnInitialize,
 * run on the UI thread, replaces the designer text with a localized string, logs any failure and
 * always calls the base.
 */
using System;
using Cylavel.Common;
using System.Drawing;
using System.Windows.Forms;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	/// <summary>
	/// Screen that displays a message saying the screen is only available on the instrument's front panel.
	/// </summary>
	public class UnavailableScreen : HmiScreen
	{
		private System.ComponentModel.IContainer components;
		#region Private Members

		#region Controls

		private System.Windows.Forms.Panel panelCanvas;
		private HmiRoundPanel pnlContainer;
		private HmiLabel boxInfo;
		#endregion

		#endregion

		#region Constructors


		/// <summary>
		///  Initializes a new instance.
		/// </summary>
		public UnavailableScreen(string name):base(name)
		{
			InitializeComponent();
			applySkin();
		}

        public override void OnInitialize()
        {
            // The label text is set on the UI thread, so the call re-runs itself there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnInitialize));
                return;
            }

            try
            {
                // Replaces the English designer text with the localized message.
                boxInfo.Text = Localizer.GetRequiredString("ScreenAvailableFrontPanelOnly");
                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize USB Utility screen [{0}]: {1}", Title, ex.Message));
            }
			finally
			{
				// The base runs even when the string lookup failed and only a log entry was
				// written.
				base.OnInitialize();
			}
        }

		#endregion

		#region Private Methods
		private void applySkin()
		{
			// Without a Shell there is no skin to read, so the canvas keeps its default color.
			if (Shell == null)return;
			
			panelCanvas.BackColor = Shell.Skin.ScreenPanelBackground;
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
        {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.pnlContainer = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // pnlContainer
            // 
            this.pnlContainer.BorderColor = System.Drawing.Color.Black;
            this.pnlContainer.BorderWidth = 2F;
            this.pnlContainer.Controls.Add(this.boxInfo);
            this.pnlContainer.GradientBackground.Color1 = System.Drawing.Color.White;
            this.pnlContainer.GradientBackground.Color4 = System.Drawing.Color.White;
            this.pnlContainer.Location = new System.Drawing.Point(21, 22);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Radius = 20;
            this.pnlContainer.Size = new System.Drawing.Size(523, 97);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.BackColor = System.Drawing.Color.Transparent;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(26, 13);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(473, 69);
            this.boxInfo.Text = "This screen is only available on the front panel on the instrument.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WrapText;
            // 
            // DummyScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlContainer);
            this.Name = "DummyScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

	}
}
