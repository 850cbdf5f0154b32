/*
 * Places each display widget on a running shell over a fresh tag set and checks what its labels
 * and buttons show and what it writes back to the tags. Host starts the shell, creates the widget
 * only after that, and stops the shell even when the test fails. Add and Enum create tags that are
 * marked valid and carry values, and Draws checks the painted pixels. Edits go through
 * ShellHost.PressOnDialog, whose keys are given before the click that opens the editor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.HMI.Controls.Widgets.Controls;
using Cylavel.Tags;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The display widgets the screens share, each placed on a running shell.</summary>
    [Collection("HMI")]
    public class WidgetTests
    {
        /// <summary>Starts a shell on the tags, places the widget on it and runs the test.</summary>
        static void Host<T>(TagsManager tags, Func<T> create, Action<T> test) where T : Control
        {
            // The widget is built by create only after the shell has started, since widgets such
            // as HistPlot use HmiWidget.Shell.
            var shell = ShellHost.Start(tags);
            try
            {
                T widget = create();
                shell.Controls.Add(widget);
                // BringToFront puts the widget above the shell's other controls in drawing order.
                widget.BringToFront();
                test(widget);
            }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>
        /// Values are compared with the tag's own HmiValueStr rather than fixed strings, so the
        /// tests don't depend on its number format.
        /// </summary>
        static string Text(Control widget, string name)
        {
            return ShellHost.Find<Control>(widget, name).Text;
        }

        static T Add<T>(TagsManager tags, string name, string value, string units = "", string label = null) where T : Tag, new()
        {
            T tag = tags.CreateTag<T>(name);
            tag.ValueStr = value;
            // Each tag is marked valid, with units and an optional HMI label that the widgets'
            // labels are checked against.
            tag.IsValueValid = true;
            tag.Units = units;
            if (label != null) tag.HmiLabel = label;
            return tag;
        }

        static TagEnum Enum(TagsManager tags, string name, params string[] items)
        {
            TagEnum tag = tags.CreateTag<TagEnum>(name);
            // The first item becomes the value, for example DUAL for SV_RANGE_MODE.
            tag.Enums = items.Select(i => new EnumItem(i)).ToList();
            tag.ValueStr = items[0];
            tag.IsValueValid = true;
            return tag;
        }

        [Fact]
        public void GasDisplayWidgetShowsTheConcentrationAndRaisesTheGasSelection()
        {
            var tags = ShellHost.NewTags();
            var conc = Add<TagDouble>(tags, "NO2_CONC", "12.5", "PPB", "NO2 Conc");
            // A DUAL range mode is shown by the widget as Rng 1.
            Enum(tags, "SV_RANGE_MODE", "DUAL");
            Host(tags, () => new GasDisplayWidget(), w =>
            {
                int selected = 0;
                w.OnUserSelectedGas += delegate { selected++; };
                w.SetConc("NO2_CONC");
                Assert.Equal("NO2", Text(w, "buttonGas"));
                // Compared with the tag's EU.HmiValueStr, so the test holds whatever scaling and
                // format that applies.
                Assert.Equal(conc.EU.HmiValueStr, Text(w, "labelConcentration"));
                Assert.Equal("PPB", Text(w, "labelUnit"));
                Assert.Equal("Rng 1", Text(w, "labelRange"));
                // The new value is checked after an explicit UpdateValue call.
                conc.Value = 40;
                w.UpdateValue();
                Assert.Equal(conc.EU.HmiValueStr, Text(w, "labelConcentration"));
                ShellHost.Click(ShellHost.Find<Control>(w, "buttonGas"));
                Assert.Equal(1, selected);
            });
        }

        [Fact]
        public void MeterWidgetFollowsItsTagAndRaisesItsSelection()
        {
            var tags = ShellHost.NewTags();
            var temp = Add<TagDouble>(tags, "BOX_TEMP", "30", "C", "Box Temp");
            Host(tags, () => new MeterWidget(), w =>
            {
                int selected = 0;
                w.OnUserSelect += delegate { selected++; };
                w.Tag = temp;
                Assert.Equal("Box Temp", Text(w, "lblName"));
                Assert.Equal("C", Text(w, "lblUnits"));
                temp.Value = 31.5;
                w.UpdateValue();
                Assert.Equal(temp.HmiValueStr, Text(w, "lblValue"));
                ShellHost.Click(ShellHost.Find<Control>(w, "lblValue"));
                Assert.Equal(1, selected);
            });
        }

        [Fact]
        public void TagModifyWidgetOpensTheEditorAndWritesTheTag()
        {
            var tags = ShellHost.NewTags();
            var flow = Add<TagDouble>(tags, "OPC_FLOW", "1", "LPM");
            // RawMax is raised to 100 so the entered 42 lies within the tag's range.
            flow.RawMax = 100;
            Host(tags, () => new TagModifyWidget { tagName = "OPC_FLOW" }, w =>
            {
                w.OnInitialize();
                var button = ShellHost.Find<HmiButton>(w, "btnValue");
                Assert.True(button.Visible);
                // CLR, 4, 2 and ENTER are given before the click that opens the keypad; they clear
                // the old value 1 and enter 42.
                ShellHost.PressOnDialog("CLR", "4", "2", "ENTER");
                ShellHost.Click(button);
                Assert.Equal(42, flow.Value);
                Assert.Equal(flow.HmiValueStr, button.Text);
            });
        }

        [Fact]
        public void TagModifyWidgetShowsABoolAsACheckBoxThatWritesTheTag()
        {
            var tags = ShellHost.NewTags();
            var pump = Add<TagBool>(tags, "PUMP_ON", "True");
            Host(tags, () => new TagModifyWidget { tagName = "PUMP_ON" }, w =>
            {
                w.OnInitialize();
                var box = ShellHost.Find<HmiCheckbox>(w, "cb_select");
                Assert.True(box.Visible && box.Checked);
                // Unchecking the box writes False to the tag.
                box.Checked = false;
                Assert.False(pump.Value);
            });
        }

        [Fact]
        public void TagValueWidgetShowsTheTagAndItsNewValue()
        {
            var tags = ShellHost.NewTags();
            var o3 = Add<TagDouble>(tags, "O3_CONC", "5", "PPB", "O3");
            Host(tags, () => new TagValueWidget(), w =>
            {
                w.Tag = o3;
                Assert.Equal("PPB", Text(w, "labelUnit"));
                o3.Value = 7.25;
                w.UpdateValue();
                Assert.Equal(o3.HmiValueStr, Text(w, "labelValue"));
            });
        }

        [Fact]
        public void TagBitWidgetTogglesOneBitAndFollowsTheTag()
        {
            var tags = ShellHost.NewTags();
            // 5 is binary 101, so bit 1 is clear: the box starts unchecked and the label shows the
            // bit's weight, 2. The click sets the bit, giving 7 (binary 111) with bits 0 and 2
            // still set.
            var mask = Add<TagInt>(tags, "SEQUENCE_CCOUTPUT_VALUE", "5");
            Host(tags, () => new TagBitWidget(), w =>
            {
                w.BitTag = mask;
                w.Bit = 1;
                w.Updating = true;
                var box = ShellHost.Find<HmiCheckbox>(w, "chkBit");
                Assert.False(box.Checked);
                Assert.Equal("2", Text(w, "lbBit"));
                ShellHost.Click(box);
                Assert.Equal(7, mask.Value);
                Assert.True(box.Checked);
            });
        }

        [Fact]
        public void IpAddrDisplayWidgetEditsOneOctetAndRefusesOutOfRangeValues()
        {
            Host(ShellHost.NewTags(), () => new IpAddrDisplayWidget(), w =>
            {
                int edited = 0;
                w.Init("IP Address:");
                w.Addr = new byte[] { 192, 168, 0, 1 };
                w.OnUserEditedAddr += delegate { edited++; };
                // The last octet is edited twice. 300 does not fit a byte and is refused, leaving
                // Changed false; 254 is taken and raises OnUserEditedAddr once.
                ShellHost.PressOnDialog("CLR", "3", "0", "0", "ENTER");
                ShellHost.Click(ShellHost.Find<Control>(w, "btAddr4"));
                Assert.False(w.Changed);
                ShellHost.PressOnDialog("CLR", "2", "5", "4", "ENTER");
                ShellHost.Click(ShellHost.Find<Control>(w, "btAddr4"));
                Assert.Equal(new byte[] { 192, 168, 0, 254 }, w.Addr);
                Assert.Equal("254", Text(w, "btAddr4"));
                Assert.True(w.Changed);
                Assert.Equal(1, edited);
            });
        }

        [Fact]
        public void CalGasDisplayWidgetShowsTheCalGasActualAndTarget()
        {
            var tags = ShellHost.NewTags();
            Add<TagString>(tags, "CAL_GAS_1_NAME", "NO");
            var actual = Add<TagDouble>(tags, "CAL_GAS_1_ACTUAL", "399");
            var target = Add<TagDouble>(tags, "CAL_GAS_1_TARGET", "400");
            Add<TagString>(tags, "CAL_GAS_1_UNITS", "PPB");
            Host(tags, () => new CalGasDisplayWidget(), w =>
            {
                // The id selects the CAL_GAS_1_ tags for name, actual, target and units.
                w.SetCalGasId("1");
                Assert.Equal("NO", Text(w, "btnGas"));
                Assert.Equal(actual.EU.HmiValueStr, Text(w, "lblActual"));
                Assert.Equal(target.EU.HmiValueStr, Text(w, "lblTarget"));
                Assert.Equal("PPB", Text(w, "lblUnits"));
            });
        }

        [Fact]
        public void MfcDisplayWidgetShowsTargetAndActualFlow()
        {
            var tags = ShellHost.NewTags();
            var target = Add<TagDouble>(tags, "DIL_TARGET_FLOW", "5", "LPM");
            var actual = Add<TagDouble>(tags, "DIL_ACTUAL_FLOW", "4.9", "LPM");
            Host(tags, () => new MfcDisplayWidget(), w =>
            {
                w.SetMfc("Dil Flow", "DIL_TARGET_FLOW", "DIL_ACTUAL_FLOW");
                // The actual value changes before UpdateValue, so lblActual must show 5.01 rather
                // than the 4.9 it was created with.
                actual.Value = 5.01;
                w.UpdateValue();
                Assert.Equal(target.HmiValueStr, Text(w, "lblTarget"));
                Assert.Equal(actual.HmiValueStr, Text(w, "lblActual"));
                Assert.Equal("LPM", Text(w, "lblUnits"));
            });
        }

        [Fact]
        public void CylGasDisplayWidgetWritesTheEditedConcentration()
        {
            var tags = ShellHost.NewTags();
            Enum(tags, "CYL_GAS_1_NAME", "NO", "CO");
            var conc = Add<TagDouble>(tags, "CYL_GAS_1_CONC", "50");
            // RawMax 1000 keeps the entered 80 in range.
            conc.RawMax = 1000;
            Enum(tags, "CYL_GAS_1_UNITS", "PPM", "PPB");
            Host(tags, () => new CylGasDisplayWidget(), w =>
            {
                int edited = 0;
                w.SetCylGasId("1");
                w.Updating = true;
                w.OnUserEditedCyl += delegate { edited++; };
                Assert.Equal("NO", Text(w, "btnGas"));
                ShellHost.PressOnDialog("CLR", "8", "0", "ENTER");
                ShellHost.Click(ShellHost.Find<Control>(w, "btnConc"));
                Assert.Equal(80, conc.Value);
                Assert.Equal(1, edited);
                // There is no UpdateValue here: the button is expected to follow the tag change on
                // its own.
                conc.Value = 75;
                Assert.Equal(conc.HmiValueStr, Text(w, "btnConc"));
            });
        }

        [Fact]
        public void HistPlotDrawsTheChannelsOfItsListTag()
        {
            var tags = ShellHost.NewTags();
            var hist = tags.CreateTag<TagListInt>("OPC_DUST_HISTOGRAM");   // not read yet: no channels
            Host(tags, () => new HistPlot { Size = new Size(300, 150), BackColor = Color.Black }, w =>
            {
                // Draws looks for the colour of the skin's first chart set.
                w.CreateChart(new HistPlot.HistPlotTag(hist, 1, 4) { FixedYTicks = true }, HmiWidget.Shell);
                Assert.False(Draws(w, HmiWidget.Shell.SkinV2.Screen.Chart.Sets[0]));
                // Six channel values, three of them non-zero, give UpdateChart something to draw
                // in that colour.
                hist.ValueStr = "0,0,9,9,9,0";
                w.UpdateChart();
                Assert.True(Draws(w, HmiWidget.Shell.SkinV2.Screen.Chart.Sets[0]));
            });
        }

        [Fact]
        public void TrendControlDrawsTheValuesAdded()
        {
            Host(ShellHost.NewTags(), () => new TrendControl { Size = new Size(200, 80) }, w =>
            {
                w.EndInit();
                // Only the upper 40 of the 80 rows are searched, both before and after 30 values
                // cycling 0 to 4.
                Assert.False(Draws(w, Color.Lime, 40));
                for (int i = 0; i < 30; i++) w.AddValue(i % 5);
                Assert.True(Draws(w, Color.Lime, 40));
            });
        }

        /// <summary>Whether the control draws the colour in its upper rows.</summary>
        static bool Draws(Control c, Color color, int rows = int.MaxValue)
        {
            // The control is painted into a bitmap of its own size, then its pixels are scanned
            // row by row. Index i maps to x = i % width and y = i / width, so 40 rows of a
            // 200-wide control check 8000 pixels. ToArgb compares alpha too, and the default rows
            // covers the whole height.
            using (var bmp = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                return Enumerable.Range(0, bmp.Width * Math.Min(rows, bmp.Height)).Any(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb() == color.ToArgb());
            }
        }
    }
}
