/*
 * Shows the datasets of one datalog tag as a checkbox list, lets the user tick up to four numeric
 * ones, and passes them on to a DatalogFilter sub-screen. LoadLog must be called before
 * OpenScreen: it stores the log and rebuilds the list from the comma-separated LogTags names. The
 * Next button collects the ticked items on the UI thread, then a worker thread builds a
 * DatalogFileReader and opens the filter screen. While that runs the button is disabled, and it is
 * re-enabled through Invoke. Closing this screen also closes the filter screen, and when the
 * filter closes itself the dataset panel is brought back to the front.
 */
using System;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Cylavel.Library;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class DatalogViewer : HmiSubScreen
    {
        /// <summary>
        /// Set by updateDatasetList and read by PrepareLog on the worker thread.
        /// </summary>
        private TagDatalog log = null;
        private DatalogFilter configScreen;
        /// <summary>
        /// Number of ticked items, recounted on each tap and used to cap the selection at four.
        /// </summary>
        private int nSelected = 0;

        public DatalogViewer(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            labelSubtitle.Text = Localizer.GetRequiredString("SelectUpTo4Datasets");

            btClose.Text = Localizer.GetRequiredString("Previous");
            btnView.Text = Localizer.GetRequiredString("Next");

            // The filter screen is created once and placed over this screen at the same size.
            configScreen = new DatalogFilter(screen);
            this.Controls.Add(configScreen);
            configScreen.Location = new System.Drawing.Point(0, 0);
            configScreen.Size = this.Size;
            configScreen.OnScreenClose += new EventHandler(filterScreen_OnClose);

            applySkin();
        }

        #region HmiScreen Implementation

        public override void OpenScreen()
        {
            try
            {
                // The finally block makes base.OpenScreen run even if bringing the panel forward
                // throws.
                panelScreen.BringToFront();
            }
            finally
            {
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            try
            {
                // The filter screen is closed first, and base.CloseScreen still runs if that
                // throws.
                configScreen.CloseScreen();
            }
            finally
            {
                base.CloseScreen();
            }
        }

        #endregion

        public void LoadLog(TagDatalog log)
        {
            // log is dereferenced directly, so it must not be null.
            labelTitle.Text = log.Name;
            labelSubtitle.Text = Localizer.GetRequiredString("SelectUpTo4Datasets");
            // Next stays disabled until at least one dataset is ticked.
            btnView.Enabled = false;
            updateDatasetList(log);
            // Reset after the rebuild; every new item starts unticked, so zero matches the list.
            nSelected = 0;

        }

        //repaint Screen according to skin
        private void applySkin()
        {
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(labelTitle, SkinType.Regular);
            HmiSkinner.Apply(labelSubtitle, SkinType.Regular);
            HmiSkinner.Apply(panelContent, SkinType.Regular);
            HmiSkinner.Apply(btClose, SkinType.Regular);
            HmiSkinner.Apply(btnView, SkinType.Regular);
        }

        private void filterScreen_OnClose(object obj, EventArgs args)
        {
            panelScreen.BringToFront();
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled so a second preparation cannot be started while one is running.
                EnableDisableViewButton(false);
                List<ITag> selectedDatasets = new List<ITag>();
                // Selection is read here on the UI thread, so the worker receives a plain list and
                // does not read the list control.
                foreach (DatasetListItem item in listDatasets.Items)
                {
                    if (item.IsSelected)
                    {
                        ITag itag = item.Tag as ITag;
                        if (itag != null) selectedDatasets.Add(itag);
                    }
                }

                // The lambda captures selectedDatasets, so the reader is built and the filter
                // opened off the UI thread.
                Thread thread = new Thread(() => PrepareLog(selectedDatasets));
                thread.Start();
            }
            catch (Exception ex)
            {
                // Errors raised while collecting the selection or starting the thread are logged.
                Shell.Log.Error(string.Format("DatalogView: btnView_Click: {0}", ex.Message));
            }
        }

        private void PrepareLog(List<ITag> selectedDatasets)
        {
            // Uses the log stored by the most recent LoadLog.
            DatalogFileReader reader = new DatalogFileReader(Shell.Service, log);
            // Runs on the worker thread, so EnableDisableViewButton marshals the change through
            // Invoke. It happens after the reader is built and before the filter opens.
            EnableDisableViewButton(true);
            // The selected tags are passed as an array together with the reader built above.
            configScreen.OpenScreen(log, selectedDatasets.ToArray(), reader);
        }

        private void EnableDisableViewButton(bool enable)
        {
            // When called off the UI thread, the method re-dispatches itself synchronously on the
            // UI thread with the same argument and returns.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<bool>(EnableDisableViewButton), new object[] { enable });
                return;
            }
            else
            {
                btnView.Enabled = enable;
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.CloseScreen();
        }

        private void listDatasets_ItemClick(object sender, ItemEventArgs e)
        {
            DatasetListItem item = e.Item as DatasetListItem;
            if (item != null)
            {
                // With four ticked, taps on unticked items are ignored, but a ticked item can
                // still be unticked, which drops the count to three.
                if (nSelected >= 4 && !item.IsSelected) return;
                // Only items showing an icon can be toggled, which means TagDouble and TagInt
                // datasets.
                if (item.ShowIcon)
                {
                    item.IsSelected = !item.IsSelected ? true : false;
                    // The count is rebuilt from all items rather than adjusted by one, so it
                    // cannot drift from the ticked state.
                    nSelected = 0;
                    foreach (DatasetListItem i in listDatasets.Items)
                    {
                        if (i.IsSelected)
                        {
                            nSelected++;
                        }
                    }
                    if (nSelected == 0)
                    {
                        btnView.Enabled = false;
                        labelSubtitle.Text = Localizer.GetRequiredString("SelectUpTo4Datasets");
                    }
                    else
                    {
                        btnView.Enabled = true;
                        // With two items ticked, for example, the subtitle ends in " (2/4)".
                        labelSubtitle.Text = Localizer.GetRequiredString("SelectUpTo4Datasets") + " (" + nSelected.ToString() + "/4)";
                    }
                }
            }
        }

        private void updateDatasetList(TagDatalog log)
        {
            // Subtext fonts are 70% of the menu font size, so a size of 20 gives 14.
            float percentageDecrease = 0.7f;
            this.log = log;
            listDatasets.Items.Clear();
            ITag tag;
            // Names are split on commas without trimming, so each must match a tag name exactly;
            // "a,b" gives two lookups.
            string[] taglist = log.LogTags.Split(',');
            foreach (string tagName in taglist)
            {
                // Names that are not found are logged and skipped, so the list can hold fewer
                // items than LogTags names.
                Shell.TagsManager.TryFindByName(tagName, out tag);
                if (tag == null)
                {
                    Shell.Log.Error(string.Format("DatalogViewer:updateDatasetList: Unknown log dataset[{0}]", tagName));
                    continue;
                }

                DatasetListItem newItem = new DatasetListItem(listDatasets);
                newItem.IsSelected = false;
                newItem.CheckedIcon = Shell.GetAlphaImage("box_checked");
                newItem.UncheckedIcon = Shell.GetAlphaImage("box_unchecked");
                // Other tag types are still listed but cannot be ticked, because
                // listDatasets_ItemClick requires ShowIcon.
                newItem.ShowIcon = tag.TagType == "TagDouble" || tag.TagType == "TagInt" ? true : false;
                newItem.TextPosition = new ContentPosition(45, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);

                //labels fonts and colors
                newItem.ShowSubText = true;
                newItem.TextFont = new System.Drawing.Font(Shell.SkinV2.FontFamily, Shell.SkinV2.Menu.FontSize, Shell.SkinV2.Menu.FontStyle);
                newItem.SubTextFont = new System.Drawing.Font(Shell.SkinV2.FontFamily, Shell.SkinV2.Menu.FontSize * percentageDecrease, Shell.SkinV2.Menu.FontStyle);
                newItem.TextFontSelected = new System.Drawing.Font(Shell.SkinV2.FontFamily, Shell.SkinV2.Menu.FontSize, Shell.SkinV2.Menu.FontStyle);
                newItem.SubTextFontSelected = new System.Drawing.Font(Shell.SkinV2.FontFamily, Shell.SkinV2.Menu.FontSize * percentageDecrease, Shell.SkinV2.Menu.FontStyle);

                newItem.TextFontColor = newItem.SubTextFontColor = Shell.SkinV2.Menu.Text;
                newItem.TextFontColorSelected = newItem.SubTextFontColorSelected = Shell.SkinV2.Menu.Text;
                newItem.BackgroundColorSelected = newItem.BackgroundColor;
                newItem.Text = tag.HmiLabel;
                newItem.SubText = tag.Description;
                newItem.Tag = tag;
                listDatasets.Items.Add(newItem);

                // Index is set only after Items.Add, so the row colour is chosen here: even rows
                // get ListBackEven and odd rows ListBackOdd.
                if (newItem.Index % 2 == 0)
                { newItem.BackgroundColor = Shell.Skin.ListBackEven; }
                else
                { newItem.BackgroundColor = Shell.Skin.ListBackOdd; }
            }
            // The list is redrawn once, after all items have been added.
            listDatasets.UpdateList(false);
        }
    }
}
