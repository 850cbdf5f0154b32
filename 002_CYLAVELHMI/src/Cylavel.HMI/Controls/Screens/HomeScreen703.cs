/*
 * Drives a home screen where two calibration gas rows share one spot above a strip of three
 * meters. OnInitialize binds the rows to the primary and ozone gas ids. OnGotFocus points each
 * meter at the tag named by a configuration string tag, refreshes, and attaches click handlers
 * that OnLostFocus detaches. On each pass RefreshData uses the primary row's UpdateValue result to
 * pick which gas row to show. Clicking a gas row or meter opens a real-time plot through Shell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;

namespace Cylavel.HMI.Controls.Screens
{
    public class HomeScreen703 : HmiScreen
    {
        // number of gas displays and related animations
        private const int numMeters = 3;

        //*****************************************************************************
        public HomeScreen703(string title) : base(title)
        {
            InitializeComponent();
            // applySkin needs the controls that InitializeComponent creates, so it must run
            // second.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("HomeHelpTitle");
            HelpText = Localizer.GetRequiredString("HomeHelp");
            SetupScreen = "ConfigHomeScreen";
        }

        //*****************************************************************************
        public override void OnInitialize()
        {
            // The Control is located on a different thread than the one it was created on.
            if (InvokeRequired)
            {
                // Re-runs this method on the creating thread and returns, so the widget setup runs
                // there.
                this.Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
                return;
            }

            try     // does not throw error up to base.OnInitialize()
            {
                // Do NOT change the positional ordering of cal gas controls
                // The Primary Gas Control, widget0, must be first, then the Ozone gas.
                calGasDisplay1.SetCalGasId("PRI");
                // The screen starts with the primary row hidden and the ozone row shown;
                // RefreshData replaces this choice on its first pass.
                calGasDisplay1.Visible = false;

                calGasDisplay2.SetCalGasId("O3");
                calGasDisplay2.Visible = true;

                this.Invalidate();
            }
            catch (Exception ex)
            {
                // Logged with the screen title and not rethrown, so base.OnInitialize still runs.
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();        // This MUST ALWAYS BE CALLED
            }
        }

        //*****************************************************************************

        public override void OnGotFocus()
        {
            try     // does not throw error up to base.OnGotFocus()
            {
                // Each HOME_METERn string tag names the tag its meter shows; an exception here
                // skips the remaining meters, the refresh and the handler hookup, because the
                // catch only logs it.
                TagString tagString = Shell.TagsManager.FindByName<TagString>("HOME_METER1");
                meter1.Tag = Shell.TagsManager.FindByName(tagString.ValueStr);

                tagString = Shell.TagsManager.FindByName<TagString>("HOME_METER2");
                meter2.Tag = Shell.TagsManager.FindByName(tagString.ValueStr);

                tagString = Shell.TagsManager.FindByName<TagString>("HOME_METER3");
                meter3.Tag = Shell.TagsManager.FindByName(tagString.ValueStr);

                // Refreshing before the handlers are attached means values and the choice of
                // visible gas row are already current when the screen gains focus.
                RefreshData();

                // Both rows get a handler whichever one is visible, matching OnLostFocus, which
                // detaches both without a check; attaching again without a detach would raise each
                // click twice.
                calGasDisplay1.OnUserSelectedGas += new EventHandler(calGasDisplay_UserSelect);
                calGasDisplay2.OnUserSelectedGas += new EventHandler(calGasDisplay_UserSelect);

                meter1.OnUserSelect += new EventHandler(meter_UserSelect);
                meter2.OnUserSelect += new EventHandler(meter_UserSelect);
                meter3.OnUserSelect += new EventHandler(meter_UserSelect);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();      // This MUST ALWAYS BE CALLED
            }
        }

        //*****************************************************************************
        public override void OnLostFocus()
        {
            // The Control is located on a different thread than the one it was created on.
            if (InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(OnLostFocus));
                return;
            }

            try     // does not throw error up to base.OnLostFocus()
            {
                // Removing a handler that is not attached is a no-op in C#, so detaching both rows
                // needs no visibility check.
                calGasDisplay1.OnUserSelectedGas -= calGasDisplay_UserSelect;
                calGasDisplay2.OnUserSelectedGas -= calGasDisplay_UserSelect;

                meter1.OnUserSelect -= meter_UserSelect;
                meter2.OnUserSelect -= meter_UserSelect;
                meter3.OnUserSelect -= meter_UserSelect;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();     // This MUST ALWAYS BE CALLED
            }
        }

        //*****************************************************************************
        public override void RefreshData()
        {
            try     // does not throw exceptions
            {
                meter1.UpdateValue();
                meter2.UpdateValue();
                meter3.UpdateValue();

                // The primary row's UpdateValue result picks which of the two overlapping rows is
                // shown. True shows the primary row and hides the ozone row; false hides the
                // primary row, then updates and shows the ozone row. The ozone row is updated only
                // while it is the one shown.
                bool bVisible = calGasDisplay1.UpdateValue();

                calGasDisplay1.Visible = bVisible;

                if (!bVisible)
                {
                    calGasDisplay2.UpdateValue();
                    calGasDisplay2.Visible = true;
                }
                else
                {
                    calGasDisplay2.Visible = false;
                }
            }
            finally
            {
                // Runs even if an update throws, since there is no catch here.
                base.RefreshData();
            }
        } 

        //*****************************************************************************
        // Apply user skin colors and images
        //*****************************************************************************
        private void applySkin()
        {
            if (Shell == null) return;           // called from constructor in visual designer

            HmiSkinner.Apply(this);

            // The meter strip and its meters take the Shell skin; the centre panel, its labels and
            // both gas rows take the Light skin.
            HmiSkinner.Apply(panelMeter, SkinType.Shell);
            HmiSkinner.Apply(panelCenter, SkinType.Light);

            HmiSkinner.Apply(lblActual, SkinType.Light);
            HmiSkinner.Apply(lblTarget, SkinType.Light);

            HmiSkinner.Apply(calGasDisplay1, SkinType.Light);
            HmiSkinner.Apply(calGasDisplay2, SkinType.Light);

            HmiSkinner.Apply(meter1, SkinType.Shell);
            HmiSkinner.Apply(meter2, SkinType.Shell);
            HmiSkinner.Apply(meter3, SkinType.Shell);
        }

        //*****************************************************************************
        // widgets that allow the user to jump to the real time plots
        //*****************************************************************************
        private void calGasDisplay_UserSelect(object sender, EventArgs e)
        {
            CalGasDisplayWidget widget = sender as CalGasDisplayWidget;
            
            // Clicks from a row without an actual concentration tag are ignored.
            if (widget != null && widget.ActualConc != null)
            {
                // A fixed time scale for the concentration view, passed with a null second tag and
                // an empty string.
                double timeScale = 500d;

                Shell.ShowRealTimeConcentration(widget.ActualConc, widget.GasName, timeScale, (TagDouble)null, string.Empty);
            }
        }

        private void meter_UserSelect(object sender, EventArgs e)
        {
            MeterWidget widget = sender as MeterWidget;

            // Only a meter whose tag can be plotted opens a plot.
            if (null != widget && widget.IsTagPlottable)
            {
                Shell.ShowRealTimePlot(widget.Tag);
            }
        }

        //*****************************************************************************
        // Form Designer Generated Code
        //*****************************************************************************
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose and not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both gas rows are placed at (11, 34) with size 569 by 48, so they overlap exactly and
        /// RefreshData keeps only one visible; the meters sit at x 19, 208 and 397 in the lower
        /// panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCenter = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.calGasDisplay2 = new Cylavel.HMI.Controls.Widgets.CalGasDisplayWidget();
            this.lblActual = new Cylavel.HMI.Controls.HmiLabel();
            this.lblTarget = new Cylavel.HMI.Controls.HmiLabel();
            this.calGasDisplay1 = new Cylavel.HMI.Controls.Widgets.CalGasDisplayWidget();
            this.panelMeter = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.meter3 = new Cylavel.HMI.Controls.Widgets.MeterWidget();
            this.meter2 = new Cylavel.HMI.Controls.Widgets.MeterWidget();
            this.meter1 = new Cylavel.HMI.Controls.Widgets.MeterWidget();
            this.panelCenter.SuspendLayout();
            this.panelMeter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Controls.Add(this.calGasDisplay2);
            this.panelCenter.Controls.Add(this.lblActual);
            this.panelCenter.Controls.Add(this.lblTarget);
            this.panelCenter.Controls.Add(this.calGasDisplay1);
            this.panelCenter.Location = new System.Drawing.Point(3, 3);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Radius = 15;
            this.panelCenter.Size = new System.Drawing.Size(591, 296);
            // 
            // calGasDisplay2
            // 
            this.calGasDisplay2.Location = new System.Drawing.Point(11, 34);
            this.calGasDisplay2.Name = "calGasDisplay2";
            this.calGasDisplay2.Size = new System.Drawing.Size(569, 48);
            this.calGasDisplay2.TabIndex = 12;
            // 
            // lblActual
            // 
            this.lblActual.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblActual.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.lblActual.Location = new System.Drawing.Point(414, 4);
            this.lblActual.Name = "lblActual";
            this.lblActual.Size = new System.Drawing.Size(82, 26);
            this.lblActual.Text = "Actual";
            // 
            // lblTarget
            // 
            this.lblTarget.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblTarget.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.lblTarget.Location = new System.Drawing.Point(269, 4);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(82, 26);
            this.lblTarget.Text = "Target";
            // 
            // calGasDisplay1
            // 
            this.calGasDisplay1.Location = new System.Drawing.Point(11, 34);
            this.calGasDisplay1.Name = "calGasDisplay1";
            this.calGasDisplay1.Size = new System.Drawing.Size(569, 48);
            this.calGasDisplay1.TabIndex = 11;
            // 
            // panelMeter
            // 
            this.panelMeter.BackColor = System.Drawing.Color.DarkGray;
            this.panelMeter.Controls.Add(this.meter3);
            this.panelMeter.Controls.Add(this.meter2);
            this.panelMeter.Controls.Add(this.meter1);
            this.panelMeter.Location = new System.Drawing.Point(3, 303);
            this.panelMeter.Name = "panelMeter";
            this.panelMeter.Radius = 15;
            this.panelMeter.Size = new System.Drawing.Size(591, 87);
            // 
            // meter3
            // 
            this.meter3.BackColor = System.Drawing.Color.DimGray;
            this.meter3.Location = new System.Drawing.Point(397, 9);
            this.meter3.Name = "meter3";
            this.meter3.Size = new System.Drawing.Size(170, 70);
            this.meter3.TabIndex = 2;
            // 
            // meter2
            // 
            this.meter2.BackColor = System.Drawing.Color.DimGray;
            this.meter2.Location = new System.Drawing.Point(208, 9);
            this.meter2.Name = "meter2";
            this.meter2.Size = new System.Drawing.Size(170, 70);
            this.meter2.TabIndex = 1;
            // 
            // meter1
            // 
            this.meter1.BackColor = System.Drawing.Color.DimGray;
            this.meter1.Location = new System.Drawing.Point(19, 9);
            this.meter1.Name = "meter1";
            this.meter1.Size = new System.Drawing.Size(170, 70);
            this.meter1.TabIndex = 0;
            // 
            // HomeScreen703
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.panelMeter);
            this.Controls.Add(this.panelCenter);
            this.Name = "HomeScreen703";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCenter.ResumeLayout(false);
            this.panelMeter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private HmiRoundPanel panelMeter;
        private HmiRoundPanel panelCenter;
        private Widgets.MeterWidget meter3;
        private Widgets.MeterWidget meter2;
        private Widgets.MeterWidget meter1;
        private HmiLabel lblTarget;
        private HmiLabel lblActual;
        private Widgets.CalGasDisplayWidget calGasDisplay1;
        private Widgets.CalGasDisplayWidget calGasDisplay2;
    }
}
