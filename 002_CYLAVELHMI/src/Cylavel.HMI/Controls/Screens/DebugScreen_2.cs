/*
 * Debug screen with a title and a panel holding a reset button, all skinned once at construction.
 * The focus handlers only move the call onto the UI thread and do nothing else.
 */
using System;
using Cylavel.Common;
using System.Windows.Forms;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	public class DebugScreen_2 : HmiScreen
	{
		public DebugScreen_2() : base("Debug Screen 2")
		{
			InitializeComponent();

			applySkin();
		}

		public override void OnGotFocus()
		{
			// On the UI thread the method returns without doing any work.
			if (InvokeRequired)
			{
                Invoke(new MethodInvoker(OnGotFocus));
				return;
			}
		}

		public override void OnLostFocus()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(OnLostFocus));
				return;
			}
		}

		private void applySkin()
		{
			// Without a shell there is no skin, so the designer defaults stay.
			if (Shell == null)
				return;

			HmiSkinner.Apply(this);

			HmiSkinner.Apply(lbTitle, SkinType.Regular);

			// The panel uses the light skin and the button the regular skin.
			HmiSkinner.Apply(panelList, SkinType.Light);

			HmiSkinner.Apply(btReset, SkinType.Regular);

		}

		#region Designer Generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lbTitle = new Cylavel.HMI.Controls.HmiLabel();
			this.panelList = new Cylavel.HMI.Controls.HmiPanel();
			this.btReset = new Cylavel.HMI.Controls.HmiButton();
			this.panelList.SuspendLayout();
			this.SuspendLayout();
			//
			// lbTitle
			//
			this.lbTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbTitle.BackColor = System.Drawing.Color.Transparent;
			this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lbTitle.Location = new System.Drawing.Point(10, 5);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(415, 34);
			this.lbTitle.Text = "Debug Screen #2";
			//
			// panelList
			//
			this.panelList.BorderLineSpace = 0;
			this.panelList.BorderLineWidth = 1;
			this.panelList.Controls.Add(this.btReset);
			this.panelList.Location = new System.Drawing.Point(10, 36);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(577, 345);
			//
			// btReset
			//
			this.btReset.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btReset.DisabledBackColor = System.Drawing.Color.Empty;
			this.btReset.DisabledColor = System.Drawing.Color.Empty;
			this.btReset.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btReset.Location = new System.Drawing.Point(29, 29);
			this.btReset.Name = "btReset";
			this.btReset.Size = new System.Drawing.Size(376, 54);
			this.btReset.TabIndex = 8;
			this.btReset.Text = "Reset Version Info...";
			this.btReset.TextMarginLeft = 1;
			this.btReset.TextMarginRight = 1;
			//
			// DebugScreen_2
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelList);
			this.Controls.Add(this.lbTitle);
			this.Name = "DebugScreen_2";
			this.Size = new System.Drawing.Size(597, 393);
			this.panelList.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion Designer Generated code

		private System.ComponentModel.IContainer components;
		private HmiLabel lbTitle;
		private HmiPanel panelList;
		private HmiButton btReset;
	}
}
