using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigHessenGasScreen :HmiSubScreen
    {
        private Cylavel.Tags.TagEnum gasName;
        private Cylavel.Tags.TagInt gasId;
        private Cylavel.Tags.TagInt gasRange;
        private Cylavel.Tags.TagBool gasReported;
        private Cylavel.Tags.TagEnum seqCmd;

        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private HmiButton btDone;
        private Cylavel.HMI.Controls.HmiRoundPanel pnlId;
        private HmiButton btId;
        private HmiLabel lbId;
        private Cylavel.HMI.Controls.HmiRoundPanel pnlRange;
        private HmiButton btRange;
        private HmiLabel lbRange;
        private Cylavel.HMI.Controls.HmiRoundPanel pnlReported;
        private HmiLabel lbReported;
        private Cylavel.HMI.Controls.HmiCheckbox chkReported;
        private Cylavel.HMI.Controls.HmiRoundPanel pnlGas;
        private HmiButton btGas;
        private HmiLabel lbGas;

        /// <summary>
        /// C'tor
        /// </summary>
        public ConfigHessenGasScreen(HmiScreen screen)
            : base(screen)
        {                  
            // Required for Windows Form Designer support
            InitializeComponent();

             applySkin();
        }
        
        #region Implementation of HmiSubScreen methods

        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }		
            try
            {
            /// init
            UpdateGas();
            UpdateId();
            UpdateRange();
            UpdateReported();

            gasName.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(GasName_OnTagValueChange);
            gasId.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(GasId_OnTagValueChange);
            gasRange.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(GasRange_OnTagValueChange);
            gasReported.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(GasReported_OnTagValueChange);
            }
            catch (System.Exception e)
            {
                Shell.Log.Info((string.Format("ConfigHessenGasScreen.OpenScreen exception: {0}", e.Message)));
            }
                finally
            {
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
                gasName.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(GasName_OnTagValueChange);
                gasId.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(GasId_OnTagValueChange);
                gasRange.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(GasRange_OnTagValueChange);
                gasReported.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(GasReported_OnTagValueChange);
            }
            catch (System.Exception e)
            {
                 Shell.Log.Info((string.Format("ConfigHessenGasScreen.CloseScreen already called: {0}", e.Message   )));
                    }
                     finally { base.CloseScreen(); }
        }

        /// <summary>
        /// Initializes the sub screen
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
                /// translate text
                lbGas.Text = Cylavel.Common.Localizer.GetRequiredString("Gas");
                lbId.Text = Cylavel.Common.Localizer.GetRequiredString("Id");
                lbRange.Text = Cylavel.Common.Localizer.GetRequiredString("Range");
                lbReported.Text = Cylavel.Common.Localizer.GetRequiredString("Reported");
                btDone.Text = Cylavel.Common.Localizer.GetRequiredString("Done");

                gasName = Shell.TagsManager.FindByName<Cylavel.Tags.TagEnum>( "HESSEN_GAS_NAME");
                gasId = Shell.TagsManager.FindByName<Cylavel.Tags.TagInt>("HESSEN_GAS_ID" ); 
                gasRange = Shell.TagsManager.FindByName<Cylavel.Tags.TagInt>("HESSEN_GAS_RANGE");
                gasReported = Shell.TagsManager.FindByName<Cylavel.Tags.TagBool>("HESSEN_GAS_REPORTED");
                seqCmd = Shell.TagsManager.FindByName<Cylavel.Tags.TagEnum>("HESSEN_GAS_CONFIG_CONTROL");
            }
            catch (System.Exception e)
            {
                Shell.Log.Error(string.Format("ConfigHessenGasScreen.Initialize exception: {0}",
                            e.Message ));
            }
            finally { base.Initialize();}
        }

        #endregion

        #region Auxiliary methods

        ///<summary>
        /// Applies skin to current screen
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(btDone, SkinType.Regular);
            HmiSkinner.Apply(pnlGas, SkinType.Light);
            HmiSkinner.Apply(lbGas, SkinType.Light);
            HmiSkinner.Apply(btGas, SkinType.Editable);
            HmiSkinner.Apply(pnlId, SkinType.Light);
            HmiSkinner.Apply(lbId, SkinType.Light);
            HmiSkinner.Apply(btId, SkinType.Editable);
            HmiSkinner.Apply(pnlRange, SkinType.Light);
            HmiSkinner.Apply(lbRange, SkinType.Light);
            HmiSkinner.Apply(btRange, SkinType.Editable);
            HmiSkinner.Apply(pnlReported, SkinType.Light);
            HmiSkinner.Apply(lbReported, SkinType.Light);
            HmiSkinner.Apply(chkReported, SkinType.Light);  
           
        }

        /// <summary>
        /// Updates the displayed gas name
        /// </summary>
        private void UpdateGas()

        {

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateGas));
                return;
            }
            btGas.Text = gasName.ValueStr;
        }

        private void UpdateId()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateId));
                return;
            }
            btId.Text = gasId.HmiValueStr;
        }

        private void UpdateRange()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateRange));
                return;
            }
            btRange.Text = gasRange.HmiValueStr;
        }
        
        private void UpdateReported()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateReported));
                return;
            }
            chkReported.Checked = gasReported.Value;
        }

        private void ToggleReported()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ToggleReported ));
                return;
            }
            gasReported.Value = !gasReported.Value;
        }

        #endregion

        #region Events handlers

        private void GasName_OnTagValueChange(object sender, Cylavel.Common.TagEventArgs e)
        {
            UpdateGas();
        }

        private void GasId_OnTagValueChange(object sender, Cylavel.Common.TagEventArgs e)
        {
            UpdateId();
        }

        private void GasRange_OnTagValueChange(object sender, Cylavel.Common.TagEventArgs e)
        {
            UpdateRange();
        }
        
        private void GasReported_OnTagValueChange(object sender, Cylavel.Common.TagEventArgs e)
        {
            UpdateReported();
        }
        #endregion

        private void btGas_Click(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, System.EventArgs>(btGas_Click), sender, e);
                return;
            }
            try
            {
                gasName.ValueStr = Shell.ShowEditor(gasName);
            }
            catch { }
        }

        private void btId_Click(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, System.EventArgs>(btId_Click), sender, e);
                return;
            }
            try
            {
                gasId.EU.HmiValueStr = Shell.ShowEditor(gasId);
            }
            catch { }

        }

        private void btRange_Click(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, System.EventArgs>(btRange_Click), sender, e);
                return;
            }
            try
            {
                gasRange.EU.HmiValueStr = Shell.ShowEditor(gasRange);
            
        }
            catch { }

       }
       
        private void btDone_Click(object sender, System.EventArgs e)
        {
            seqCmd.ValueStr = "APPLY";
            CloseScreen();
        }
        private void lbReported_OnTouch(object sender, System.EventArgs e)
        {
            ToggleReported();
        }

        private void chkReported_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleReported();
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigHessenGasScreen));
            this.btDone = new HmiButton();
            this.pnlId = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btId = new HmiButton();
            this.lbId = new HmiLabel();
            this.pnlRange = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbRange = new HmiLabel();
            this.btRange = new HmiButton();
            this.pnlReported = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbReported = new HmiLabel();
            this.chkReported = new HmiCheckbox();
            this.pnlGas = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btGas = new HmiButton();
            this.lbGas = new HmiLabel();
            this.pnlId.SuspendLayout();
            this.pnlRange.SuspendLayout();
            this.pnlReported.SuspendLayout();
            this.pnlGas.SuspendLayout();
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
            // pnlId
            // 
            this.pnlId.BorderColor = System.Drawing.Color.Black;
            this.pnlId.Controls.Add(this.btId);
            this.pnlId.Controls.Add(this.lbId);
            this.pnlId.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlId.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlId.Location = new System.Drawing.Point(23, 143);
            this.pnlId.Name = "pnlId";
            this.pnlId.Radius = 24;
            this.pnlId.Size = new System.Drawing.Size(225, 105);
            // 
            // btId
            // 
            this.btId.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btId.DisabledBackColor = System.Drawing.Color.Empty;
            this.btId.DisabledColor = System.Drawing.Color.Empty;
            this.btId.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btId.ForeColor = System.Drawing.Color.White;
            this.btId.Location = new System.Drawing.Point(53, 45);
            this.btId.Name = "btId";
            this.btId.Size = new System.Drawing.Size(125, 50);
            this.btId.TabIndex = 49;
            this.btId.Text = "999";
            this.btId.Click += new System.EventHandler(this.btId_Click);
            // 
            // lbId
            // 
            this.lbId.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbId.BackColor = System.Drawing.Color.Transparent;
            this.lbId.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbId.Location = new System.Drawing.Point(5, 3);
            this.lbId.Name = "lbId";
            this.lbId.Size = new System.Drawing.Size(217, 39);
            this.lbId.Text = "ID";
            this.lbId.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbId.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlRange
            // 
            this.pnlRange.BorderColor = System.Drawing.Color.Black;
            this.pnlRange.Controls.Add(this.lbRange);
            this.pnlRange.Controls.Add(this.btRange);
            this.pnlRange.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlRange.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlRange.Location = new System.Drawing.Point(320, 11);
            this.pnlRange.Name = "pnlRange";
            this.pnlRange.Radius = 24;
            this.pnlRange.Size = new System.Drawing.Size(225, 105);
            // 
            // lbRange
            // 
            this.lbRange.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbRange.BackColor = System.Drawing.Color.Transparent;
            this.lbRange.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbRange.Location = new System.Drawing.Point(5, 3);
            this.lbRange.Name = "lbRange";
            this.lbRange.Size = new System.Drawing.Size(217, 39);
            this.lbRange.Text = "Range";
            this.lbRange.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbRange.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btRange
            // 
            this.btRange.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btRange.DisabledBackColor = System.Drawing.Color.Empty;
            this.btRange.DisabledColor = System.Drawing.Color.Empty;
            this.btRange.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btRange.ForeColor = System.Drawing.Color.White;
            this.btRange.Location = new System.Drawing.Point(51, 45);
            this.btRange.Name = "btRange";
            this.btRange.Size = new System.Drawing.Size(125, 50);
            this.btRange.TabIndex = 49;
            this.btRange.Text = "9999";
            this.btRange.Click += new System.EventHandler(this.btRange_Click);
            // 
            // pnlReported
            // 
            this.pnlReported.BorderColor = System.Drawing.Color.Black;
            this.pnlReported.Controls.Add(this.lbReported);
            this.pnlReported.Controls.Add(this.chkReported);
            this.pnlReported.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlReported.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlReported.Location = new System.Drawing.Point(320, 146);
            this.pnlReported.Name = "pnlReported";
            this.pnlReported.Radius = 24;
            this.pnlReported.Size = new System.Drawing.Size(225, 61);
            // 
            // lbReported
            // 
            this.lbReported.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbReported.BackColor = System.Drawing.Color.Transparent;
            this.lbReported.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbReported.Location = new System.Drawing.Point(54, 8);
            this.lbReported.Name = "lbReported";
            this.lbReported.Size = new System.Drawing.Size(149, 43);
            this.lbReported.Text = "Reported";
            this.lbReported.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbReported.OnTouch += new System.EventHandler(this.lbReported_OnTouch);
            // 
            // chkReported
            // 
            this.chkReported.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkReported.DisabledColor = System.Drawing.Color.Empty;
            this.chkReported.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkReported.ForeColor = System.Drawing.Color.Transparent;
            this.chkReported.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkReported.ImageCheckedDesignerOnly")));
            this.chkReported.ImageFileChecked = @"Icons\checked.png";
            this.chkReported.ImageFileUnchecked = @"Icons\unchecked.png";
            this.chkReported.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkReported.ImageUncheckedDesignerOnly")));
            this.chkReported.Location = new System.Drawing.Point(13, 12);
            this.chkReported.Name = "chkReported";
            this.chkReported.Size = new System.Drawing.Size(37, 37);
            this.chkReported.TabIndex = 51;
            this.chkReported.Text = "";
            this.chkReported.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkReported_MouseDown);
            // 
            // pnlGas
            // 
            this.pnlGas.BorderColor = System.Drawing.Color.Black;
            this.pnlGas.Controls.Add(this.btGas);
            this.pnlGas.Controls.Add(this.lbGas);
            this.pnlGas.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlGas.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlGas.Location = new System.Drawing.Point(18, 11);
            this.pnlGas.Name = "pnlGas";
            this.pnlGas.Radius = 24;
            this.pnlGas.Size = new System.Drawing.Size(230, 105);
            // 
            // btGas
            // 
            this.btGas.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btGas.DisabledBackColor = System.Drawing.Color.Empty;
            this.btGas.DisabledColor = System.Drawing.Color.Empty;
            this.btGas.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btGas.ForeColor = System.Drawing.Color.White;
            this.btGas.Location = new System.Drawing.Point(52, 45);
            this.btGas.Name = "btGas";
            this.btGas.Size = new System.Drawing.Size(125, 50);
            this.btGas.TabIndex = 49;
            this.btGas.Text = "NO2";
            this.btGas.Click += new System.EventHandler(this.btGas_Click);
            // 
            // lbGas
            // 
            this.lbGas.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbGas.BackColor = System.Drawing.Color.Transparent;
            this.lbGas.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGas.Location = new System.Drawing.Point(5, 3);
            this.lbGas.Name = "lbGas";
            this.lbGas.Size = new System.Drawing.Size(222, 39);
            this.lbGas.Text = "Gas";
            this.lbGas.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbGas.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // ConfigHessenGasScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlGas);
            this.Controls.Add(this.pnlReported);
            this.Controls.Add(this.pnlRange);
            this.Controls.Add(this.pnlId);
            this.Controls.Add(this.btDone);
            this.Name = "ConfigHessenGasScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.pnlId.ResumeLayout(false);
            this.pnlRange.ResumeLayout(false);
            this.pnlReported.ResumeLayout(false);
            this.pnlGas.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
