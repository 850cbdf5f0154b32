using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;

using Cylavel.Common;
using Cylavel.Library;

using Cylavel.HMI.Controls.Widgets;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Pages a grid of DashWidget controls, one per dashboard tag, inside panelDash. The order
    /// comes from dashboardTagsToShow.
    /// </summary>
    public class DashboardScreen : HmiScreen
    {
        private const string DASHBOARD_CONFIG_FILE = "hmi-dashboard.xml";
        //----- private ---------------------------
        private readonly int WidgetMargin = 5;

        /// <summary>
        /// Keyed by tag name, this holds exactly the widgets added to panelDash. Every removal must
        /// also take the widget off the panel, unhook its handler and dispose it.
        /// </summary>
        private Dictionary<string, DashWidget> dashboardWidgetsDict = new Dictionary<string, DashWidget>();
        private int dashboardWidgetsPerPage;

        private int maxPages = 1;
        private int curPage = 1;

        /// <summary>
        /// These are static, so every DashboardScreen instance shares the configuration last read
        /// by OnInitialize.
        /// </summary>
        private static Dictionary<string, int> sortOrderDict;
        private static Dictionary<string, string> conditionalHideDict;
        private static List<string> dependentTags;
        private static List<string> dashboardTagsToShow;

        //----- constructors ---------------------------
        public DashboardScreen(string title)
            : base(title)
        {
            InitializeComponent();
        }

        public override void OnInitialize()
        {
            // read configuration file
            Utility.ReadScreenConfigurationFile(Path.Combine(Configuration.ConfigFolder, DASHBOARD_CONFIG_FILE),
                  ref sortOrderDict, ref conditionalHideDict, ref dependentTags);

            // if conditionalHide is not netural status quo then update dashboard so conditional hidden tags are 
            // not dashboard tags and not to be shown on the dashboard
            foreach (ITag cylavelTag in HmiScreen.Shell.Service.Tags)
            {
                // A conditional-hide expression is evaluated once, here. A tag whose expression is
                // false can no longer be put on the dashboard, and it loses its dashboard flag.
                if (conditionalHideDict.ContainsKey(cylavelTag.Name))
                {
                    bool canShow;
                    Utility.LogicalExpression logicalExp = new Utility.LogicalExpression(conditionalHideDict[cylavelTag.Name]);
                    canShow = logicalExp.Evaluate();
                    cylavelTag.CanDashboard = canShow;

                    if ((!canShow) && cylavelTag.IsDashboard)
                    {
                        cylavelTag.IsDashboard = false;
                    }
                }

            }

            applySkin();

            // set any localized texts
            HelpTitle = Localizer.GetRequiredString("DashboardHelpTitle");
            HelpText = Localizer.GetRequiredString("DashboardHelp");

            SetupScreen = "ConfigDashboardScreen";
        }

        public override void OnGotFocus()
        {
            // Widgets are created, moved and shown here, so the work must run on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // initialize local dashboard list before displaying the screen to
            // reflect latest tag dashboard changes
            initDashList();

            loadCurrentDashPage();

            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            // This stops tag-change updates for every widget while the screen is hidden.
            // loadCurrentDashPage turns them back on only for the visible page.
            enableTagEvents(false);

            base.OnLostFocus();
        }

        public override void RefreshData()
        {
            base.RefreshData();
        }

        //----- private ---------------------------
        private void applySkin()
        {
            BackColor = Shell.Skin.ScreenBackground;

            panelDash.BackColor = Shell.Skin.ScreenPanelBackground;

            ForeColor = Shell.Skin.ScreenText;

            HmiSkinner.Apply(buttonNext, SkinType.Regular);
            HmiSkinner.Apply(buttonPrev, SkinType.Regular);
            labelPage.BackColor = Shell.Skin.ScreenBackground;
            labelPage.ForeColor = Shell.Skin.ScreenText;
        }

        // remove dashboard tagsWidgets of tags that are not applicable on this instrument
        // and add dashboard tag widgets for new applicable tags.
        // Current Page switched to 1 is dashboard has changed (use case: scanner reported a new tag)
        private void initDashList()
        {
            // temporarily saving the current dashboard count before a rebuild so we can detect rebuild change.
            int origDashboardWidgetsCount = dashboardWidgetsDict.Count;
            // ReorderListAndRemoveItems fills this with sort-order entries that match no dashboard
            // tag; their widgets are removed below.
            List<string> notFoundWidgets; // a list of tags that sort sequence tags but not were not
                                          // found on the dashboard (not applicable to this instrument)
            dashboardTagsToShow =
               Utility.ReorderListAndRemoveItems(getListOfAllDashboardTags(), sortOrderDict, conditionalHideDict,
                                                 out notFoundWidgets);

            // remove Dashboard from current screen tags on this instrument
            // (remove dashboardWidgetsDict but not dashboardTagWidgets)
            var dashboardWidgetNotToShow = (from t in HmiScreen.Shell.TagsManager
                                            where t.CanDashboard && !t.IsDashboard
                                            orderby t.HmiLabel
                                            select t);
            DashWidget widgetToRemove;
            foreach (ITag cylavelTag in dashboardWidgetNotToShow)
            {
                if (dashboardWidgetsDict.ContainsKey(cylavelTag.Name))
                {
                    widgetToRemove = dashboardWidgetsDict[cylavelTag.Name];
                    // The widget leaves the panel, the dictionary and the event list before
                    // Dispose, so a disposed widget is never drawn or selected.
                    panelDash.Controls.Remove(widgetToRemove);

                    dashboardWidgetsDict.Remove(cylavelTag.Name);

                    //remove OnUserSelect event delegate
                    widgetToRemove.OnUserSelect -= new EventHandler(widget_UserSelect);

                    // destruct the widget (similar to the destructor) so timer won't be triggered
                    // during some instable changes on this instrument; also this will
                    // so garbage collect will reduce memory consumption
                    widgetToRemove.Dispose();
                }
            }

            // remove widgets not found on this intrument and based on dashboardtag sequence (sortorderdict)
            // these widgets not found are tags sequence from sequence (file) that not were found on this instrument
            foreach (string tagName in notFoundWidgets)
            {
                if (dashboardWidgetsDict.ContainsKey(tagName))
                {
                    widgetToRemove = dashboardWidgetsDict[tagName];
                    panelDash.Controls.Remove(widgetToRemove);

                    dashboardWidgetsDict.Remove(tagName);

                    //remove OnUserSelect event delegate
                    widgetToRemove.OnUserSelect -= new EventHandler(widget_UserSelect);

                    // destruct the widget (similar to the destructor) so timer won't be triggered
                    // during some instable changes on this instrument; also this will
                    // so garbage collect will reduce memory consumption
                    widgetToRemove.Dispose();
                }
            }

            // Added dashboard widgets (if not exists)
            ITag cylavelTagFound;
            DashWidget newWidget, curdisplayedWidget;
            foreach (string tagName in dashboardTagsToShow)
            {
                if (!dashboardWidgetsDict.ContainsKey(tagName))
                {
                    HmiScreen.Shell.TagsManager.TryFindByName(tagName, out cylavelTagFound);
                    if (cylavelTagFound != null)
                    {
                        newWidget = new DashWidget(this, cylavelTagFound);

                        //add OnUserSelect event delegate
                        newWidget.OnUserSelect += new EventHandler(widget_UserSelect);
                        panelDash.Controls.Add(newWidget);
                        dashboardWidgetsDict.Add(tagName, newWidget);
                    }

                }
                else
                {
                    curdisplayedWidget = dashboardWidgetsDict[tagName];
                    // Existing widgets are refreshed rather than recreated. They keep their
                    // position until arrangeDashWidgets runs.
                    curdisplayedWidget.Update();
                }
            }

            // the dashboard has changed then switch to page 1 of the dashboard (first page)
            if ((dashboardWidgetsDict.Count > 0) && (dashboardWidgetsDict.Count != origDashboardWidgetsCount))
            {
                // Only a change in widget count resets the page. Swapping one tag for another
                // keeps the count and the current page, and an empty dashboard leaves curPage
                // unchanged.
                curPage = 1;
            }

            arrangeDashWidgets();
        }

        private void arrangeDashWidgets()
        {
            if (dashboardWidgetsDict.Count == 0)
                return;

            // All widgets are assumed to share the first widget's size.
            int widgetWidth = dashboardWidgetsDict.Values.First().Width;
            int widgetHeight = dashboardWidgetsDict.Values.First().Height;

            int panelWidth = panelDash.Width;
            int panelHeight = panelDash.Height;

            // calculate number of widgets per page and total number of pages
            int panelVerticalCount = Math.Max(1, (panelHeight - 1) / (widgetHeight + WidgetMargin));
            int panelHorizontalCount = Math.Max(1, (panelWidth - 1) / (widgetWidth + WidgetMargin));
            dashboardWidgetsPerPage = panelVerticalCount * panelHorizontalCount;
            maxPages =
               (int)Math.Ceiling((double)dashboardWidgetsDict.Count / (double)(dashboardWidgetsPerPage));

            // start placing widgets on dashboard page
            Point curPosition = new Point(WidgetMargin, WidgetMargin);
            DashWidget curWidget;
            int curX, curY;
            // use dashboardTagsToShow list base sequence instead dashboardWidgetsDict no sorted values
            foreach (string tagName in dashboardTagsToShow)
            {
                curWidget = (dashboardWidgetsDict.ContainsKey(tagName)) ? dashboardWidgetsDict[tagName] : null;
                if (curWidget != null)
                {
                    curWidget.Location = curPosition;

                    curX = curPosition.X + widgetWidth + WidgetMargin;
                    if ((curX + widgetWidth) < panelWidth)
                    {
                        curPosition.X = curX;
                    }
                    else
                    {
                        curPosition.X = WidgetMargin;
                        curY = curPosition.Y + widgetHeight + WidgetMargin;
                        if ((curY + widgetHeight) < panelHeight)
                        {
                            curPosition.Y = curY;
                        }
                        else
                        {
                            // When a page's grid is full, placement restarts at the top-left, so
                            // every page reuses the same slots. Only the Show/Hide in
                            // loadCurrentDashPage separates one page from another.
                            curPosition.X = curPosition.Y = WidgetMargin;
                        }
                    }
                }
            }
        }

        private void enableTagEvents(bool enable)
        {
            foreach (DashWidget widget in dashboardWidgetsDict.Values)
            {
                widget.enableTagChangeEvent(enable);
            }
        }

        // show widgets for current selected dashboard page
        // show tags as per sort sequence
        private void loadCurrentDashPage()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(loadCurrentDashPage));
                return;
            }

            // Layout is suspended so the many Show/Hide calls cause a single layout pass.
            SuspendLayout();

            buttonNext.Enabled = (curPage < maxPages) ? true : false;
            buttonPrev.Enabled = (curPage > 1) ? true : false;
            labelPage.Text = String.Format("{0}/{1}", curPage, maxPages);

            int orderedTagIndex = 0;
            // The index counts only tags that have a widget, the same way arrangeDashWidgets
            // places them. Example: page 3 with 20 per page shows indices 40 to 59.
            int startOrderedTagIndex = (curPage - 1) * dashboardWidgetsPerPage;

            DashWidget curWidget;
            // make sure the tags sort sequence has a dashboard tag widget (tags from list sequence not tags from a dictionary
            // which is a collection not sorted by insertion order)
            foreach (string tagName in dashboardTagsToShow)
            {
                curWidget = (dashboardWidgetsDict.ContainsKey(tagName)) ? dashboardWidgetsDict[tagName] : null;
                if (curWidget != null)
                {
                    if ((orderedTagIndex < startOrderedTagIndex) ||
                        (orderedTagIndex >= (startOrderedTagIndex + dashboardWidgetsPerPage)))
                    {
                        //------------------- tag not on current page, so hide ------------
                        curWidget.enableTagChangeEvent(false);
                        curWidget.Hide();
                    }
                    else
                    {
                        //------------------- tag on current page, so show ------------
                        curWidget.enableTagChangeEvent(true);
                        curWidget.Show();
                    }

                    orderedTagIndex++;
                }
            }

            ResumeLayout();
        }

        // gets tags that can be dashboard and are dashbord tags
        private List<string> getListOfAllDashboardTags()
        {
            List<string> dList = new List<string>();

            // iterating over MODEL TAGS
            var tagQuery = from t in HmiScreen.Shell.TagsManager
                           where t.CanDashboard
                           orderby t.HmiLabel
                           select t;
            foreach (ITag cylavelTag in tagQuery)
            {
                // Only tags that are both allowed and flagged are kept. The list is ordered by
                // HmiLabel before the sort file reorders it.
                if (cylavelTag.IsDashboard)
                {
                    dList.Add(cylavelTag.Name);
                }
            }

            return dList;
        }

        //----- events ---------------------------
        private void widget_UserSelect(object sender, EventArgs e)
        {
            DashWidget widget = sender as DashWidget;
            // Only plottable tags open the real-time plot; selecting any other widget does
            // nothing.
            if ((widget != null) && widget.IsTagPlottable)
            {
                HmiScreen.Shell.ShowRealTimePlot(widget.CylavelTag);
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Keeps curPage within 1..maxPages.
            if (curPage < maxPages)
            {
                curPage++;
                loadCurrentDashPage();
            }
        }

        private void buttonPrev_Click(object sender, EventArgs e)
        {
            if (curPage > 1)
            {
                curPage--;
                loadCurrentDashPage();
            }
        }

        #region Designer Form Code
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelDash = new System.Windows.Forms.Panel();
            this.buttonPrev = new Cylavel.HMI.Controls.HmiButton();
            this.buttonNext = new Cylavel.HMI.Controls.HmiButton();
            this.labelPage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panelDash
            // 
            this.panelDash.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelDash.Location = new System.Drawing.Point(3, 3);
            this.panelDash.Name = "panelDash";
            this.panelDash.Size = new System.Drawing.Size(591, 347);
            // 
            // buttonPrev
            // 
            this.buttonPrev.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.buttonPrev.Location = new System.Drawing.Point(3, 354);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(150, 35);
            this.buttonPrev.TabIndex = 1;
            this.buttonPrev.Text = "<";
            this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.buttonNext.Location = new System.Drawing.Point(442, 354);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(150, 35);
            this.buttonNext.TabIndex = 2;
            this.buttonNext.Text = ">";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // labelPage
            // 
            this.labelPage.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.labelPage.Location = new System.Drawing.Point(220, 360);
            this.labelPage.Name = "labelPage";
            this.labelPage.Size = new System.Drawing.Size(156, 30);
            this.labelPage.Text = "1/1";
            this.labelPage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // DashboardScreen
            // 
            this.Controls.Add(this.labelPage);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonPrev);
            this.Controls.Add(this.panelDash);
            this.Name = "DashboardScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.ResumeLayout(false);
        }

        private HmiButton buttonPrev;
        private HmiButton buttonNext;
        private Panel panelDash;
        private Label labelPage;
        #endregion
    }
}
