/*
 * Lists every tag whose TagType is "TagDatalog" from the shell's tag manager and opens a
 * DatalogViewer sub-screen over that list when one is tapped. The list is rebuilt each time the
 * screen gains focus and emptied when it loses focus, which also closes the viewer. The viewer is
 * created once in the constructor and covers the same area, so the list is shown again by bringing
 * panelContent to the front: on either focus change and when the viewer raises OnScreenClose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class DatalogScreen : HmiScreen
    {

        public DatalogScreen(String title)
            : base(title)
        {
            InitializeComponent();

            // The viewer is added after InitializeComponent so it sits over the designed controls,
            // sized to the screen's size at this point.
            viewer = new DatalogViewer(this);
            this.Controls.Add(viewer);
            viewer.Location = new Point(0, 0);
            viewer.Size = this.Size;

            applySkin();

            this.SetupScreen = "ConfigDatalogScreen";
            this.HelpTitle = Localizer.GetRequiredString("DatalogHelpTitle");
            this.HelpText = Localizer.GetRequiredString("DatalogHelp");
            // The title starts with the no-logs text; OnGotFocus replaces it with a count once the
            // list has been loaded.
            labelTitle.Text = Localizer.GetRequiredString("NoLogsAvailable");
            viewer.OnScreenClose += new EventHandler(onViewer_closed);
        }

        public override void OnGotFocus()
        {
            loadTagList();
            // With three datalog tags, for example, the LogCount format string receives "3".
            if (listBoxDatalogs.Items.Count > 0) labelTitle.Text = string.Format(Localizer.GetRequiredString("LogCount"), listBoxDatalogs.Items.Count.ToString());
            else labelTitle.Text = Localizer.GetRequiredString("NoLogsAvailable");
            // Raises the list panel above the viewer, so gaining focus always shows the list
            // rather than an open log.
            panelContent.BringToFront();
            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            unloadTagList();
            viewer.CloseScreen();
            panelContent.BringToFront();
            base.OnLostFocus();
        }

        private void applySkin()
        {
            // Without a Shell nothing is skinned here; loadTagList and applySkinToListItem read
            // Shell without this check.
            if (Shell == null) return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelContent, SkinType.Regular);
            HmiSkinner.Apply(labelTitle, SkinType.Regular);
            HmiSkinner.Apply(panelLog, SkinType.Dark);
            listBoxDatalogs.BackColor = Shell.Skin.ListBackground;
        }
        private void applySkinToListItem(TouchListSimpleItem item)
        {
            item.TextFont = new System.Drawing.Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new System.Drawing.Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            // Rows alternate by index: 0, 2, 4 get ListBackEven and 1, 3 get ListBackOdd. Index is
            // read after the item joins the list, which is why loadTagList calls this after
            // Items.Add.
            if (item.Index % 2 == 0)
            { item.BackgroundColor = Shell.Skin.ListBackEven; }
            else
            { item.BackgroundColor = Shell.Skin.ListBackOdd; }
        }

        private void loadTagList()
        {
            // Clearing first keeps repeated focus gains from adding duplicate items and duplicate
            // click handlers.
            unloadTagList();
            foreach (ITag tag in Shell.TagsManager)
            {
                if (tag.TagType != "TagDatalog") continue;
                TouchListSimpleItem newItem = new TouchListSimpleItem(listBoxDatalogs);
                // The tag object is stored on the item so item_OnItemClick can recover it.
                newItem.Tag = tag;
                newItem.Text = tag.HmiLabel;
                newItem.OnItemClick += new TouchListItem.ItemClick(item_OnItemClick);
                listBoxDatalogs.Items.Add(newItem);
                applySkinToListItem(newItem);
            }
            // The list is redrawn once, after all items are added.
            listBoxDatalogs.UpdateList();
        }

        private void unloadTagList()
        {
            foreach (TouchListItem item in listBoxDatalogs.Items)
            {
                // Removing with a new delegate instance works because delegates compare equal when
                // their target and method match.
                item.OnItemClick -= new TouchListItem.ItemClick(item_OnItemClick);
            }
            listBoxDatalogs.Items.Clear();
        }

        private void onViewer_closed(object obj, EventArgs args)
        {
            panelContent.BringToFront();
        }

        private void item_OnItemClick(object sender, ItemEventArgs e)
        {
            if (e.Item != null)
            {
                // Items whose Tag is not a TagDatalog are ignored.
                TagDatalog datalog = e.Item.Tag as TagDatalog;
                if (datalog != null)
                {
                    // LoadLog must come before OpenScreen so the viewer shows this log's datasets.
                    viewer.LoadLog(datalog);
                    viewer.OpenScreen();
                }
            }
        }
    }
}
