/*
 * Drives the shell's modal editors, message box, progress window and full-screen chart viewers the
 * way a user would. A test first arms OnDialog and then calls a shell overload inside With. With
 * starts a shell and always stops it afterwards. When the modal call pumps messages, the armed
 * timer finds the open dialog. It then clicks buttons by their text through Press, or sets list
 * selections through Select. The test asserts on the value the shell returns. The order matters:
 * nothing after a blocking call runs until its dialog closes, so the dialog action must be armed
 * before the call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Editors;
using Cylavel.HMI.Controls.FullScreens;
using Cylavel.Library;
using Cylavel.Tags;
using mirabyte.Mobile.TouchControls2;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The dialogs, editors and full-screen plots that the shell opens.</summary>
    [Collection("HMI")]
    public class HmiEditorTests
    {
        /// <summary>
        /// Stopping the shell in finally means a failed assertion still closes the form, so the
        /// next test in the serialized HMI collection starts without a leftover shell.
        /// </summary>
        static void With(Action<HmiShellv2> test)
        {
            var shell = ShellHost.Start(ShellHost.NewTags());
            try { test(shell); }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>When the next dialog form opens, runs act on it.</summary>
        static void OnDialog(Action<Form> act)
        {
            // This is the Windows Forms timer, so Tick runs on the UI thread only while messages
            // are pumped, which a modal dialog's loop does.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Any visible form other than the shell's HmiForm counts as the dialog. Until one
                // appears, the tick returns and polling goes on every 100 ms.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                if (dialog == null) return;
                // The timer is disposed before act runs, so the action runs once and a later tick
                // cannot catch the same dialog or the next one.
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// Searches depth-first in child order. A visible T that passes match wins; otherwise that
        /// control's children are searched, including those of hidden controls. Returns null when
        /// nothing matches.
        /// </summary>
        static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                T found = c is T && c.Visible && match((T)c) ? (T)c : Find(c, match);
                if (found != null) return found;
            }
            return null;
        }

        static void Press(Control root, params string[] texts)
        {
            // Clicks each text in turn. Button and HmiButton are both accepted. OnClick is
            // protected, so it is invoked by reflection to raise Click as a tap does. A text with
            // no visible button leaves reflection with a null target, and the call throws.
            foreach (string text in texts)
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Find<Control>(root, c => (c is Button || c is HmiButton) && c.Text == text), new object[] { EventArgs.Empty });
        }

        static void Select(Control dialog, int index, string list = null)
        {
            // When list is null, the first visible TouchListBox found is used; otherwise the list
            // is matched by Name.
            Find<TouchListBox>(dialog, l => list == null || l.Name == list).SelectedIndex = index;
        }

        [Fact]
        public void NumberEditorReturnsTheKeyedValue()
        {
            // CLR empties the shown 1.0 first, so the keys build 42.5 from nothing.
            OnDialog(d => Press(d, "CLR", "4", "2", ".", "5", "ENTER"));
            With(shell => Assert.Equal(42.5, shell.ShowEditor(1.0)));
        }

        [Theory]
        [InlineData(new[] { "1", "4", ".", "7" }, 14.7)]
        [InlineData(new[] { "-", "3" }, -3.0)]
        [InlineData(new[] { "BACK", "7" }, 2.7)]    // a key that edits keeps the shown value
        public void NumberKeypadStartsANewEntryWithTheFirstKeyTyped(string[] keys, double value)
        {
            // Each case is traced from the shown 2.5. "1" starts a new entry, giving 14.7. "-"
            // then "3" gives -3. BACK edits "2.5" to "2.", and "7" then makes it 2.7.
            OnDialog(d => Press(d, keys.Concat(new[] { "ENTER" }).ToArray()));
            With(shell => Assert.Equal(value, shell.ShowEditor(2.5)));
        }

        [Fact]
        public void NumberEditorKeepsEnterDisabledWhileTheTextIsNoNumber()
        {
            // Records ENTER's Enabled state after each key. The text goes "", "-", "-5", and only
            // the last is a number.
            var enter = new List<bool>();
            OnDialog(d =>
            {
                foreach (string key in new[] { "CLR", "-", "5" })
                {
                    Press(d, key);
                    enter.Add(Find<Button>(d, b => b.Text == "ENTER").Enabled);
                }
                Press(d, "ENTER");
            });
            With(shell => Assert.Equal(-5, shell.ShowEditor(1440)));
            // Checked after With returns, because the list is filled inside the dialog action,
            // which has run by then.
            Assert.Equal(new[] { false, false, true }, enter);
        }

        [Fact]
        public void StringEditorReturnsTheTypedText()
        {
            // "abc" with Back becomes "ab", and X makes it "abX". This keypad's key is "Back", not
            // "BACK", and text matching is case-sensitive.
            OnDialog(d => Press(d, "Back", "X", "ENTER"));
            With(shell => Assert.Equal("abX", shell.ShowEditor("abc")));
        }

        [Fact]
        public void BoolEditorReturnsThePickedValue()
        {
            // Selecting index 1 and pressing OK turns the shown true into the false the test
            // expects.
            OnDialog(d => { Select(d, 1); Press(d, "OK"); });
            With(shell => Assert.False(shell.ShowEditor(true)));
        }

        [Fact]
        public void DateEditorReturnsThePickedTime()
        {
            // By the assertion, index 5 of listLeft and index 30 of listCenter turn 10:15 into
            // 05:30 on the same day.
            OnDialog(d => { Select(d, 5, "listLeft"); Select(d, 30, "listCenter"); Press(d, "DONE"); });
            With(shell =>
            {
                DateTime t = shell.ShowEditor(new DateTime(2026, 3, 4, 10, 15, 0, DateTimeKind.Local), true, true);
                // Rebuilding from components ignores Kind and sub-second ticks in the returned
                // value.
                Assert.Equal(new DateTime(2026, 3, 4, 5, 30, 0), new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second));
            });
        }

        [Fact]
        public void DateEditorOpensWithTheTimeItHoldsSelectedAndInView()
        {
            var shown = new List<int>();
            OnDialog(d =>
            {
                // Records each list's selected index only if it lies between the first and last
                // viewable items, else -1. So 23:40 must be both selected and scrolled into view.
                foreach (var list in new[] { "listLeft", "listCenter" }.Select(n => Find<TouchListBox>(d, l => l.Name == n)))
                    shown.Add(list.FirstViewableItemIndex <= list.SelectedIndex && list.SelectedIndex <= list.LastViewableItemIndex ? list.SelectedIndex : -1);
                Press(d, "CANCEL");
            });
            With(shell => shell.ShowEditor(new DateTime(2026, 3, 4, 23, 40, 0, DateTimeKind.Local), true, true));
            Assert.Equal(new[] { 23, 40 }, shown);
        }

        [Fact]
        public void ListEditorCancelledKeepsTheSelection()
        {
            // Each tuple uses the same string for its text and its value.
            var list = new[] { "a", "b", "c" }.Select(s => StringPicker.CreateTuple(s, s)).ToList();
            OnDialog(d => { Select(d, 0); Press(d, "CANCEL"); });
            With(shell =>
            {
                // Cancel returns the item at the index passed in, 2, not index 0 chosen in the
                // dialog, and leaves Cancel in the shell's DialogResult.
                Assert.Same(list[2], shell.ShowEditor(list, 2));
                Assert.Equal(DialogResult.Cancel, shell.DialogResult);
            });
        }

        [Fact]
        public void TagEditorTakesOnlyValuesInTheTagsRange()
        {
            var tag = new TagDouble("CAL_FLOW");
            tag.RawMin = 0;
            tag.RawMax = 10;
            // Starts as true, so the assertion also fails if the dialog action never ran.
            bool enterOutOfRange = true;
            OnDialog(d =>
            {
                // With RawMin 0 and RawMax 10, typing 12 is out of range, so ENTER is disabled.
                // BACK leaves "1", which is accepted and returned as text.
                Press(d, "CLR", "1", "2");
                enterOutOfRange = Find<Button>(d, b => b.Text == "ENTER").Enabled;
                Press(d, "BACK", "ENTER");
            });
            With(shell => Assert.Equal("1", shell.ShowEditor(tag)));
            Assert.False(enterOutOfRange);
        }

        [Fact]
        public void TagPickerReturnsThePickedTag()
        {
            var tags = new List<ITag> { new TagInt("A"), new TagInt("B") };
            OnDialog(d => { Select(d, 1); Press(d, "OK"); });
            // OK returns the very instance at index 1, not a copy.
            With(shell => Assert.Same(tags[1], shell.ShowEditor(tags, tags[0])));
        }

        [Fact]
        public void MessageBoxReturnsTheButtonPressed()
        {
            OnDialog(d => Press(d, "NO"));
            With(shell => Assert.Equal(DialogResult.No, shell.ShowMessageBox("Purge", "Start the purge?", MessageBoxButtons.YesNo)));
        }

        [Fact]
        public void SuccessiveDialogsOpenWhereTheShellPlacesThem()
        {
            var places = new List<Point>();
            With(shell =>
            {
                for (int i = 0; i < 3; i++)
                {
                    // A new OnDialog is armed on each pass, because the previous timer disposed
                    // itself after its dialog.
                    OnDialog(d => { places.Add(d.Location); Press(d, "OK"); });
                    shell.ShowMessageBox("Purge", "Purge done", MessageBoxButtons.OK);
                }
                // Each of the three boxes is expected at the shell form's location.
                Assert.Equal(Enumerable.Repeat(shell.FindForm().Location, 3), places);
            });
        }

        [Fact]
        public void ProgressWindowOpensAtZeroAndClosesAtTheEnd()
        {
            With(shell =>
            {
                // This call returns without blocking, so the window is found directly rather than
                // through OnDialog.
                shell.ShowProgressWindow("Zeroing");
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                Assert.NotNull(Find<Label>(open, l => l.Text == "Zeroing"));
                shell.UpdateProgressPercent(100);
                // Reaching 100 percent disposes the window.
                Assert.True(open.IsDisposed);
            });
        }

        [Fact]
        public void RealTimePlotOpensAndCloses()
        {
            With(shell =>
            {
                shell.ShowRealTimePlot(new TagDouble("CONC"));
                // The viewer is a child control of the shell, not a form. Single requires exactly
                // one visible RTChartViewer.
                Control viewer = shell.Controls.Cast<Control>().Single(c => c is RTChartViewer && c.Visible);
                Press(viewer, "Close");
                Assert.False(viewer.Visible);
            });
        }

        [Fact]
        public void DataPlotDrawsTheDatasetsAndCloses()
        {
            var t0 = new DateTime(2026, 1, 1);
            // Sixty timestamps one minute apart carry the values 0 to 59, a steadily rising
            // series.
            var times = Enumerable.Range(0, 60).Select(i => t0.AddMinutes(i)).ToArray();
            var ds = new TagDataset<double>(new TagDouble("NO2"), times.Select((t, i) => (double)i).ToArray());
            With(shell =>
            {
                shell.ShowDataPlot("Datalog", "NO2 over an hour", times, ds, null, null, null);
                Control viewer = shell.Controls.Cast<Control>().Single(c => c is DataChartViewer && c.Visible);
                // The first dataset's line colour comes from the shell's skin.
                int line = shell.SkinV2.Screen.Chart.Sets[0].ToArgb();
                using (var bmp = new Bitmap(viewer.Width, viewer.Height))
                {
                    viewer.DrawToBitmap(bmp, new Rectangle(Point.Empty, viewer.Size));
                    // Scans the middle pixel row for that colour. The test expects the drawn line
                    // to cross it.
                    Assert.Contains(Enumerable.Range(0, bmp.Width), x => bmp.GetPixel(x, bmp.Height / 2).ToArgb() == line);
                }
                Press(viewer, "Close");
                Assert.False(viewer.Visible);
            });
        }
    }
}
