/*
 * Runs a WinForms home screen that shows three meter widgets and up to eight gas concentration
 * rows, all fed from tags in Shell.TagsManager. The constructor builds the designer controls and
 * collects the eight rows into an array. It also registers a callback with FactoryOptionGas and
 * applies the skin. OnInitialize resolves the range-mode tag, wires the select handlers and fills
 * the rows. OnGotFocus rebuilds the rows if the dual or single range state has changed since the
 * last fill, rebinds each meter to the tag named in a HOME_METERn string tag, and subscribes to
 * range-mode changes; OnLostFocus removes that subscription. Choosing a row or a meter opens a
 * real-time chart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls.Widgets;
using static Cylavel.Library.Utility;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// CLD model 101 HMI screen
    /// - single tag per meter widget. No Flow, Calc1/Cal2 or Range2 meter widgets.
    /// - no ppm/% toggle button. No restart Averaging button.
    /// - no Clear Purge/cal Gas buttons
    /// - no Cal Factors ; 
    /// </summary>
    public class HomeScreen101 : HmiScreen 
    {
        private const Int32 numMeters = 3;
        /// <summary>
        /// Sets both the length of gasDisplays and the cap that InitGasWidgets enforces across all
        /// of its gas groups together.
        /// </summary>
        private const Int32 numGasDisplays = 8;
        /// <summary>
        /// Tag resolved from SV_RANGE_MODE in OnInitialize; its string value decides whether the
        /// rows are laid out for dual or single range.
        /// </summary>
        private TagEnum rangeMode;
        /// <summary>
        /// Dual-mode state that was in force when InitGasWidgets last filled the rows; OnGotFocus
        /// compares it with the current state to choose between a full rebuild and a value refresh.
        /// </summary>
        private bool showingDualMode;
        /// <summary>
        /// Created in OnInitialize; each pairs an installed-sensor factory option tag with its
        /// concentration tag.
        /// </summary>
        private FactoryOptionGas o2gasoption;
        private FactoryOptionGas co2gasoption;

        public HomeScreen101(string title)
            : base(title)
        {
            InitializeComponent();

            // Lets the fill, skin and refresh loops work over the designer rows by index, so the
            // order here is the top-to-bottom fill order.
            gasDisplays[0] = gasDisplay1;
            gasDisplays[1] = gasDisplay2;
            gasDisplays[2] = gasDisplay3;
            gasDisplays[3] = gasDisplay4;
            gasDisplays[4] = gasDisplay5;
            gasDisplays[5] = gasDisplay6;
            gasDisplays[6] = gasDisplay7;
            gasDisplays[7] = gasDisplay8;

            // when the factory option mode changes in config, change the gasWidgetVisible in homeScreen101, this will reinit the gasWidget scrollbar
            FactoryOptionGas.displayUpdater u = () => { updateGasWidgetVisible(); };
            // Called on the type rather than on an instance, so the callback is registered before
            // OnInitialize creates any FactoryOptionGas objects.
            FactoryOptionGas.setDisplayUpdater(u);

            // Must run after the array is filled because applySkin walks gasDisplays; it does
            // nothing when Shell is null.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("HomeHelpTitle");
            HelpText = Localizer.GetRequiredString("HomeHelp");
            SetupScreen = "ConfigHomeScreen";
        }

        #region HmiScreen methods
        public override void OnInitialize()
        {
            // Re-enters on the UI thread through Invoke, then returns so the body does not also
            // run on the calling thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // The lookup result is not checked here; isDualMode treats a null rangeMode as
                // single range.
                Shell.TagsManager.TryFindByName("SV_RANGE_MODE", out rangeMode);

                meter1.OnUserSelect += new EventHandler(meter_UserSelect);
                meter2.OnUserSelect += new EventHandler(meter_UserSelect);
                meter3.OnUserSelect += new EventHandler(meter_UserSelect);

                // Handlers are attached once, after the first fill, and later refills reuse the
                // same widgets, so no resubscription is needed.
                InitGasWidgets();

                foreach (GasDisplayWidget gw in gasDisplays)
                {
                    gw.OnUserSelectedGas += new EventHandler(gasDisplay_UserSelect);
                }

                o2gasoption = new FactoryOptionGas("FO_O2_SENSOR_INSTALLED", "O2_CONC");
                co2gasoption = new FactoryOptionGas("FO_CO2_SENSOR_INSTALLED", "CO2_CONC");

                Invalidate();
            }
            catch (System.Exception ex)
            {
                // Errors are logged and not rethrown; base.OnInitialize still runs in the finally
                // block.
                Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }
        private bool isDualMode()
        {
            // IND and AUTO count as dual; any other value, or a missing tag, is single. Example: a
            // value of "AUTO" returns true.
            return rangeMode != null && (rangeMode.ValueStr == "IND" || rangeMode.ValueStr == "AUTO");
        }
        public override void OnGotFocus()
        {
            try
            {
                // Example: the screen was filled in single mode, then range mode became IND, so
                // showingDualMode is false and isDualMode() is true, and the rows are rebuilt
                // instead of only refreshed.
                if (isDualMode() != showingDualMode)
                {
                    InitGasWidgets();
                }
                else
                {
                    UpdateGasDisplayValues();
                }

                // Each HOME_METERn string tag holds the name of another tag, which is looked up
                // and bound to the meter on every focus so that configuration changes take effect.
                TagString ts = Shell.TagsManager.FindByName<TagString>("HOME_METER1");
                meter1.Tag = Shell.TagsManager.FindByName(ts.ValueStr);
                ts = Shell.TagsManager.FindByName<TagString>("HOME_METER2");
                meter2.Tag = Shell.TagsManager.FindByName(ts.ValueStr);
                ts = Shell.TagsManager.FindByName<TagString>("HOME_METER3");
                meter3.Tag = Shell.TagsManager.FindByName(ts.ValueStr);

                // Subscribed on focus and removed in OnLostFocus, so a range-mode change rebuilds
                // the rows only while this screen is shown.
                rangeMode.OnTagValueChange += RangeMode_TagValueChange;
            }
            catch (System.Exception ex)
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
            // Same UI-thread marshalling as OnInitialize, so the unsubscribe runs on the UI
            // thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }
            try
            {
                rangeMode.OnTagValueChange -= RangeMode_TagValueChange;
            }
            catch (System.Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }
        public override void RefreshData()
        {
            try
            {
                // No catch block here: an exception still propagates to the caller, after
                // base.RefreshData has run.
                meter1.UpdateValue();
                meter2.UpdateValue();
                meter3.UpdateValue();

                UpdateGasDisplayValues();
            }
            finally
            {
                base.RefreshData();
            }
        }
        #endregion

        #region private helper functions
        private void applySkin()
        {
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelWidget, SkinType.Shell);
            HmiSkinner.Apply(panelCenter, SkinType.Light);
            foreach (GasDisplayWidget gw in gasDisplays)
            {
                HmiSkinner.Apply(gw, SkinType.Shell);
            }
            HmiSkinner.Apply(meter1, SkinType.Shell);
            HmiSkinner.Apply(meter2, SkinType.Shell);
            HmiSkinner.Apply(meter3, SkinType.Shell);
        }

        // this is called to reset the gas widget such that the active gas are listed first, both range1 and range2 if independent range
        // then the cal gases
        // this is called when range mode switches between dual and single range mode which changes the gas widgets
        // when screen initialized
        // and when screen focus after skip config to Home screen which has been inited and obsoleted.
        private void InitGasWidgets()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(InitGasWidgets));
                return;
            }

            // Next free row index, shared by every pass below, so later groups take the rows left
            // over by earlier ones.
            int x = 0;

            // The LINQ query is deferred, so the dual-mode pass below enumerates the tag manager
            // again rather than reusing a snapshot.
            IOrderedEnumerable<ITag> activeGas = from t in Shell.TagsManager
                                                 where ((ICollection<string>)t.Groups).Contains("PRIGAS") && t is TagDouble
                                                 orderby t.HmiLabel ascending
                                                 select t;
            foreach (TagDouble tag in activeGas)
            {
                // Only this pass checks IsVisible; the cal, second-range and SECGAS passes add
                // every matching tag.
                if ((tag as Tag).IsVisible)
                {
                    // Stops once all rows are used; each later loop makes the same check, so none
                    // of them adds more rows.
                    if (x >= numGasDisplays)
                        break;
                    gasDisplays[x].SetConc(tag.Name);
                    gasDisplays[x].Visible = true;
                    x++;
                }
            }

            IOrderedEnumerable<ITag> calGas = from t in Shell.TagsManager
                                              where ((ICollection<string>)t.Groups).Contains("PRIGAS_NOCAL") && t is TagDouble
                                              orderby t.HmiLabel ascending
                                              select t;
            foreach (TagDouble tag in calGas)
            {
                if (x >= numGasDisplays)
                    break;
                gasDisplays[x].SetConc(tag.Name);
                gasDisplays[x].Visible = true;
                x++;
            }
            // if dual range mode, show both range1 & range2 to make sure all gas selected shows
            showingDualMode = isDualMode();
            if (showingDualMode)
            {
                foreach (TagDouble tag in activeGas)
                {
                    if (x >= numGasDisplays)
                        break;
                    // Loads the tag's concentration set to check for a second-range concentration;
                    // only gases that have one get an extra row through SetConc(name, true).
                    // Example: 3 visible active gases, 1 cal gas, and 2 of those with range 2 fill
                    // rows 0–2, 3, then 4–5.
                    TagConcentration tags1 = new TagConcentration(Shell.TagsManager, tag.Name).Load();
                    if (tags1.Concentration2 != null)
                    {
                        gasDisplays[x].SetConc(tag.Name, true);
                        gasDisplays[x].Visible = true;
                        x++;
                    }
                }
                foreach (TagDouble tag in calGas)
                {
                    if (x >= numGasDisplays)
                        break;
                    TagConcentration tags2 = new TagConcentration(Shell.TagsManager, tag.Name).Load();
                    if (tags2.Concentration2 != null)
                    {
                        gasDisplays[x].SetConc(tag.Name, true);
                        gasDisplays[x].Visible = true;
                        x++;
                    }
                }
            }

            // Secondary gases take whatever rows remain after the primary, cal and second-range
            // rows.
            IOrderedEnumerable<ITag> aux = from t in Shell.TagsManager
                                           where ((ICollection<string>)t.Groups).Contains("SECGAS") && t is TagDouble
                                           orderby t.HmiLabel ascending
                                           select t;
            foreach (TagDouble tag in aux)
            {
                if (x >= numGasDisplays)
                    break;
                gasDisplays[x].SetConc(tag.Name);
                gasDisplays[x].Visible = true;
                x++;
            }

            // Hides the unused rows so that rows from an earlier, larger fill do not stay on
            // screen.
            while (x < numGasDisplays)
                gasDisplays[x++].Visible = false;
        }

        private void UpdateGasDisplayValues()
        {
            foreach (GasDisplayWidget gw in gasDisplays)
            {
                gw.UpdateValue();
            }
        }

        private void gasDisplay_UserSelect(object sender, EventArgs e)
        {
            GasDisplayWidget widget = sender as GasDisplayWidget;
            if (widget != null && widget.Gas != null)
            {
                Double chartScale;
                // The chart scale is half the range's engineering-unit value, for example 1000
                // gives 500; without a range, 500 is used.
                if (widget.Range != null)
                    chartScale = widget.Range.EU.Value * 0.5;
                else
                    chartScale = 500.0;
                Shell.ShowRealTimeConcentration(widget.Gas, chartScale, widget.GasStability);
            }
        }

        private void meter_UserSelect(object sender, EventArgs e)
        {
            MeterWidget widget = sender as MeterWidget;
            // Opens a plot only for a meter whose bound tag reports that it can be plotted.
            if (widget != null && widget.IsTagPlottable)
            {
                Shell.ShowRealTimePlot(widget.Tag);
            }
        }

        private void RangeMode_TagValueChange(object sender, TagEventArgs e)
        {
            // InitGasWidgets marshals itself through Invoke when needed, so this handler can run
            // on any thread.
            InitGasWidgets();
        }
        #endregion

        #region CYLAVEL Event Methods
        public void updateGasWidgetVisible()
        {
            // Public target of the callback registered with FactoryOptionGas in the constructor;
            // it rebuilds every row.
            InitGasWidgets();
        }
        #endregion

        #region windows form designer
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, not during finalization.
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
            this.panelCenter = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.gasDisplay8 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay7 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay6 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay5 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay4 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay3 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay2 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.gasDisplay1 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget();
            this.panelWidget = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.meter3 = new Cylavel.HMI.Controls.Widgets.MeterWidget();
            this.meter2 = new Cylavel.HMI.Controls.Widgets.MeterWidget();
            this.meter1 = new Cylavel.HMI.Controls.Widgets.MeterWidget();
            this.panelCenter.SuspendLayout();
            this.panelWidget.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCenter
            // 
            this.panelCenter.AutoScroll = true;
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Controls.Add(this.gasDisplay8);
            this.panelCenter.Controls.Add(this.gasDisplay7);
            this.panelCenter.Controls.Add(this.gasDisplay6);
            this.panelCenter.Controls.Add(this.gasDisplay5);
            this.panelCenter.Controls.Add(this.gasDisplay4);
            this.panelCenter.Controls.Add(this.gasDisplay3);
            this.panelCenter.Controls.Add(this.gasDisplay2);
            this.panelCenter.Controls.Add(this.gasDisplay1);
            this.panelCenter.Location = new System.Drawing.Point(3, 3);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Radius = 15;
            this.panelCenter.Size = new System.Drawing.Size(594, 296);
            // 
            // gasDisplay8
            // 
            this.gasDisplay8.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay8.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay8.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay8.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay8.Location = new System.Drawing.Point(8, 417);
            this.gasDisplay8.Name = "gasDisplay8";
            this.gasDisplay8.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay8.TabIndex = 9;
            // 
            // gasDisplay7
            // 
            this.gasDisplay7.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay7.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay7.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay7.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay7.Location = new System.Drawing.Point(8, 358);
            this.gasDisplay7.Name = "gasDisplay7";
            this.gasDisplay7.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay7.TabIndex = 8;
            // 
            // gasDisplay6
            // 
            this.gasDisplay6.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay6.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay6.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay6.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay6.Location = new System.Drawing.Point(8, 299);
            this.gasDisplay6.Name = "gasDisplay6";
            this.gasDisplay6.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay6.TabIndex = 7;
            // 
            // gasDisplay5
            // 
            this.gasDisplay5.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay5.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay5.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay5.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay5.Location = new System.Drawing.Point(8, 240);
            this.gasDisplay5.Name = "gasDisplay5";
            this.gasDisplay5.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay5.TabIndex = 6;
            // 
            // gasDisplay4
            // 
            this.gasDisplay4.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay4.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay4.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay4.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay4.Location = new System.Drawing.Point(8, 181);
            this.gasDisplay4.Name = "gasDisplay4";
            this.gasDisplay4.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay4.TabIndex = 5;
            // 
            // gasDisplay3
            // 
            this.gasDisplay3.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay3.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay3.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay3.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay3.Location = new System.Drawing.Point(8, 122);
            this.gasDisplay3.Name = "gasDisplay3";
            this.gasDisplay3.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay3.TabIndex = 4;
            // 
            // gasDisplay2
            // 
            this.gasDisplay2.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay2.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay2.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay2.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay2.Location = new System.Drawing.Point(8, 63);
            this.gasDisplay2.Name = "gasDisplay2";
            this.gasDisplay2.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay2.TabIndex = 3;
            // 
            // gasDisplay1
            // 
            this.gasDisplay1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay1.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay1.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay1.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay1.Location = new System.Drawing.Point(8, 4);
            this.gasDisplay1.Name = "gasDisplay1";
            this.gasDisplay1.Size = new System.Drawing.Size(550, 53);
            this.gasDisplay1.TabIndex = 0;
            // 
            // panelWidget
            // 
            this.panelWidget.BackColor = System.Drawing.Color.DarkGray;
            this.panelWidget.Controls.Add(this.meter3);
            this.panelWidget.Controls.Add(this.meter2);
            this.panelWidget.Controls.Add(this.meter1);
            this.panelWidget.Location = new System.Drawing.Point(3, 303);
            this.panelWidget.Name = "panelWidget";
            this.panelWidget.Radius = 15;
            this.panelWidget.Size = new System.Drawing.Size(591, 87);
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
            // HomeScreen101
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelWidget);
            this.Name = "HomeScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCenter.ResumeLayout(false);
            this.panelWidget.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiRoundPanel panelWidget;
        private HmiRoundPanel panelCenter;
        /// <summary>
        /// Allocated by the field initializer, before the constructor body runs, so the index
        /// assignments in the constructor have slots to fill.
        /// </summary>
        private Controls.Widgets.GasDisplayWidget[] gasDisplays = new GasDisplayWidget[numGasDisplays]; 
        private GasDisplayWidget gasDisplay1;
        private MeterWidget meter3;
        private MeterWidget meter2;
        private MeterWidget meter1;
        private GasDisplayWidget gasDisplay3;
        private GasDisplayWidget gasDisplay2;
        private GasDisplayWidget gasDisplay4;
        private GasDisplayWidget gasDisplay5;
        private GasDisplayWidget gasDisplay7;
        private GasDisplayWidget gasDisplay6;
        private GasDisplayWidget gasDisplay8;

        #endregion

    }
}
