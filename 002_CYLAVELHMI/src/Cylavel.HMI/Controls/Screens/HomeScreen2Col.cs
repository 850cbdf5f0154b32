/*
 * Builds the home screen: up to eight gas concentration displays in two columns above a row of
 * three meters. The constructor maps the designer's gas widgets into an index-ordered array and
 * skins them. OnInitialize reads the screen config file into static lookup tables, wires the tap
 * handlers, assigns gases to widgets and listens to tags that can change which gases show.
 * OnGotFocus and RefreshData then refresh values, and a dependent tag change rebuilds the visible
 * list. Value updates rely on visibleGases, which OnInitialize fills, so initialization must come
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;

namespace Cylavel.HMI.Controls.Screens
{
    public class HomeScreen2Col : HmiScreen
    {
        private const int MAX_NUM_METERS = 3;
        /// <summary>
        /// Matches both the length of gasDisplays and the loop bound in InitGasWidgets; any gases
        /// past this count get no widget.
        /// </summary>
        private const int MAX_NUM_GAS_DISPLAYS = 8;
        /// <summary>
        /// Read from Configuration.ConfigFolder; it supplies the sort order, the conditional-hide
        /// rules and the dependent tag names.
        /// </summary>
        private const string HOME_SCREEN_CONFIG_FILE = "hmi-HomeScreen.xml";
        /// <summary>
        /// These static fields are shared by every instance of the screen, so a later instance's
        /// initialization overwrites them for all.
        /// </summary>
        private static Dictionary<string, int> sortOrderDict;
        private static Dictionary<string, string> conditionalHideDict;
        private static List<string> dependentTags;
        /// <summary>
        /// Every available gas in configured order, ignoring hide rules; widgets are assigned from
        /// this list.
        /// </summary>
        private static List<string> allGasesSorted;
        /// <summary>
        /// The subset of allGasesSorted left after conditional hides; it only switches widget
        /// visibility and never changes which widget holds which gas.
        /// </summary>
        private static List<string> visibleGases;
        private System.ComponentModel.IContainer components;
        private HmiRoundPanel panelWidget;
        private HmiRoundPanel panelCenter;
        private HmiRoundPanel panelGas;
        private HmiRoundPanel panelGasScroll;
        private MeterWidget meter3;
        private MeterWidget meter2;
        private MeterWidget meter1;
        private GasDisplayWidget2 gasDisplay1;
        private GasDisplayWidget2 gasDisplay2;
        private GasDisplayWidget2 gasDisplay3;
        private GasDisplayWidget2 gasDisplay4;
        private GasDisplayWidget2 gasDisplay5;
        private GasDisplayWidget2 gasDisplay6;
        private GasDisplayWidget2 gasDisplay7;
        private GasDisplayWidget2 gasDisplay8;
        /// <summary>
        /// Lets the loops handle the eight designer widgets by index; the constructor fills it
        /// after InitializeComponent creates them.
        /// </summary>
        private GasDisplayWidget2[] gasDisplays = new GasDisplayWidget2[MAX_NUM_GAS_DISPLAYS];

        public HomeScreen2Col(String title)
            : base(title)
        {

            InitializeComponent();

            // Array order is fill order: gasDisplay1 to 4 form the left column and 5 to 8 the
            // right column, each from top to bottom. So the first four sorted gases fill the left
            // column.
            gasDisplays[0] = gasDisplay1;
            gasDisplays[1] = gasDisplay2;
            gasDisplays[2] = gasDisplay3;
            gasDisplays[3] = gasDisplay4;
            gasDisplays[4] = gasDisplay5;
            gasDisplays[5] = gasDisplay6;
            gasDisplays[6] = gasDisplay7;
            gasDisplays[7] = gasDisplay8;

            // Must follow the array fill, because applySkin iterates gasDisplays and its entries
            // are null until then.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("HomeHelpTitle");
            HelpText = Localizer.GetRequiredString("HomeHelp");
            SetupScreen = "ConfigHomeScreen";
        }

        public override void OnInitialize()
        {

            // if we get called here by the shell form on a different thread,
            // then invoke back to ourselves here on the Form's thread. This will prevent
            // the Widget contol from taking over the Form's thread and requiring the shell to get data.
            // OnInitialize can run on its own thread.
            if (this.InvokeRequired)
            {
                // Re-enters on the UI thread, and the return stops the rest from also running on
                // the calling thread.
                this.Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // The ref arguments let the utility fill the three static tables that
                // InitGasWidgets and the dependent tag loop read.
                Utility.ReadScreenConfigurationFile(Path.Combine(Configuration.ConfigFolder, HOME_SCREEN_CONFIG_FILE),
                    ref sortOrderDict, ref conditionalHideDict, ref dependentTags);

                meter1.OnUserSelect += new EventHandler(meter_UserSelect);
                meter2.OnUserSelect += new EventHandler(meter_UserSelect);
                meter3.OnUserSelect += new EventHandler(meter_UserSelect);

                InitGasWidgets();

                // Listen for gas range button taps for real time concentration display
                foreach(GasDisplayWidget2 gdw in gasDisplays)
                    gdw.OnUserSelectedGas += new EventHandler(this.gasDisplay_UserSelect);

                ITag tag;

                // tags that can change gas hmi labels
                foreach (string s in dependentTags)
                {
                    // Names with no matching tag are skipped, so a config entry for an absent tag
                    // has no effect.
                    HmiScreen.Shell.TagsManager.TryFindByName(s, out tag);
                    if (tag != null)
                        tag.OnTagValueChange += OnDependentTagValueChange;
                }

                this.Invalidate();

            }
            catch (Exception ex)
            {
                // Only the message is logged; the finally block still runs base.OnInitialize even
                // when setup fails partway.
                HmiScreen.Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            try
            {
                UpdateGasDisplayValues();

                // Find the tags assigned to any widgets we have
                TagString tstr;
                
                // Indirection: HOME_METER1 is a string tag whose value is the name of the tag this
                // meter shows. All three lookups share one try, so an exception stops the later
                // meters from being assigned.
                tstr = HmiScreen.Shell.TagsManager.FindByName<TagString>("HOME_METER1");
                meter1.Tag = HmiScreen.Shell.TagsManager.FindByName(tstr.ValueStr);

                tstr = HmiScreen.Shell.TagsManager.FindByName<TagString>("HOME_METER2");
                meter2.Tag = HmiScreen.Shell.TagsManager.FindByName(tstr.ValueStr);

                tstr = HmiScreen.Shell.TagsManager.FindByName<TagString>("HOME_METER3");
                meter3.Tag = HmiScreen.Shell.TagsManager.FindByName(tstr.ValueStr);

            }
            catch (Exception ex)
            {
                HmiScreen.Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }

        }

        public override void OnLostFocus()
        {
            // if we get called here by the shell form on a different thread,
            // then invoke back to ourselves here on the Form's thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// With no catch here, an exception from a widget update propagates, but base.RefreshData
        /// still runs first.
        /// </summary>
        public override void RefreshData()
        {
            try
            {
                this.meter1.UpdateValue();
                this.meter2.UpdateValue();
                this.meter3.UpdateValue();

                UpdateGasDisplayValues();
            }
            finally
            {
                base.RefreshData();
            }
        }

        private void applySkin()
        {
            // Skinning needs the shell, so without one the designer colors are kept.
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(this.panelWidget, SkinType.Shell);
            HmiSkinner.Apply(this.panelCenter, SkinType.Light);

            foreach (GasDisplayWidget2 widget in gasDisplays)
                HmiSkinner.Apply(widget, SkinType.Shell);

            HmiSkinner.Apply(this.meter1, SkinType.Shell);
            HmiSkinner.Apply(this.meter2, SkinType.Shell);
            HmiSkinner.Apply(this.meter3, SkinType.Shell);
        }

        /// <summary>
        /// Uses two passes over the same unsorted list. A null hide table gives the full ordered
        /// list, while the hide table gives the visible subset. With ten gases, the first eight get
        /// widgets; with three, widgets 4 to 8 are hidden.
        /// </summary>
        private void InitGasWidgets()
        {
            if (this.InvokeRequired)
            {
                this.Invoke( new Cylavel.Common.MethodInvoker(this.InitGasWidgets) );
                return;
            }

            List<string> unsortedGases = getListOfAllAvailableGases();
            List<string> tempHiddenGases;

            // get sorted gases then get the visible subset
            allGasesSorted = Utility.ReorderListAndRemoveItems(unsortedGases, sortOrderDict, null, out tempHiddenGases);
            visibleGases = Utility.ReorderListAndRemoveItems(unsortedGases, sortOrderDict, conditionalHideDict, out tempHiddenGases);

            // For buttons in range view
            int maxGasNameStrSize = 0;

            int i = 0;
            bool conc2;
            foreach (string name in allGasesSorted)
            {
                if (i >= MAX_NUM_GAS_DISPLAYS)
                    break;

                // A name ending in _CONC_2 marks the second concentration of a dual-concentration
                // gas, and the flag tells the widget which value to use.
                conc2 = name.EndsWith("_CONC_2");
                gasDisplays[i].SetConc(name,conc2);

                gasDisplays[i].Visible = true;

                if (gasDisplays[i].ButtonGasText.Length > maxGasNameStrSize)
                    maxGasNameStrSize = gasDisplays[i].ButtonGasText.Length;

                i++;
            }

            // Hides every widget past the last assigned gas, so stale slots never show.
            while (i < MAX_NUM_GAS_DISPLAYS)
                gasDisplays[i++].Visible = false;
        }

        void OnDependentTagValueChange(object sender, TagEventArgs e)
        {
            // recalc visible list

            List<string> tempHiddenGases;
            // Re-filters the already sorted full list instead of rescanning the tag manager,
            // reapplying the hide rules now that a tag they depend on has changed.
            visibleGases = Utility.ReorderListAndRemoveItems(allGasesSorted, sortOrderDict, conditionalHideDict, out tempHiddenGases);

            UpdateGasDisplayValues();
        }

        /// <summary>
        /// Widgets without a gas are left untouched. Visible gases are refreshed and shown, and
        /// hidden ones are not updated at all.
        /// </summary>
        private void UpdateGasDisplayValues()
        {
            if (InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.UpdateGasDisplayValues));
                return;
            }


            foreach (GasDisplayWidget2 widget in gasDisplays)
            {
                if (widget.Gas != null)
                {
                    if (visibleGases.Contains(widget.Gas.Name))
                    {
                        widget.UpdateValue();
                        widget.Visible = true;
                    }
                    else
                    {
                        widget.Visible = false;
                    }
                }
            }
        }


        void gasDisplay_UserSelect(object sender, EventArgs e)
        {
            GasDisplayWidget2 ctrl = sender as GasDisplayWidget2;

            if (ctrl != null && ctrl.Gas != null)
            {
                // Find range for the selected gas, then display the concentration real time graph and readout.
                // Display a min y value of 0.5*gasRange.
                double minRange;
                // The plot's minimum is half the gas range, so a range of 100 gives 50. When the
                // widget has no range, 500 is used.
                if (ctrl.Range != null)
                    minRange = ctrl.Range.EU.Value * 0.5;
                else
                    minRange = 500;

                HmiScreen.Shell.ShowRealTimeConcentration(ctrl.Gas, minRange, ctrl.GasStability);
            }
        }

        void meter_UserSelect(object sender, EventArgs e)
        {
            MeterWidget ctrl = sender as MeterWidget;

            // Taps on meters whose tag cannot be plotted are ignored.
            if (ctrl != null && ctrl.IsTagPlottable)
            {
                HmiScreen.Shell.ShowRealTimePlot(ctrl.Tag);
            } 
        }

        /// <summary>
        /// Order is PRIGAS by HMI label, then PRIGAS_NOCAL by label, then the second concentrations
        /// of those two groups in the same order, and finally SECGAS by label. A tag in more than
        /// one group is added once per group.
        /// </summary>
        private List<String> getListOfAllAvailableGases()
        {
            List<String> gases = new List<string>();
            var pg = from t in HmiScreen.Shell.TagsManager
                     where t.Groups.Contains("PRIGAS") && t is TagDouble
                     orderby t.HmiLabel
                     select t;

            // Prigases first by hmi label
            foreach (var t in pg)
                gases.Add(t.Name);

            var pgnc = from t in Shell.TagsManager
                       where t.Groups.Contains("PRIGAS_NOCAL") && t is TagDouble
                       orderby t.HmiLabel
                       select t;

            // Then all non-calibrated prigases
            foreach (var t in pgnc)
                gases.Add(t.Name);

            // Then all dual-concentration _CONC_2 gases for the prigases
            foreach (var g in pg)
            {
                // The pg query is deferred, so this loop enumerates the tag manager again. Each
                // gas's concentration record is loaded to find any second-concentration tag, and
                // gases without one add nothing.
                var conc = new TagConcentration(HmiScreen.Shell.TagsManager, ((Tag)g).Name).Load();
                if (conc.Concentration2 != null)
                    gases.Add(conc.Concentration2.Name);
            }

            foreach (var g in pgnc)
            {
                var conc = new TagConcentration(HmiScreen.Shell.TagsManager, g.Name).Load();
                if (conc.Concentration2 != null)
                    gases.Add(conc.Concentration2.Name);
            }

            var secg = from t in HmiScreen.Shell.TagsManager
                       where t.Groups.Contains("SECGAS") && t is TagDouble
                       orderby t.HmiLabel
                       select t;

            // And finaly secondary gases
            foreach (var t in secg)
                gases.Add(t.Name);

            return gases;
        }

        /// <summary>
        /// Disposes designer components only on explicit disposal, then lets the base release the
        /// child controls.
        /// </summary>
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
            this.panelCenter = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.gasDisplay8 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay7 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay6 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay5 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay4 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay3 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay2 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
            this.gasDisplay1 = new Cylavel.HMI.Controls.Widgets.GasDisplayWidget2();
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
            this.gasDisplay8.Location = new System.Drawing.Point(296, 211);
            this.gasDisplay8.Name = "gasDisplay8";
            this.gasDisplay8.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay8.TabIndex = 9;
            // 
            // gasDisplay7
            // 
            this.gasDisplay7.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay7.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay7.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay7.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay7.Location = new System.Drawing.Point(296, 147);
            this.gasDisplay7.Name = "gasDisplay7";
            this.gasDisplay7.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay7.TabIndex = 8;
            // 
            // gasDisplay6
            // 
            this.gasDisplay6.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay6.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay6.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay6.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay6.Location = new System.Drawing.Point(296, 83);
            this.gasDisplay6.Name = "gasDisplay6";
            this.gasDisplay6.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay6.TabIndex = 7;
            // 
            // gasDisplay5
            // 
            this.gasDisplay5.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay5.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay5.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay5.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay5.Location = new System.Drawing.Point(296, 19);
            this.gasDisplay5.Name = "gasDisplay5";
            this.gasDisplay5.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay5.TabIndex = 6;
            // 
            // gasDisplay4
            // 
            this.gasDisplay4.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay4.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay4.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay4.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay4.Location = new System.Drawing.Point(4, 211);
            this.gasDisplay4.Name = "gasDisplay4";
            this.gasDisplay4.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay4.TabIndex = 5;
            // 
            // gasDisplay3
            // 
            this.gasDisplay3.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay3.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay3.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay3.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay3.Location = new System.Drawing.Point(4, 147);
            this.gasDisplay3.Name = "gasDisplay3";
            this.gasDisplay3.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay3.TabIndex = 4;
            // 
            // gasDisplay2
            // 
            this.gasDisplay2.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay2.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay2.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay2.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay2.Location = new System.Drawing.Point(4, 83);
            this.gasDisplay2.Name = "gasDisplay2";
            this.gasDisplay2.Size = new System.Drawing.Size(292, 53);
            this.gasDisplay2.TabIndex = 3;
            // 
            // gasDisplay1
            // 
            this.gasDisplay1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay1.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay1.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay1.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay1.Location = new System.Drawing.Point(4, 19);
            this.gasDisplay1.Name = "gasDisplay1";
            this.gasDisplay1.Size = new System.Drawing.Size(292, 53);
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
            // HomeScreen2Col
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelWidget);
            this.Name = "HomeScreen2Col";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCenter.ResumeLayout(false);
            this.panelWidget.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
