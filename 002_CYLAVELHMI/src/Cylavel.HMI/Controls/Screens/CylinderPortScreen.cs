/*
 * Presents three cylinder gas rows for one port and drives a port configuration exchange through
 * tags. On focus the screen writes its port identifier into CYL_PORT, resets the control tag to
 * IDLE, subscribes to row edits and port-state changes, and disables Apply. Any row edit enables
 * Apply. Clicking it writes APPLY to the control tag, and the state tag's reply, APPLIED or ERROR,
 * comes back through OnPortStateChange into UpdateStatus, which disables Apply and returns the
 * control tag to IDLE. OnInitialize must run before OnGotFocus, because only OnInitialize looks up
 * the three tags used there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Cylavel.Tags;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

using Cylavel.HMI.Controls.Widgets;


namespace Cylavel.HMI.Controls.Screens
{
    public class CylinderPortScreen : HmiScreen
    {
        /// <summary>
        /// Command tag PORT_CONFIG_CONTROL; this screen writes IDLE or APPLY to it.
        /// </summary>
        private TagEnum portCmd;
        /// <summary>
        /// State tag PORT_CONFIG_STATE, read by UpdateStatus and watched only while the screen has
        /// focus.
        /// </summary>
        private TagEnum portState;

        /// <summary>
        /// Set to portId each time the screen gains focus.
        /// </summary>
        private TagEnum cylPort;
		
		/// <summary>
		/// Prefix for the port identifier; the constructor appends its id, so an id of "2" gives
		/// "PORT2".
		/// </summary>
		private string portId = "PORT";

        private System.Windows.Forms.Panel panelCanvas;
        private IContainer components;
        private HmiRoundPanel panelFlow;
        private HmiLabel lbGas;
        private HmiLabel lbUnits;
        private HmiLabel lbConc;
        private CylGasDisplayWidget cylGasDisplay1;
        private CylGasDisplayWidget cylGasDisplay3;
        private CylGasDisplayWidget cylGasDisplay2;
        private HmiButton btApply;

        /// <summary>
        /// Skin is applied as soon as the controls exist; applySkin returns early when Shell is
        /// null.
        /// </summary>
        public CylinderPortScreen(string title, string id) : base(title)
        {
			portId += id;

            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("CylinderPortHelpTitle");
            HelpText = Localizer.GetRequiredString("CylinderPortHelp");
		}

        public override void OnInitialize()
        {
            if( this.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( OnInitialize ) );
                return;
            }

            try
            {
                // Initialize widgets
                lbGas.Text = Localizer.GetRequiredString("Gas");
                lbConc.Text = Localizer.GetRequiredString("Concentration");
                lbUnits.Text = Localizer.GetRequiredString("Units");
                btApply.Text = Localizer.GetRequiredString("Apply");

                cylGasDisplay1.SetCylGasId("1");
                cylGasDisplay2.SetCylGasId("2");
                cylGasDisplay3.SetCylGasId("3");

				// The tags are looked up after the widgets are labelled. A lookup failure lands in
				// the catch and is only logged, and base.OnInitialize still runs from finally.
				portCmd = Shell.TagsManager.FindByName<TagEnum>( "PORT_CONFIG_CONTROL" );
				portState = Shell.TagsManager.FindByName<TagEnum>( "PORT_CONFIG_STATE" );		
				cylPort = Shell.TagsManager.FindByName<TagEnum>( "CYL_PORT" );

				this.Invalidate();
            }
            catch( Exception ex )
            {
                Shell.Log.Error( string.Format( "{0} OnInitialize error: {1}", Title, ex.Message ) );
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if( this.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( OnGotFocus ) );
                return;
            }

            try
            {
                // Apply starts disabled and the command is reset to IDLE before any row can be
                // edited.
                btApply.Enabled = false;
				portCmd.ValueStr = "IDLE";		

				cylGasDisplay1.Updating = true;
                cylGasDisplay2.Updating = true;
                cylGasDisplay3.Updating = true;

                // tag to gui connections
                cylGasDisplay1.OnUserEditedCyl += cylGasDisplay_UserEdit;
                cylGasDisplay2.OnUserEditedCyl += cylGasDisplay_UserEdit;
                cylGasDisplay3.OnUserEditedCyl += cylGasDisplay_UserEdit;

				// Subscribed here and removed in OnLostFocus, so state changes reach UpdateStatus
				// only while the screen is shown.
				portState.OnTagValueChange += OnPortStateChange;

                // Written on every focus gain, so the rows are tied to this screen's port each
                // time it is shown.
                cylPort.ValueStr = portId;

                // Acts on whatever state the port already reports; for example, a pending ERROR
                // shows its message box as soon as the screen opens.
                UpdateStatus();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if( this.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( OnLostFocus ) );
                return;
            }

            // An enabled Apply button means rows were edited but not applied. Answering Yes writes
            // APPLY before the handlers are detached; answering No drops the edits.
            if ( btApply.Enabled )
            {
                DialogResult res = Shell.ShowMessageBox(Localizer.GetRequiredString("ChangesWillBeLost"),
                     Localizer.GetRequiredString("ChangesWillBeLostMsg"), MessageBoxButtons.YesNo);

                if (res == DialogResult.Yes)
                {
					portCmd.ValueStr = "APPLY";		
                }
            }

            // Undoes the Updating flags and subscriptions made in OnGotFocus.
            try
            {
                cylGasDisplay1.Updating = false;
                cylGasDisplay2.Updating = false;
                cylGasDisplay3.Updating = false;

                // tag to gui connections
                cylGasDisplay1.OnUserEditedCyl -= cylGasDisplay_UserEdit;
                cylGasDisplay2.OnUserEditedCyl -= cylGasDisplay_UserEdit;
                cylGasDisplay3.OnUserEditedCyl -= cylGasDisplay_UserEdit;

				portState.OnTagValueChange -= OnPortStateChange;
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
        /// Runs on the UI thread. The panel, labels and rows get the light skin, and Apply gets the
        /// regular skin.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null) return;

            if( this.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( this.applySkin ) );
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelFlow, SkinType.Light);
            HmiSkinner.Apply(lbGas, SkinType.Light);
            HmiSkinner.Apply(lbUnits, SkinType.Light);
            HmiSkinner.Apply(lbConc, SkinType.Light);
            HmiSkinner.Apply(cylGasDisplay1, SkinType.Light);
            HmiSkinner.Apply(cylGasDisplay2, SkinType.Light);
            HmiSkinner.Apply(cylGasDisplay3, SkinType.Light);
            HmiSkinner.Apply(btApply, SkinType.Regular);
        }

        private bool isActive()
        {
			return portState.ValueStr != null && portState.ValueStr.Equals ("CALIBRATING");
		}

		/// <summary>
		/// Re-enters itself on the UI thread, because it is also called from the tag change event.
		/// </summary>
		private void UpdateStatus()
		{
			if ( this.InvokeRequired )
			{
				this.Invoke( new MethodInvoker( UpdateStatus ) );
				return;
			}
			
			// Only ERROR and APPLIED have an effect; NONE, CALIBRATING, null and any other value
			// leave the button and the command unchanged.
			switch (portState.ValueStr)
			{
				case "NONE":
					break;

				case "ERROR":
					// The modal message box blocks until it is dismissed, and only then is the
					// button disabled and the command reset.
					Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("ChangesWereNotApplied"), MessageBoxButtons.OK);
					btApply.Enabled = false;

					portCmd.ValueStr = "IDLE";		
					
					break;
					
				case "APPLIED":
					btApply.Enabled = false;
					portCmd.ValueStr = "IDLE";		
					break;
			}
		}

        // Process double tap on calibration display
        private void calGasDisplay_UserSelect(object sender, EventArgs e)
        {
            CalGasDisplayWidget se = sender as CalGasDisplayWidget;

            if (se != null)
            {
                if (se.ActualConc != null)
                {
                    const double delta = 500.0;
                    Shell.ShowRealTimeConcentration( se.ActualConc, delta, (TagDouble)null);
                }
            }
        }

        // Enable the apply button when a change occurs
        void cylGasDisplay_UserEdit(object sender, EventArgs e)
        {
            // Marshals onto the UI thread before touching btApply. Only edits raised by a
            // CylGasDisplayWidget enable Apply.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, TagEventArgs>(cylGasDisplay_UserEdit), new object[] { sender, e });
                return;
            }

            CylGasDisplayWidget tagEditSender = sender as CylGasDisplayWidget;
            if (tagEditSender != null)
            {
                btApply.Enabled = true;
            }
        }

		private void OnPortStateChange(object sender, TagEventArgs e)
		{
            UpdateStatus();
        }
	
        private void btApply_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btApply_Click), new object[] { sender, e });
                return;
            }
            // Writing APPLY starts the exchange, and the outcome arrives through portState; any
            // exception thrown here is discarded.
            try
            {
				portCmd.ValueStr = "APPLY";		
			}
            catch
            {
            }
        }

        /// <summary>
        /// Disposes components only when it is set; the base call disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code generated by the Windows Form Designer

        /// <summary>
        /// Lays out three 48-pixel rows inside panelFlow under the Gas, Concentration and Units
        /// headers, with Apply below the panel. The label and button texts set here are replaced by
        /// localized strings in OnInitialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.panelFlow = new HmiRoundPanel();
            this.cylGasDisplay3 = new CylGasDisplayWidget();
            this.cylGasDisplay2 = new CylGasDisplayWidget();
            this.cylGasDisplay1 = new CylGasDisplayWidget();
            this.lbConc = new HmiLabel();
            this.lbUnits = new HmiLabel();
            this.lbGas = new HmiLabel();
            this.btApply = new HmiButton();
            this.panelFlow.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // panelFlow
            // 
            this.panelFlow.BorderColor = System.Drawing.Color.Black;
            this.panelFlow.Controls.Add(this.cylGasDisplay3);
            this.panelFlow.Controls.Add(this.cylGasDisplay2);
            this.panelFlow.Controls.Add(this.cylGasDisplay1);
            this.panelFlow.Controls.Add(this.lbConc);
            this.panelFlow.Controls.Add(this.lbUnits);
            this.panelFlow.Controls.Add(this.lbGas);
            this.panelFlow.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelFlow.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelFlow.Location = new System.Drawing.Point(9, 13);
            this.panelFlow.Name = "panelFlow";
            this.panelFlow.Radius = 24;
            this.panelFlow.Size = new System.Drawing.Size(579, 255);
            // 
            // cylGasDisplay3
            // 
            this.cylGasDisplay3.Location = new System.Drawing.Point(5, 182);
            this.cylGasDisplay3.Name = "cylGasDisplay3";
            this.cylGasDisplay3.Size = new System.Drawing.Size(569, 48);
            this.cylGasDisplay3.TabIndex = 17;
            // 
            // cylGasDisplay2
            // 
            this.cylGasDisplay2.Location = new System.Drawing.Point(5, 114);
            this.cylGasDisplay2.Name = "cylGasDisplay2";
            this.cylGasDisplay2.Size = new System.Drawing.Size(569, 48);
            this.cylGasDisplay2.TabIndex = 16;
            // 
            // cylGasDisplay1
            // 
            this.cylGasDisplay1.Location = new System.Drawing.Point(5, 48);
            this.cylGasDisplay1.Name = "cylGasDisplay1";
            this.cylGasDisplay1.Size = new System.Drawing.Size(569, 48);
            this.cylGasDisplay1.TabIndex = 12;
            // 
            // lbConc
            // 
            this.lbConc.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbConc.BackColor = System.Drawing.Color.Transparent;
            this.lbConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbConc.Location = new System.Drawing.Point(166, 6);
            this.lbConc.Name = "lbConc";
            this.lbConc.Size = new System.Drawing.Size(245, 44);
            this.lbConc.Text = "Concentration";
            this.lbConc.TextAlignHorizontal = StringAlignment.Center;
            this.lbConc.TextAlignVertical = StringAlignment.Center;
            // 
            // lbUnits
            // 
            this.lbUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbUnits.Location = new System.Drawing.Point(429, 6);
            this.lbUnits.Name = "lbUnits";
            this.lbUnits.Size = new System.Drawing.Size(137, 44);
            this.lbUnits.Text = "Units";
            this.lbUnits.TextAlignHorizontal = StringAlignment.Center;
            this.lbUnits.TextAlignVertical = StringAlignment.Center;
            // 
            // lbGas
            // 
            this.lbGas.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbGas.BackColor = System.Drawing.Color.Transparent;
            this.lbGas.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGas.Location = new System.Drawing.Point(5, 6);
            this.lbGas.Name = "lbGas";
            this.lbGas.Size = new System.Drawing.Size(142, 44);
            this.lbGas.Text = "Gas";
            this.lbGas.TextAlignHorizontal = StringAlignment.Center;
            this.lbGas.TextAlignVertical = StringAlignment.Center;
            // 
            // btApply
            // 
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btApply.DisabledBackColor = System.Drawing.Color.Empty;
            this.btApply.DisabledColor = System.Drawing.Color.Empty;
            this.btApply.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btApply.Location = new System.Drawing.Point(428, 323);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(160, 50);
            this.btApply.TabIndex = 2;
            this.btApply.Text = "Apply";
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // CylinderPortScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.panelFlow);
            this.Name = "CylinderPortScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelFlow.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
