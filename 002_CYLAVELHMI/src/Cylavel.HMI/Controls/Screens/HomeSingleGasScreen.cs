/*
 * Shows a home screen for one gas: a centre panel whose gas display is bound to the concentration
 * tag, plus three meter widgets. The constructor takes the shared tags manager, builds the layout
 * and skins it. OnInitialize binds the concentration tag, OnGotFocus binds each meter to a tag,
 * and RefreshData pushes current values into every widget. When the gas display raises its
 * selection event, the shell opens a real-time concentration view.
 */
using System;
using System.Windows.Forms;
using Cylavel.Common;
using System.Drawing;
using Cylavel.Tags.Concentration;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
	public class HomeSingleGasScreen : HmiScreen
	{
		public HomeSingleGasScreen() : base("Home")
		{
			tags = Shell.TagsManager;            
            InitializeComponent();
			// Skinning runs after InitializeComponent because it styles the controls created
			// there.
			applySkin();

			gasDisplay1.OnUserSelectedGas += new EventHandler(gasDisplay_UserSelectedEvent);
		}

		public override void OnInitialize()
		{
			// When called off the UI thread, the method re-invokes itself there and returns, so
			// the body runs only on the UI thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
				return;
			}
			try
			{
				string concTag = "O3_CONC";
				gasDisplay1.SetConc(concTag);
				// The loaded tag is kept for gasDisplay_UserSelectedEvent. If loading throws, the
				// error is logged and the field keeps its earlier value.
				tag = new TagConcentration(tags, concTag).Load();
				Invalidate();
			}
			catch (Exception ex)
			{
				Shell.Log.Error(string.Format("Failed to initialize Home screen: {0}", ex.Message));
			}
			finally
			{
				// The base initialization runs in finally, so it happens even when binding fails.
				base.OnInitialize();
			}
		}

		public override void OnGotFocus()
		{
			 // Each HOME_METERn string tag holds the name of the tag its meter shows. The lookup
			 // is redone on every focus, so the meters follow changes to those names.
			 TagString tagMeter = tags.FindByName<TagString>("HOME_METER1");
			 userControlMeter1.Tag = tags.FindByName(tagMeter.ValueStr);

			 tagMeter = tags.FindByName<TagString>("HOME_METER2");
			 userControlMeter2.Tag = tags.FindByName(tagMeter.ValueStr);

			 tagMeter = tags.FindByName<TagString>("HOME_METER3");
			 userControlMeter3.Tag = tags.FindByName(tagMeter.ValueStr);
			 base.OnGotFocus();
		}
		

		public override void RefreshData()
		{
			try
			{
				userControlMeter2.UpdateValue();
				userControlMeter3.UpdateValue();
				userControlMeter1.UpdateValue();
				gasDisplay1.UpdateValue();
				
			}
			finally
			{
				// The base refresh still runs if a widget update throws, and the exception then
				// propagates.
				base.RefreshData();
			}
		}

		void gasDisplay_UserSelectedEvent(object sender, EventArgs e)
		{
			// Half the range's engineering-unit value is passed; for example, a range of 500 gives
			// 250.
			HmiScreen.Shell.ShowRealTimeConcentration(tag.Concentration, ((TagNumeric<double>)tag.Range).EU.Value * 0.5, tag.Stability);
		}

		private void applySkin() {
			if (Shell == null) return;
			
			HmiSkinner.Apply(this);
			HmiSkinner.Apply(panelWidget, SkinType.Regular);
			HmiSkinner.Apply(panelCenter, SkinType.Dark);

			HmiSkinner.Apply(labelTitle, SkinType.Regular);
			HmiSkinner.Apply(labelConcentration, SkinType.Dark);
			HmiSkinner.Apply(labelGas, SkinType.Dark);
			HmiSkinner.Apply(labelTrend, SkinType.Dark);

			// This overrides the Regular skin applied above, so both panels share the centre
			// colour.
			panelWidget.BackColor = panelCenter.BackColor;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelConcentration = new Cylavel.HMI.Controls.HmiLabel();
            this.labelGas = new Cylavel.HMI.Controls.HmiLabel();
            this.panelCenter = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.labelTrend = new Cylavel.HMI.Controls.HmiLabel();
            this.gasDisplay1 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.panelWidget = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.userControlMeter3 = new Cylavel.HMI.Controls.Widgets.TagValueWidget();
            this.userControlMeter2 = new Cylavel.HMI.Controls.Widgets.TagValueWidget();
            this.userControlMeter1 = new Cylavel.HMI.Controls.Widgets.TagValueWidget();
            this.labelTitle = new Cylavel.HMI.Controls.HmiLabel();
            this.panelCenter.SuspendLayout();
            this.panelWidget.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelConcentration
            // 
            this.labelConcentration.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelConcentration.BackColor = System.Drawing.Color.Transparent;
            this.labelConcentration.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.labelConcentration.ForeColor = System.Drawing.Color.White;
            this.labelConcentration.Location = new System.Drawing.Point(112, 3);
            this.labelConcentration.Name = "labelConcentration";
            this.labelConcentration.Size = new System.Drawing.Size(222, 36);
            this.labelConcentration.Text = "Concentration";
            // 
            // labelGas
            // 
            this.labelGas.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelGas.BackColor = System.Drawing.Color.Transparent;
            this.labelGas.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.labelGas.ForeColor = System.Drawing.Color.White;
            this.labelGas.Location = new System.Drawing.Point(12, 3);
            this.labelGas.Name = "labelGas";
            this.labelGas.Size = new System.Drawing.Size(77, 36);
            this.labelGas.Text = "Gas";
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Controls.Add(this.labelTrend);
            this.panelCenter.Controls.Add(this.gasDisplay1);
            this.panelCenter.Controls.Add(this.labelGas);
            this.panelCenter.Controls.Add(this.labelConcentration);
            this.panelCenter.Location = new System.Drawing.Point(17, 29);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Radius = 15;
            this.panelCenter.Size = new System.Drawing.Size(565, 240);
            // 
            // labelTrend
            // 
            this.labelTrend.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelTrend.BackColor = System.Drawing.Color.Transparent;
            this.labelTrend.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.labelTrend.ForeColor = System.Drawing.Color.White;
            this.labelTrend.Location = new System.Drawing.Point(359, 3);
            this.labelTrend.Name = "labelTrend";
            this.labelTrend.Size = new System.Drawing.Size(193, 36);
            this.labelTrend.Text = "Trend";
            // 
            // gasDisplay1
            // 
            this.gasDisplay1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay1.BackColor = System.Drawing.Color.Black;
            this.gasDisplay1.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay1.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay1.Location = new System.Drawing.Point(2, 45);
            this.gasDisplay1.Name = "userControlGasDisplay1";
            this.gasDisplay1.Size = new System.Drawing.Size(560, 61);
            this.gasDisplay1.TabIndex = 0;
            // 
            // panelWidget
            // 
            this.panelWidget.BackColor = System.Drawing.Color.DarkGray;
            this.panelWidget.Controls.Add(this.userControlMeter3);
            this.panelWidget.Controls.Add(this.userControlMeter2);
            this.panelWidget.Controls.Add(this.userControlMeter1);
            this.panelWidget.Location = new System.Drawing.Point(17, 275);
            this.panelWidget.Name = "panelWidget";
            this.panelWidget.Radius = 15;
            this.panelWidget.Size = new System.Drawing.Size(565, 115);
            // 
            // userControlMeter3
            // 
            this.userControlMeter3.BackColor = System.Drawing.Color.DimGray;
            this.userControlMeter3.Location = new System.Drawing.Point(382, 11);
            this.userControlMeter3.Name = "userControlMeterBoxTemp";
            this.userControlMeter3.Size = new System.Drawing.Size(170, 93);
            this.userControlMeter3.TabIndex = 2;
            // 
            // userControlMeter2
            // 
            this.userControlMeter2.BackColor = System.Drawing.Color.DimGray;
            this.userControlMeter2.Location = new System.Drawing.Point(198, 11);
            this.userControlMeter2.Name = "userControlMeterSamplePressure";
            this.userControlMeter2.Size = new System.Drawing.Size(170, 93);
            this.userControlMeter2.TabIndex = 1;
            // 
            // userControlMeter1
            // 
            this.userControlMeter1.BackColor = System.Drawing.Color.DimGray;
            this.userControlMeter1.Location = new System.Drawing.Point(14, 11);
            this.userControlMeter1.Name = "userControlMeterFlowRate";
            this.userControlMeter1.Size = new System.Drawing.Size(170, 93);
            this.userControlMeter1.TabIndex = 0;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(64)))), ((int)(((byte)(131)))));
            this.labelTitle.Location = new System.Drawing.Point(17, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(565, 27);
            this.labelTitle.Text = "Touch Gas row for details";
            this.labelTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // HomeSingleGasScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.panelWidget);
            this.Controls.Add(this.panelCenter);
            this.Name = "HomeSingleGasScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCenter.ResumeLayout(false);
            this.panelWidget.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private ITagsManager tags;
		private Cylavel.Tags.Concentration.TagConcentration tag;
		private System.ComponentModel.IContainer components;
		private Cylavel.HMI.Controls.HmiLabel labelConcentration;
		private Cylavel.HMI.Controls.HmiLabel labelGas;
		private Cylavel.HMI.Controls.HmiLabel labelTitle;
		private Cylavel.HMI.Controls.HmiLabel labelTrend;
		private Cylavel.HMI.Controls.HmiRoundPanel panelWidget;
		private Cylavel.HMI.Controls.HmiRoundPanel panelCenter;
		private Cylavel.HMI.Controls.Widgets.GasDisplayWidget gasDisplay1;
		private Cylavel.HMI.Controls.Widgets.TagValueWidget userControlMeter3;
		private Cylavel.HMI.Controls.Widgets.TagValueWidget userControlMeter2;
		private Cylavel.HMI.Controls.Widgets.TagValueWidget userControlMeter1;
	}
}
