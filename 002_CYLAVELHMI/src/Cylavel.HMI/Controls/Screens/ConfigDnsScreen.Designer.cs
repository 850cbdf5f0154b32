namespace Cylavel.HMI.Controls.Screens
{
    partial class ConfigDNSScreen
    {

        private System.ComponentModel.IContainer components = null;




        private void InitializeComponent()
        {
            this.panelControl = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.dns2 = new Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget();
            this.dns1 = new Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget();
            this.lbTitle = new Cylavel.HMI.Controls.HmiLabel();
            this.btDone = new Cylavel.HMI.Controls.HmiButton();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();

            // 
            // panelControl
            // 
            this.panelControl.BorderWidth = ((float)(2F));
            this.panelControl.Controls.Add(this.dns2);
            this.panelControl.Controls.Add(this.dns1);
            this.panelControl.Controls.Add(this.lbTitle);
            this.panelControl.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelControl.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelControl.Location = new System.Drawing.Point(0, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new System.Drawing.Size(582, 311);
            //
            // dns2
            //
            this.dns2.Location = new System.Drawing.Point(31, 113);
            this.dns2.Name = "dns2";
            this.dns2.Size = new System.Drawing.Size(510, 52);
            this.dns2.TabIndex = 20;
            // 
            // dns1
            // 
            this.dns1.Location = new System.Drawing.Point(31, 54);
            this.dns1.Name = "dns1";
            this.dns1.Size = new System.Drawing.Size(510, 52);
            this.dns1.TabIndex = 19;
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(25, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(202, 38);
            this.lbTitle.Text = TO_BE_LOCALIZED_DNS_SETTINGS;
            // 
            // btDone
            // 
            this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(433, 326);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // ConfigDNSScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.btDone);
            this.Name = "ConfigDNSScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget dns2;
        private Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget dns1;
        private HmiRoundPanel panelControl;
        private HmiButton btDone;
        private HmiLabel lbTitle;
    }
}
