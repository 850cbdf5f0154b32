/*
 * Shows up to eight gas concentration rows in a scrollable panel, with three meters beneath them.
 * OnInitialize reads a screen configuration file into the static sort, hide and dependency tables.
 * It wires the selection handlers, fills the rows through InitGasWidgets and subscribes to the
 * dependent tags, so that a change to any of them rebuilds and refreshes the rows. OnGotFocus
 * rebinds each meter to the tag named by a HOME_METERn string tag, and RefreshData pushes new
 * values to the meters and rows. Selecting a row or a plottable meter opens a real-time view
 * through the shell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;
using Cylavel.Library;
using System.IO;
using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    public class HomeScreen : HmiScreen
    {
        /// <summary>
        /// Static, so every HomeScreen instance shares these tables. ReadScreenConfigurationFile
        /// fills them by ref, and ReorderListAndRemoveItems uses them to order and hide gas names.
        /// </summary>
        private static Dictionary<string, int> sortOrderDict;
        private static Dictionary<string, string> conditionalHideDict;
        private static List<string> dependentTags;
        private const int MAX_NUM_METERS = 3;
        private const int MAX_NUM_GAS_DISPLAYS = 8;
        private const int MAX_NUM_VISIBLE_GAS_DISPLAYS = 5;
        private const string HOME_SCREEN_CONFIG_FILE = "hmi-homescreen.xml";

        private IContainer components = null;
        private HmiRoundPanel panelWidget;
        private HmiRoundPanel panelCenter;
        private HmiRoundPanel panelGas;
        private HmiRoundPanel panelGasScroll;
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
        private VScrollBar vScrollBar1;
        /// <summary>
        /// Holds the gas rows in top-to-bottom order, so the loops can fill the first i rows and
        /// hide the rest.
        /// </summary>
        private GasDisplayWidget[] gasDisplays = new GasDisplayWidget[MAX_NUM_GAS_DISPLAYS];

        public HomeScreen(string title): base(title)
        {
            InitializeComponent();
            // The index order matches the designer positions: gasDisplay1 sits at y=0 and
            // gasDisplay8 at y=399.
            gasDisplays[0] = gasDisplay1;
            gasDisplays[1] = gasDisplay2;
            gasDisplays[2] = gasDisplay3;
            gasDisplays[3] = gasDisplay4;
            gasDisplays[4] = gasDisplay5;
            gasDisplays[5] = gasDisplay6;
            gasDisplays[6] = gasDisplay7;
            gasDisplays[7] = gasDisplay8;
            applySkin();
            HelpTitle = Localizer.GetRequiredString("HomeHelpTitle");
            HelpText = Localizer.GetRequiredString("HomeHelp");
            SetupScreen = "ConfigHomeScreen";
        }

        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                // Re-runs this method on the UI thread and returns, so the body runs once, on the
                // thread that owns the controls.
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }
            try
            {
                // Must run before InitGasWidgets, which reads sortOrderDict and
                // conditionalHideDict.
                Utility.ReadScreenConfigurationFile(Path.Combine(Configuration.ConfigFolder, HOME_SCREEN_CONFIG_FILE), ref sortOrderDict, ref conditionalHideDict, ref dependentTags);
                meter1.OnUserSelect += new EventHandler(meter_UserSelect);
                meter2.OnUserSelect += new EventHandler(meter_UserSelect);
                meter3.OnUserSelect += new EventHandler(meter_UserSelect);
                InitGasWidgets();
                foreach (GasDisplayWidget g in gasDisplays)
                {
                    g.OnUserSelectedGas += new EventHandler(gasDisplay_UserSelect);
                }
                // Names not found in TagsManager are skipped without a subscription.
                foreach (string s in dependentTags)
                {
                    ITag tag;
                    Shell.TagsManager.TryFindByName(s, out tag);
                    if (tag != null)
                    {
                        tag.OnTagValueChange += new EventHandler<TagEventArgs>(OnDependentTagValueChange);
                    }
                }
                Invalidate();
            }
            catch (Exception e)
            {
                // The error is only logged; the finally block still runs the base initialization.
                Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            try{
                UpdateGasDisplayValues();
                // Each HOME_METERn value is the name of the tag the meter should show. If any
                // lookup throws, the meters after it keep their previous tag.
                Cylavel.Tags.TagString meterVar = Shell.TagsManager.FindByName<Cylavel.Tags.TagString>("HOME_METER1");
                meter1.Tag = Shell.TagsManager.FindByName(meterVar.ValueStr);
                meterVar = Shell.TagsManager.FindByName<Cylavel.Tags.TagString>("HOME_METER2");
                meter2.Tag = Shell.TagsManager.FindByName(meterVar.ValueStr);
                meterVar = Shell.TagsManager.FindByName<Cylavel.Tags.TagString>("HOME_METER3");
                meter3.Tag = Shell.TagsManager.FindByName(meterVar.ValueStr);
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
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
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
        /// There is no catch here, so an exception from an update propagates, though
        /// base.RefreshData still runs.
        /// </summary>
        public override void RefreshData()
        {
            try
            {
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

        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }
            HmiSkinner.Apply(this);

            HmiSkinner.Apply(this.panelWidget, SkinType.Shell);
            HmiSkinner.Apply(this.panelCenter, SkinType.Light);
            foreach (GasDisplayWidget g in gasDisplays)
            {
                HmiSkinner.Apply(g, SkinType.Shell);
            }
            HmiSkinner.Apply(this.meter1, SkinType.Shell);
            HmiSkinner.Apply(this.meter2, SkinType.Shell);
            HmiSkinner.Apply(this.meter3, SkinType.Shell);
        }

        
        /// <summary>
        /// Assigns the reordered gas names to the rows, shows the filled rows, hides the rest and
        /// sizes the scrollbar. It also gives all rows a shared left text margin.
        /// </summary>
        private void InitGasWidgets()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(InitGasWidgets));
                return;
            }

            List<String> allGases = getListOfAllAvailableGases();
            List<String> removedItems;
            // removedItems is returned by the utility but not used here.
            List<String> reorderedGases = Utility.ReorderListAndRemoveItems(allGases, sortOrderDict, conditionalHideDict, out removedItems);
            
            int maxFieldWidth = 0;

            int i = 0;
            foreach (String name in reorderedGases)
            {
                // Names past the eighth are dropped, because there are only eight rows.
                if (i >= MAX_NUM_GAS_DISPLAYS)
                {
                    break;
                }
                // The suffix check sets the second flag passed to SetConc.
                bool isItemOfConcentration = name.EndsWith("_CONC_2");
                gasDisplays[i++].SetConc(name, isItemOfConcentration);
            }

            // Finds the longest ButtonGasText among the visible rows, so the shared margin fits
            // the widest label.
            for (int j = 0; j < i; j++)
            {
                gasDisplays[j].Visible = true;
                if (gasDisplays[j].ButtonGasText.Length > maxFieldWidth)
                {
                    maxFieldWidth = gasDisplays[j].ButtonGasText.Length;
                }
            }

            // The scrollbar is needed only when the last used row extends below panelGas (280
            // high). With six rows, gasDisplay6.Bottom = 285+49 = 334 > 280. With five rows,
            // 228+49 = 277 fits, so the scrollbar is hidden.
            if (i > 0 && gasDisplays[i - 1].Bottom > panelGas.Height)
            {
                // Scroll range is the overflow plus one inter-row gap. For six rows, 334-280 = 54,
                // plus 57-49 = 8, which gives 62.
                vScrollBar1.Maximum = gasDisplays[i - 1].Bottom - panelGas.Height;
                vScrollBar1.Maximum += gasDisplays[1].Top - gasDisplays[0].Bottom;
                vScrollBar1.Visible = true;
            }
            else
            {
                vScrollBar1.Visible = false;
            }

            // Continues from the first unused index to hide the leftover rows.
            for (; i < MAX_NUM_GAS_DISPLAYS; i++)
            {
                gasDisplays[i].Visible = false;
            }

            int buttonGasTextMarginLeft = GasDisplayWidget.calculateButtonGasTextMarginLeft(maxFieldWidth, gasDisplay1.ButtonGasWidth);
            // The margin is set on all eight rows, hidden ones included, so a row that later
            // becomes visible already matches.
            for (int j = 0; j < MAX_NUM_GAS_DISPLAYS; j++)
            {
                gasDisplays[j].ButtonGasTextMarginLeft = buttonGasTextMarginLeft;
            }
        }

        /// <summary>
        /// Rebuilds the row assignment, not just the values, so the rows reflect the changed
        /// dependent tag.
        /// </summary>
        private void OnDependentTagValueChange(object sender, TagEventArgs e)
        {
            InitGasWidgets();
            UpdateGasDisplayValues();
        }

        private void UpdateGasDisplayValues()
        {
            foreach (GasDisplayWidget g in gasDisplays)
            {
                g.UpdateValue();
            }
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Moving the inner panel up by the scroll value scrolls the rows, while panelGas clips
            // them to its 280-pixel height.
            panelGasScroll.Top = -vScrollBar1.Value;
        }

        private void gasDisplay_UserSelect(object sender, EventArgs e)
        {
            GasDisplayWidget g = sender as GasDisplayWidget;
            if (g != null && g.Gas != null)
            {
                double range;
                if (g.Range != null)
                {
                    // Uses half the range's EU value; for example, 1000 gives 500. The fallback of
                    // 500 applies when no range is set.
                    range = g.Range.EU.Value * 0.5f;
                }
                else
                {
                    range = 500;
                }
                Shell.ShowRealTimeConcentration(g.Gas, range, g.GasStability);
            }
        }

        private void meter_UserSelect(object sender, EventArgs e)
        {
            MeterWidget meterWidget = sender as MeterWidget;
            // Only tags the meter reports as plottable open a real-time plot.
            if (meterWidget != null && meterWidget.IsTagPlottable)
            {
                Shell.ShowRealTimePlot(meterWidget.Tag);
            }
        }

        private List<String> getListOfAllAvailableGases()
        {
            List<String> availableList = new List<string>();
            // Each query is sorted by HmiLabel and is re-evaluated every time it is enumerated.
            // primaryList is enumerated twice, once here and once for the second concentrations.
            var primaryList = from t in Shell.TagsManager where t.Groups.Contains("PRIGAS") && t is TagDouble orderby t.HmiLabel select t;
            foreach (var item in primaryList)
            {
                availableList.Add(item.Name);
            }

            var primaryNonCalList = from t in Shell.TagsManager where t.Groups.Contains("PRIGAS_NOCAL") && t is TagDouble orderby t.HmiLabel select t;
            foreach (var item in primaryNonCalList)
            {
                availableList.Add(item.Name);
            }

            // Final order: primary gases, no-cal primaries, the second concentrations of each,
            // then secondary gases. The configuration file can then reorder this list.
            foreach (var item in primaryList)
            {
                // Loads the concentration set for a primary gas. Its Concentration2 name is added
                // only when that tag exists.
                TagConcentration gasTags = new TagConcentration(Shell.TagsManager, item.Name).Load();
                if (gasTags.Concentration2 != null)
                {
                    availableList.Add(gasTags.Concentration2.Name);
                }
            }

            foreach (var item in primaryNonCalList)
            {
                TagConcentration gasTags = new TagConcentration(Shell.TagsManager, item.Name).Load();
                if (gasTags.Concentration2 != null)
                {
                    availableList.Add(gasTags.Concentration2.Name);
                }
            }

            var secondaryList = from t in Shell.TagsManager where t.Groups.Contains("SECGAS") && t is TagDouble orderby t.HmiLabel select t;
            foreach (var item in secondaryList)
            {
                availableList.Add(item.Name);
            }

            return availableList;
        }

        /// <summary>
        /// Disposes the designer component container when it exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. panelGasScroll is 470 high inside the 280-high panelGas, and the rows
        /// are spaced 57 pixels apart (49 high plus an 8-pixel gap), which the scrollbar
        /// calculation depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCenter = new HmiRoundPanel();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.panelGas = new HmiRoundPanel();
            this.panelGasScroll = new HmiRoundPanel();
            this.gasDisplay8 = new GasDisplayWidget();
            this.gasDisplay7 = new GasDisplayWidget();
            this.gasDisplay6 = new GasDisplayWidget();
            this.gasDisplay5 = new GasDisplayWidget();
            this.gasDisplay4 = new GasDisplayWidget();
            this.gasDisplay3 = new GasDisplayWidget();
            this.gasDisplay2 = new GasDisplayWidget();
            this.gasDisplay1 = new GasDisplayWidget();
            this.panelWidget = new HmiRoundPanel();
            this.meter3 = new MeterWidget();
            this.meter2 = new MeterWidget();
            this.meter1 = new MeterWidget();
            this.panelCenter.SuspendLayout();
            this.panelGas.SuspendLayout();
            this.panelGasScroll.SuspendLayout();
            this.panelWidget.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Controls.Add(this.vScrollBar1);
            this.panelCenter.Controls.Add(this.panelGas);
            this.panelCenter.Location = new System.Drawing.Point(3, 3);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Radius = 15;
            this.panelCenter.Size = new System.Drawing.Size(594, 296);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Location = new System.Drawing.Point(516, 8);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(35, 280);
            this.vScrollBar1.TabIndex = 10;
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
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
            this.panelGasScroll.Controls.Add(this.gasDisplay8);
            this.panelGasScroll.Controls.Add(this.gasDisplay7);
            this.panelGasScroll.Controls.Add(this.gasDisplay6);
            this.panelGasScroll.Controls.Add(this.gasDisplay5);
            this.panelGasScroll.Controls.Add(this.gasDisplay4);
            this.panelGasScroll.Controls.Add(this.gasDisplay3);
            this.panelGasScroll.Controls.Add(this.gasDisplay2);
            this.panelGasScroll.Controls.Add(this.gasDisplay1);
            this.panelGasScroll.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.panelGasScroll.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.panelGasScroll.Location = new System.Drawing.Point(0, 0);
            this.panelGasScroll.Name = "panelGasScroll";
            this.panelGasScroll.Radius = 15;
            this.panelGasScroll.Size = new System.Drawing.Size(540, 470);
            // 
            // gasDisplay8
            // 
            this.gasDisplay8.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay8.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay8.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay8.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay8.Location = new System.Drawing.Point(0, 399);
            this.gasDisplay8.Name = "gasDisplay8";
            this.gasDisplay8.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay8.TabIndex = 9;
            // 
            // gasDisplay7
            // 
            this.gasDisplay7.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay7.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay7.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay7.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay7.Location = new System.Drawing.Point(0, 342);
            this.gasDisplay7.Name = "gasDisplay7";
            this.gasDisplay7.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay7.TabIndex = 8;
            // 
            // gasDisplay6
            // 
            this.gasDisplay6.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay6.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay6.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay6.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay6.Location = new System.Drawing.Point(0, 285);
            this.gasDisplay6.Name = "gasDisplay6";
            this.gasDisplay6.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay6.TabIndex = 7;
            // 
            // gasDisplay5
            // 
            this.gasDisplay5.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay5.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay5.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay5.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay5.Location = new System.Drawing.Point(0, 228);
            this.gasDisplay5.Name = "gasDisplay5";
            this.gasDisplay5.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay5.TabIndex = 6;
            // 
            // gasDisplay4
            // 
            this.gasDisplay4.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gasDisplay4.BackColor = System.Drawing.Color.Transparent;
            this.gasDisplay4.ForeColor = System.Drawing.Color.Lime;
            this.gasDisplay4.GasNameColor = System.Drawing.Color.Lime;
            this.gasDisplay4.Location = new System.Drawing.Point(0, 171);
            this.gasDisplay4.Name = "gasDisplay4";
            this.gasDisplay4.Size = new System.Drawing.Size(540, 49);
            this.gasDisplay4.TabIndex = 5;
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
            // HomeScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelWidget);
            this.Name = "HomeScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCenter.ResumeLayout(false);
            this.panelGas.ResumeLayout(false);
            this.panelGasScroll.ResumeLayout(false);
            this.panelWidget.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
