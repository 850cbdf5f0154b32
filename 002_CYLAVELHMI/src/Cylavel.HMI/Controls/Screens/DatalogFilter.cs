/*
 * Lets the user pick a time window over a datalog file and plots up to four numeric tags from it.
 * The screen is opened with a tag log, the chosen tags and a file reader, and it proposes the last
 * hour of data as the window. The two bounds can be edited or widened backwards, each checked
 * against the reader's oldest and newest timestamps. Next queues a thread-pool worker that reads
 * one page of CSV rows, maps the header columns to the chosen tags and fills shared timestamp and
 * value lists under workerLock. The UI thread then builds the datasets and opens the plot screen.
 */
namespace Cylavel.HMI.Controls.Screens {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Cylavel.Common;
    using Cylavel.Library;
    using Cylavel.Tags;

    public class DatalogFilter : HmiSubScreen
    {
        /// <summary>
        /// Separator used both for the header row and for every data row of a page.
        /// </summary>
        private static char[] CSV = { ',' };
        /// <summary>
        /// Smallest gap kept between a chosen bound and the far end of the file, so a window never
        /// ends up empty at one edge.
        /// </summary>
        private static TimeSpan MinimumTimeSpan = TimeSpan.FromMinutes(1);

        private DateTime oldestDataDate;
        private DateTime newestDataDate;
        private DatalogFileReader logPages;
        /// <summary>
        /// Set on the UI thread by the close button and polled by the worker's load loops; volatile
        /// so the worker sees the change without a lock.
        /// </summary>
        private volatile bool abortLoading;
        /// <summary>
        /// Held by the worker for its whole load and by CloseScreen, so the reader and the shared
        /// lists are not cleared or disposed while rows are being parsed.
        /// </summary>
        private readonly object workerLock = new object();
        private HmiRoundPanel panelMain;
        private HmiLabel lbTitle;
        private HmiButton btPlot;
        private HmiWaitingBar waitBar;
        private HmiLabel lblEndDate;
        private HmiLabel lblStartDate;
        private HmiButton btnOneHour;
        private HmiButton btnOneWeek;
        private HmiButton btnOneDay;
        private HmiButton btnOldestTimestamp;
        private HmiButton btnNewestTimestamp;
        private HmiButton btClose;
        /// <summary>
        /// Row timestamps in load order; entry i lines up with entry i of every TagIndex.Data list,
        /// and plotDatasets reads it on the UI thread after the worker is done.
        /// </summary>
        private List<DateTime> time = new List<DateTime>();

        public DatalogFilter(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            //localized string assignment
            btnOneWeek.Text = Localizer.GetRequiredString("PlusOneWeek");
            btnOneDay.Text = Localizer.GetRequiredString("PlusOneDay");
            btnOneHour.Text = Localizer.GetRequiredString("PlusOneHour");

            lblEndDate.Text = Localizer.GetRequiredString("OldestTimestamp") + ":";
            lblStartDate.Text = Localizer.GetRequiredString("NewestTimestamp") + ":";

            btnOldestTimestamp.Text = Localizer.GetRequiredString("DateTime");
            btnNewestTimestamp.Text = Localizer.GetRequiredString("DateTime");

            btClose.Text = Localizer.GetRequiredString("Previous");
            btPlot.Text = Localizer.GetRequiredString("Next");

            waitBar.Text = Localizer.GetRequiredString("FetchingLog") + "...";

            applySkin();
        }

        public TagDatalog Log { get; private set; }
        public ITag[] SelectedDatasets { get; private set; }

        /// <summary>
        /// A non-null Log means the screen is already open, so a second call is ignored until
        /// CloseScreen resets it. The reader passed in becomes owned here and is disposed on close.
        /// </summary>
        public void OpenScreen(TagDatalog log, ITag[] selectedDatasets, DatalogFileReader logPages)
        {
            if( Log != null ) return;

            Log = log;
            this.logPages = logPages;
            OpenScreen(selectedDatasets);
        }

        /// <summary>
        /// Runs on the UI thread, re-invoking itself if needed, because it writes control
        /// properties.
        /// </summary>
        private void OpenScreen(ITag[] selectedDatasets)
        {
            if( InvokeRequired )
            {
                Invoke(new MethodInvoker<ITag[]>(OpenScreen), new object[] { selectedDatasets });
                return;
            }

            try
            {
                List<ITag> supported = new List<ITag>();
                // Only double and int tags are kept, since the loaders parse every selected column
                // with double.Parse; if none remain, validateUserSelection later refuses to plot.
                foreach( ITag tag in selectedDatasets )
                {
                    if( tag.TagType == "TagDouble" || tag.TagType == "TagInt" )
                        supported.Add(tag);
                }
                SelectedDatasets = supported.ToArray();

                newestDataDate = logPages.GetNewestTimestamp();
                // Default window is the last hour of data, clamped to the file start: newest 10:00
                // with data from 09:30 gives 09:30 to 10:00, and with data from 07:00 gives 09:00
                // to 10:00.
                oldestDataDate = newestDataDate - TimeSpan.FromHours(1);

                if( oldestDataDate < logPages.GetOldestTimestamp() )
                    oldestDataDate = logPages.GetOldestTimestamp();

                lbTitle.Text = Log.Name + " " + Localizer.GetRequiredString("DatalogFilterTitle");

                btPlot.Enabled = true;
                btnOldestTimestamp.Enabled = btnNewestTimestamp.Enabled = true;

                btnOldestTimestamp.Text = oldestDataDate.ToString();
                btnNewestTimestamp.Text = newestDataDate.ToString();

                // make sure wait-bar is hidden when screen is opened.
                waitBar.Enabled = waitBar.Visible = false;
            }
            finally
            {
                // In the finally block, so the screen is still shown if reading the timestamps
                // throws.
                base.OpenScreen();
            }
        }

        /// <summary>
        /// Blocks until any running worker releases workerLock, then drops all loaded state and
        /// disposes the reader, so OpenScreen must supply a new reader before the next use.
        /// </summary>
        public override void CloseScreen()
        {
            Monitor.Enter(workerLock);
            try
            {
                Log = null;
                SelectedDatasets = null;

                time.Clear();
                clearSelectedSets();

                if( logPages != null )
                {
                    logPages.Dispose();
                    logPages = null;
                }
            }
            finally
            {
                Monitor.Exit(workerLock);
                base.CloseScreen();
            }
        }

        /// <summary>
        /// Layout and default texts; the constructor and OpenScreen overwrite the texts, and btPlot
        /// starts disabled until OpenScreen enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new HmiRoundPanel();
            this.lbTitle = new HmiLabel();
            this.btnOldestTimestamp = new Cylavel.HMI.Controls.HmiButton();
            this.btnNewestTimestamp = new Cylavel.HMI.Controls.HmiButton();
            this.btnOneWeek = new Cylavel.HMI.Controls.HmiButton();
            this.btnOneDay = new Cylavel.HMI.Controls.HmiButton();
            this.btnOneHour = new Cylavel.HMI.Controls.HmiButton();
            this.lblEndDate = new HmiLabel();
            this.lblStartDate = new HmiLabel();
            this.btClose = new Cylavel.HMI.Controls.HmiButton();
            this.btPlot = new Cylavel.HMI.Controls.HmiButton();
            this.waitBar = new Cylavel.HMI.Controls.HmiWaitingBar();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.lbTitle);
            this.panelMain.Controls.Add(this.btnOldestTimestamp);
            this.panelMain.Controls.Add(this.btnNewestTimestamp);
            this.panelMain.Controls.Add(this.btnOneWeek);
            this.panelMain.Controls.Add(this.btnOneDay);
            this.panelMain.Controls.Add(this.btnOneHour);
            this.panelMain.Controls.Add(this.lblEndDate);
            this.panelMain.Controls.Add(this.lblStartDate);
            this.panelMain.GradientBackground.Color1 = Color.Black;
            this.panelMain.GradientBackground.Color4 = Color.Black;
            this.panelMain.Location = new System.Drawing.Point(7, 7);
            this.panelMain.Name = "panelMain";
            this.panelMain.Radius = 15;
            this.panelMain.Size = new System.Drawing.Size(582, 339);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.BackColorOpacity = ((byte)(200));
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.Location = new System.Drawing.Point(16, 8);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(553, 32);
            this.lbTitle.Text = "Log Filter Options";
            this.lbTitle.TextAlignHorizontal = StringAlignment.Center;
            this.lbTitle.TextAlignVertical = StringAlignment.Center;
            // 
            // btnOldestTimestamp
            // 
            this.btnOldestTimestamp.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOldestTimestamp.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnOldestTimestamp.DisabledColor = System.Drawing.Color.Empty;
            this.btnOldestTimestamp.Font = new System.Drawing.Font("Tahoma", 16F);
            this.btnOldestTimestamp.ForeColor = System.Drawing.Color.White;
            this.btnOldestTimestamp.Location = new System.Drawing.Point(257, 173);
            this.btnOldestTimestamp.Name = "btnOldestTimestamp";
            this.btnOldestTimestamp.Size = new System.Drawing.Size(281, 50);
            this.btnOldestTimestamp.TabIndex = 104;
            this.btnOldestTimestamp.Text = "Date / Time";
            this.btnOldestTimestamp.Click += new System.EventHandler(this.btnOldestTimestamp_Click);
            // 
            // btnNewestTimestamp
            // 
            this.btnNewestTimestamp.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnNewestTimestamp.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnNewestTimestamp.DisabledColor = System.Drawing.Color.Empty;
            this.btnNewestTimestamp.Font = new System.Drawing.Font("Tahoma", 16F);
            this.btnNewestTimestamp.ForeColor = System.Drawing.Color.White;
            this.btnNewestTimestamp.Location = new System.Drawing.Point(257, 100);
            this.btnNewestTimestamp.Name = "btnNewestTimestamp";
            this.btnNewestTimestamp.Size = new System.Drawing.Size(281, 50);
            this.btnNewestTimestamp.TabIndex = 103;
            this.btnNewestTimestamp.Text = "Date / Time";
            this.btnNewestTimestamp.Click += new System.EventHandler(this.btnNewestTimestamp_Click);
            // 
            // btnOneWeek
            // 
            this.btnOneWeek.BorderColor = Color.Yellow;
            this.btnOneWeek.BorderColorDisabled = Color.Gray;
            this.btnOneWeek.BorderColorFocused = Color.Yellow;
            this.btnOneWeek.BorderColorPressed = Color.Red;
            this.btnOneWeek.DialogResult = DialogResult.None;
            this.btnOneWeek.DisabledBackColor = Color.Empty;
            this.btnOneWeek.DisabledColor = Color.Empty;
            this.btnOneWeek.Font = new System.Drawing.Font("Tahoma", 16F, FontStyle.Bold);
            this.btnOneWeek.ForeColor = Color.White;
            this.btnOneWeek.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.btnOneWeek.GradientBackground.Color2 = Color.Gray;
            this.btnOneWeek.GradientBackground.Color3 = Color.FromArgb(64, 64, 64);
            this.btnOneWeek.GradientBackground.Color4 = Color.Black;
            this.btnOneWeek.GradientBackgroundFocused.Color1 = Color.FromArgb(224, 224, 224);
            this.btnOneWeek.GradientBackgroundFocused.Color2 = Color.Gray;
            this.btnOneWeek.GradientBackgroundFocused.Color3 = Color.FromArgb(64, 64, 64);
            this.btnOneWeek.GradientBackgroundFocused.Color4 = Color.Black;
            this.btnOneWeek.GradientBackgroundPressed.Color1 = Color.Black;
            this.btnOneWeek.GradientBackgroundPressed.Color2 = Color.FromArgb(64, 64, 64);
            this.btnOneWeek.GradientBackgroundPressed.Color3 = Color.Gray;
            this.btnOneWeek.GradientBackgroundPressed.Color4 = Color.FromArgb(224, 224, 224);
            this.btnOneWeek.Location = new System.Drawing.Point(391, 263);
            this.btnOneWeek.Name = "btnOneWeek";
            this.btnOneWeek.Size = new System.Drawing.Size(161, 40);
            this.btnOneWeek.TabIndex = 98;
            this.btnOneWeek.Text = "+ One Week";
            this.btnOneWeek.Click += new System.EventHandler(this.btnOneWeek_Click);
            // 
            // btnOneDay
            // 
            this.btnOneDay.BorderColor = Color.Yellow;
            this.btnOneDay.BorderColorDisabled = Color.Gray;
            this.btnOneDay.BorderColorFocused = Color.Yellow;
            this.btnOneDay.BorderColorPressed = Color.Red;
            this.btnOneDay.DialogResult = DialogResult.None;
            this.btnOneDay.DisabledBackColor = Color.Empty;
            this.btnOneDay.DisabledColor = Color.Empty;
            this.btnOneDay.Font = new System.Drawing.Font("Tahoma", 16F, FontStyle.Bold);
            this.btnOneDay.ForeColor = Color.White;
            this.btnOneDay.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.btnOneDay.GradientBackground.Color2 = Color.Gray;
            this.btnOneDay.GradientBackground.Color3 = Color.FromArgb(64, 64, 64);
            this.btnOneDay.GradientBackground.Color4 = Color.Black;
            this.btnOneDay.GradientBackgroundFocused.Color1 = Color.FromArgb(224, 224, 224);
            this.btnOneDay.GradientBackgroundFocused.Color2 = Color.Gray;
            this.btnOneDay.GradientBackgroundFocused.Color3 = Color.FromArgb(64, 64, 64);
            this.btnOneDay.GradientBackgroundFocused.Color4 = Color.Black;
            this.btnOneDay.GradientBackgroundPressed.Color1 = Color.Black;
            this.btnOneDay.GradientBackgroundPressed.Color2 = Color.FromArgb(64, 64, 64);
            this.btnOneDay.GradientBackgroundPressed.Color3 = Color.Gray;
            this.btnOneDay.GradientBackgroundPressed.Color4 = Color.FromArgb(224, 224, 224);
            this.btnOneDay.Location = new System.Drawing.Point(210, 263);
            this.btnOneDay.Name = "btnOneDay";
            this.btnOneDay.Size = new System.Drawing.Size(161, 40);
            this.btnOneDay.TabIndex = 97;
            this.btnOneDay.Text = "+ One Day";
            this.btnOneDay.Click += new System.EventHandler(this.btnOneDay_Click);
            // 
            // btnOneHour
            // 
            this.btnOneHour.BorderColor = Color.Yellow;
            this.btnOneHour.BorderColorDisabled = Color.Gray;
            this.btnOneHour.BorderColorFocused = Color.Yellow;
            this.btnOneHour.BorderColorPressed = Color.Red;
            this.btnOneHour.DialogResult = DialogResult.None;
            this.btnOneHour.DisabledBackColor = Color.Empty;
            this.btnOneHour.DisabledColor = Color.Empty;
            this.btnOneHour.Font = new System.Drawing.Font("Tahoma", 16F, FontStyle.Bold);
            this.btnOneHour.ForeColor = Color.White;
            this.btnOneHour.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.btnOneHour.GradientBackground.Color2 = Color.Gray;
            this.btnOneHour.GradientBackground.Color3 = Color.FromArgb(64, 64, 64);
            this.btnOneHour.GradientBackground.Color4 = Color.Black;
            this.btnOneHour.GradientBackgroundFocused.Color1 = Color.FromArgb(224, 224, 224);
            this.btnOneHour.GradientBackgroundFocused.Color2 = Color.Gray;
            this.btnOneHour.GradientBackgroundFocused.Color3 = Color.FromArgb(64, 64, 64);
            this.btnOneHour.GradientBackgroundFocused.Color4 = Color.Black;
            this.btnOneHour.GradientBackgroundPressed.Color1 = Color.Black;
            this.btnOneHour.GradientBackgroundPressed.Color2 = Color.FromArgb(64, 64, 64);
            this.btnOneHour.GradientBackgroundPressed.Color3 = Color.Gray;
            this.btnOneHour.GradientBackgroundPressed.Color4 = Color.FromArgb(224, 224, 224);
            this.btnOneHour.Location = new System.Drawing.Point(29, 263);
            this.btnOneHour.Name = "btnOneHour";
            this.btnOneHour.Size = new System.Drawing.Size(161, 40);
            this.btnOneHour.TabIndex = 96;
            this.btnOneHour.Text = "+ One Hour";
            this.btnOneHour.Click += new System.EventHandler(this.btnOneHour_Click);
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblEndDate.BackColor = System.Drawing.Color.Transparent;
            this.lblEndDate.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Bold);
            this.lblEndDate.ForeColor = Color.White;
            this.lblEndDate.Location = new System.Drawing.Point(28, 178);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(223, 40);
            this.lblEndDate.Text = "Oldest Timestamp:";
            this.lblEndDate.TextAlignHorizontal = StringAlignment.Far;
            this.lblEndDate.TextAlignVertical = StringAlignment.Center;
            // 
            // lblStartDate
            // 
            this.lblStartDate.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblStartDate.BackColor = System.Drawing.Color.Transparent;
            this.lblStartDate.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Bold);
            this.lblStartDate.ForeColor = Color.White;
            this.lblStartDate.Location = new System.Drawing.Point(28, 105);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(223, 40);
            this.lblStartDate.Text = "Newest Timestamp:";
            this.lblStartDate.TextAlignHorizontal = StringAlignment.Far;
            this.lblStartDate.TextAlignVertical = StringAlignment.Center;
            // 
            // btClose
            // 
            this.btClose.BorderColor = Color.Yellow;
            this.btClose.BorderColorDisabled = Color.Gray;
            this.btClose.BorderColorFocused = Color.Yellow;
            this.btClose.BorderColorPressed = Color.Red;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btClose.DisabledBackColor = System.Drawing.Color.Empty;
            this.btClose.DisabledColor = System.Drawing.Color.Empty;
            this.btClose.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btClose.ForeColor = Color.White;
            this.btClose.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.btClose.GradientBackground.Color2 = Color.Gray;
            this.btClose.GradientBackground.Color3 = Color.FromArgb(64, 64, 64);
            this.btClose.GradientBackground.Color4 = Color.Black;
            this.btClose.GradientBackgroundFocused.Color1 = Color.FromArgb(224, 224, 224);
            this.btClose.GradientBackgroundFocused.Color2 = Color.Gray;
            this.btClose.GradientBackgroundFocused.Color3 = Color.FromArgb(64, 64, 64);
            this.btClose.GradientBackgroundFocused.Color4 = Color.Black;
            this.btClose.GradientBackgroundPressed.Color1 = Color.Black;
            this.btClose.GradientBackgroundPressed.Color2 = Color.FromArgb(64, 64, 64);
            this.btClose.GradientBackgroundPressed.Color3 = Color.Gray;
            this.btClose.GradientBackgroundPressed.Color4 = Color.FromArgb(224, 224, 224);
            this.btClose.Location = new System.Drawing.Point(7, 350);
            this.btClose.Name = "btClose";
            this.btClose.Opacity = ((byte)(255));
            this.btClose.Size = new System.Drawing.Size(140, 40);
            this.btClose.TabIndex = 5;
            this.btClose.Text = "Previous";
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // btPlot
            // 
            this.btPlot.BorderColor = Color.Yellow;
            this.btPlot.BorderColorDisabled = Color.Gray;
            this.btPlot.BorderColorFocused = Color.Yellow;
            this.btPlot.BorderColorPressed = Color.Red;
            this.btPlot.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btPlot.DisabledBackColor = System.Drawing.Color.Empty;
            this.btPlot.DisabledColor = System.Drawing.Color.Empty;
            this.btPlot.Enabled = false;
            this.btPlot.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btPlot.ForeColor = Color.White;
            this.btPlot.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.btPlot.GradientBackground.Color2 = Color.Gray;
            this.btPlot.GradientBackground.Color3 = Color.FromArgb(64, 64, 64);
            this.btPlot.GradientBackground.Color4 = Color.Black;
            this.btPlot.GradientBackgroundFocused.Color1 = Color.FromArgb(224, 224, 224);
            this.btPlot.GradientBackgroundFocused.Color2 = Color.Gray;
            this.btPlot.GradientBackgroundFocused.Color3 = Color.FromArgb(64, 64, 64);
            this.btPlot.GradientBackgroundFocused.Color4 = Color.Black;
            this.btPlot.GradientBackgroundPressed.Color1 = Color.Black;
            this.btPlot.GradientBackgroundPressed.Color2 = Color.FromArgb(64, 64, 64);
            this.btPlot.GradientBackgroundPressed.Color3 = Color.Gray;
            this.btPlot.GradientBackgroundPressed.Color4 = Color.FromArgb(224, 224, 224);
            this.btPlot.Location = new System.Drawing.Point(449, 350);
            this.btPlot.Name = "btPlot";
            this.btPlot.Opacity = ((byte)(255));
            this.btPlot.Size = new System.Drawing.Size(140, 40);
            this.btPlot.TabIndex = 7;
            this.btPlot.Text = "Next";
            this.btPlot.Click += new System.EventHandler(this.btnPlot_Click);
            // 
            // waitBar
            // 
            this.waitBar.BackColor = Color.Transparent;
            this.waitBar.BorderColor = Color.Yellow;
            this.waitBar.Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Bold | FontStyle.Italic);
            this.waitBar.Location = new System.Drawing.Point(161, 349);
            this.waitBar.Name = "waitBar";
            this.waitBar.Size = new System.Drawing.Size(275, 40);
            this.waitBar.TabIndex = 9;
            this.waitBar.Text = "Fetching Log...";
            this.waitBar.TextAlignment = BeeMobile.WaitingBar.Alignment.Center;
            // 
            // DatalogFilter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.waitBar);
            this.Controls.Add(this.btPlot);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.panelMain);
            this.Name = "DatalogFilter";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        //the actual values are the TagDataset, the key is its index in the page-vector (and thus the csv log-file)
        private TagIndex[] SelectedSets { get; set; }

        /// <summary>
        /// Skins the screen first, then gives each control its own skin type; the timestamp buttons
        /// get the Editable look because pressing them opens an editor.
        /// </summary>
        private void applySkin()
        {
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelMain, SkinType.Light);
            HmiSkinner.Apply(lbTitle, SkinType.Light);
            HmiSkinner.Apply(btClose, SkinType.Regular);
            HmiSkinner.Apply(btPlot, SkinType.Regular);
            HmiSkinner.Apply(waitBar, SkinType.Regular);
            HmiSkinner.Apply(lblStartDate, SkinType.Light);
            HmiSkinner.Apply(lblEndDate, SkinType.Light);
            HmiSkinner.Apply(btnNewestTimestamp, SkinType.Editable);
            HmiSkinner.Apply(btnOldestTimestamp, SkinType.Editable);
            HmiSkinner.Apply(btnOneHour, SkinType.Light);
            HmiSkinner.Apply(btnOneDay, SkinType.Light);
            HmiSkinner.Apply(btnOneWeek, SkinType.Light);
        }

        #region oldest date-time control

        /// <summary>
        /// Widens the window backwards from the current oldest bound, as the day and week buttons
        /// below do; setOldestTimestamp does the range check.
        /// </summary>
        private void btnOneHour_Click(object sender, EventArgs e)
        {
            setOldestTimestamp(oldestDataDate - TimeSpan.FromHours(1));
        }

        private void btnOneDay_Click(object sender, EventArgs e)
        {
            setOldestTimestamp(oldestDataDate - TimeSpan.FromDays(1));
        }

        private void btnOneWeek_Click(object sender, EventArgs e)
        {
            setOldestTimestamp(oldestDataDate - TimeSpan.FromDays(7));
        }

        #endregion

        #region latest date-time control

        private void btnNewestTimestamp_Click(object sender, EventArgs e)
        {
            // The editor is seeded with the current bound converted to UTC; its result is compared
            // and stored without further conversion.
            DateTime selectedLatestDate = Shell.ShowEditor(newestDataDate.ToUniversalTime());

            // The newest bound must lie at least one minute after the file's first row: with data
            // from 08:00, a choice of 08:00:30 is rejected and the old value stays.
            DateTime onlyRecent = logPages.GetOldestTimestamp() + MinimumTimeSpan;
            DateTime newest = logPages.GetNewestTimestamp();

            if( selectedLatestDate < onlyRecent )
            {
                Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidOptions"), Localizer.GetRequiredString("NoDataAvailable"), MessageBoxButtons.OK, true);
                return;
            }

            newestDataDate = selectedLatestDate;
            btnNewestTimestamp.Text = newestDataDate.ToString();
        }

        #endregion

        #region earliest date-time control

        private void btnOldestTimestamp_Click(object sender, EventArgs e)
        {
            DateTime selectedEarliestDate = Shell.ShowEditor(oldestDataDate.ToUniversalTime());
            setOldestTimestamp(selectedEarliestDate);
        }

        /// <summary>
        /// Shared by the three widen buttons and the oldest-timestamp editor. The value is checked
        /// only against the file's newest row minus one minute; there is no lower clamp, so the
        /// window may reach back before the first row, which simply yields no extra rows.
        /// </summary>
        private void setOldestTimestamp(DateTime selectedEarliestDate)
        {
            DateTime oldest = logPages.GetOldestTimestamp();
            DateTime mustBeOlder = logPages.GetNewestTimestamp() - MinimumTimeSpan;

            // With data up to 10:00 the limit is 09:59, so 09:59:30 is refused and the current
            // bound stays unchanged.
            if( selectedEarliestDate > mustBeOlder )
            {
                Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidOptions"), Localizer.GetRequiredString("NoDataAvailable"), MessageBoxButtons.OK, true);
                return;
            }

            oldestDataDate = selectedEarliestDate;
            btnOldestTimestamp.Text = oldestDataDate.ToString();
        }

        #endregion

        /// <summary>
        /// Disables the inputs while a load runs; plotDatasets re-enables them when the worker
        /// finishes, and the catch block re-enables them if queuing fails.
        /// </summary>
        private void btnPlot_Click(object sender, EventArgs e)
        {
            try
            {
                btPlot.Enabled = false;
                btnOldestTimestamp.Enabled = btnNewestTimestamp.Enabled = false;

                if( validateUserSelection() )
                {
                    abortLoading = false;
                    // Log is passed as the work item state, and getLogWorker reads it from there
                    // rather than from the property.
                    if( !ThreadPool.QueueUserWorkItem(getLogWorker, Log) )
                        throw new System.Exception("FAILED to start worker to load log!");

                    waitBar.Enabled = waitBar.Visible = true;
                    waitBar.AnimationStart();
                }
                else
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidOptions"), Localizer.GetRequiredString("CheckFilterOptions"), MessageBoxButtons.OK, true);
                }
            }
            catch( Exception ex )
            {
                btPlot.Enabled = true;
                btnOldestTimestamp.Enabled = btnNewestTimestamp.Enabled = true;

                Shell.Log.Error(string.Format("DatalogView: btnPlot_Click: {0}", ex.Message));
                Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("FailedToFetchLog"), MessageBoxButtons.OK, true);
            }
        }

        /// <summary>
        /// Setting the flag first lets a running load loop stop at its next row, so CloseScreen's
        /// wait on workerLock stays short and the canceled result skips plotting.
        /// </summary>
        private void btClose_Click(object sender, EventArgs e)
        {
            abortLoading = true;
            waitBar.AnimationStop();
            waitBar.Enabled = waitBar.Visible = false;

            CloseScreen();
        }

        /// <summary>
        /// Maps header columns to tags using page[0]. Columns 0 and 1 are skipped, and column 0 is
        /// the one the loaders parse as the timestamp. A column matches a tag by Name or by
        /// HmiLabel. For header "Time,X,Temp,Flow" with tags Temp and Flow selected, the result is
        /// (2,Temp),(3,Flow) in column order. Returns null for an empty page or a header with two
        /// columns or fewer.
        /// </summary>
        private TagIndex[] getListOfCsvIndex(ITag[] selectedDatasets, string[] page)
        {
            if( page.Count() <= 0 )
                return null;

            string[] columns = page[0].Split(CSV);
            if( columns.Length <= 2 )
                return null;

            string column;
            List<TagIndex> rval = new List<TagIndex>();

            for( int i = 2; i < columns.Count(); i++ )
            {
                column = columns[i].Trim();
                foreach( ITag tag in selectedDatasets )
                {
                    if( column == tag.Name )
                        rval.Add(new TagIndex(i, tag));
                    else if( column == tag.HmiLabel )
                        rval.Add(new TagIndex(i, tag));
                }
            }

            return rval.ToArray();
        }

        /// <summary>
        /// Runs on a thread-pool thread. It clears earlier results, reads up to the configured row
        /// limit for the window, indexes the columns and fills the lists with the loader that
        /// matches the count of mapped columns. When no loader matches, or when nothing is mapped,
        /// time stays empty.
        /// </summary>
        private void getLogWorker(object obj)
        {
            Boolean canceled = false;

            Monitor.Enter(workerLock);
            try
            {
                TagDatalog log = obj as TagDatalog;
                if( log == null )
                {
                    Shell.Log.Error("DatalogViewer:getLogWorker: null tagdatalog!");
                    return;
                }

                if( logPages == null )
                    throw new ApplicationException("DatalogViewer:getLogWorker: no log-reader!");

                time.Clear();
                clearSelectedSets();

                // The same page array, header row included, is handed to both the indexer and the
                // loader.
                string[] page = logPages.GetLogByTimeRange(oldestDataDate, newestDataDate, Configuration.Instance.DatalogMaxRowsPerQuery);
                SelectedSets = getListOfCsvIndex(SelectedDatasets, page);

                if( SelectedSets.Length == 1 )
                    canceled = loadOneSet(page);
                else if( SelectedSets.Length == 2 )
                    canceled = loadTwoSets(page);
                else if( SelectedSets.Length == 3 )
                    canceled = loadThreeSets(page);
                else if( SelectedSets.Length == 4 )
                    canceled = loadFourSets(page);
            }
            catch
            {
                // Any exception, including one from a null index array, ends with an empty time
                // list, so plotDatasets reports no data instead of plotting partial rows.
                time.Clear();
            }
            finally
            {
                // The lock is released before plotDatasets, because its Invoke waits for the UI
                // thread, and that thread may itself be waiting for this lock inside CloseScreen.
                Monitor.Exit(workerLock);
                if( !canceled )
                    plotDatasets();
            }
        }

        /// <summary>
        /// Re-invokes itself on the UI thread, stops the wait bar and hands the loaded lists to the
        /// plot screen; the finally block re-enables the inputs in every outcome.
        /// </summary>
        private void plotDatasets()
        {
            if( InvokeRequired )
            {
                Invoke(new Cylavel.Common.MethodInvoker(plotDatasets));
                return;
            }

            try
            {
                //workers part must be done at this point.
                waitBar.AnimationStop();
                waitBar.Enabled = waitBar.Visible = false;

                if( time.Count() <= 0 )
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("NoDataAvailable"), Localizer.GetRequiredString("CheckFilterOptions"), MessageBoxButtons.OK, true);
                    return;
                }

                TagDataset<double> A = null, B = null, C = null, D = null;
                // A mapped tag that collected no values is passed to the plot as null rather than
                // as an empty dataset.
                if( SelectedSets.Count() >= 1 )
                    if( SelectedSets[0].Data.Count > 0 )
                        A = new TagDataset<double>(SelectedSets[0].Tag, SelectedSets[0].Data.ToArray());
                if( SelectedSets.Count() >= 2 )
                    if( SelectedSets[1].Data.Count > 0 )
                        B = new TagDataset<double>(SelectedSets[1].Tag, SelectedSets[1].Data.ToArray());
                if( SelectedSets.Count() >= 3 )
                    if( SelectedSets[2].Data.Count > 0 )
                        C = new TagDataset<double>(SelectedSets[2].Tag, SelectedSets[2].Data.ToArray());
                if( SelectedSets.Count() >= 4 )
                    if( SelectedSets[3].Data.Count > 0 )
                        D = new TagDataset<double>(SelectedSets[3].Tag, SelectedSets[3].Data.ToArray());

                // plot dataset using the plot screen.
                Shell.ShowDataPlot(
                    Log.HmiLabel, Log.Description, time.ToArray(),
                    A, B, C, D);
            }
            catch( System.Exception err )
            {
                Shell.Log.Error(string.Format("DatalogViewer:plotDatasets: {0}", err.Message));
            }
            finally
            {
                btPlot.Enabled = true;
                btnOldestTimestamp.Enabled = btnNewestTimestamp.Enabled = true;
            }
        }

        /// <summary>
        /// True only with a log set and at least one int or double tag left after OpenScreen's
        /// filter.
        /// </summary>
        private bool validateUserSelection()
        {
            if( Log == null )
                return false;

            if( SelectedDatasets.Count() <= 0 )
                return false;

            return true;
        }

        /// <summary>
        /// Returns true only when aborted, so the caller skips plotting. The header row fails
        /// DateTime.Parse and is dropped by the empty catch, as is any row with a bad or missing
        /// value. The time and value lists are appended only after every parse succeeds, so they
        /// stay the same length.
        /// </summary>
        private bool loadOneSet(string[] page)
        {
            foreach( string line in page )
            {
                if( abortLoading )
                    return true;

                try
                {
                    string[] columns = line.Split(CSV);
                    DateTime timestamp = DateTime.Parse(columns[0]);

                    // Rows newer than the window are skipped, and the first row older than it ends
                    // the scan, so rows are taken to run from newest to oldest.
                    if( timestamp < oldestDataDate )
                        break;

                    if( timestamp > newestDataDate )
                        continue;

                    double SetA = double.Parse(columns[SelectedSets[0].Index]);

                    time.Add(timestamp);
                    SelectedSets[0].Data.Add(SetA);
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Same scan as loadOneSet; a row is kept only when both columns parse, so both lists grow
        /// together with time.
        /// </summary>
        private bool loadTwoSets(string[] page)
        {
            foreach( string line in page )
            {
                if( abortLoading )
                    return true;

                try
                {
                    string[] columns = line.Split(CSV);
                    DateTime timestamp = DateTime.Parse(columns[0]);

                    if( timestamp < oldestDataDate )
                        break;

                    if( timestamp > newestDataDate )
                        continue;

                    double SetA = double.Parse(columns[SelectedSets[0].Index]);
                    double SetB = double.Parse(columns[SelectedSets[1].Index]);

                    time.Add(timestamp);
                    SelectedSets[0].Data.Add(SetA);
                    SelectedSets[1].Data.Add(SetB);
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Same scan with three columns; one unparsable value drops the whole row for all three
        /// lists.
        /// </summary>
        private bool loadThreeSets(string[] page)
        {
            foreach( string line in page )
            {
                if( abortLoading )
                    return true;

                try
                {
                    string[] columns = line.Split(CSV);
                    DateTime timestamp = DateTime.Parse(columns[0]);

                    if( timestamp < oldestDataDate )
                        break;

                    if( timestamp > newestDataDate )
                        continue;

                    double SetA = double.Parse(columns[SelectedSets[0].Index]);
                    double SetB = double.Parse(columns[SelectedSets[1].Index]);
                    double SetC = double.Parse(columns[SelectedSets[2].Index]);

                    time.Add(timestamp);
                    SelectedSets[0].Data.Add(SetA);
                    SelectedSets[1].Data.Add(SetB);
                    SelectedSets[2].Data.Add(SetC);
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Same scan with four columns, the most that getLogWorker dispatches; five or more mapped
        /// columns load nothing.
        /// </summary>
        private bool loadFourSets(string[] page)
        {
            foreach( string line in page )
            {
                if( abortLoading )
                    return true;

                try
                {
                    string[] columns = line.Split(CSV);
                    DateTime timestamp = DateTime.Parse(columns[0]);

                    if( timestamp < oldestDataDate )
                        break;

                    if( timestamp > newestDataDate )
                        continue;

                    double SetA = double.Parse(columns[SelectedSets[0].Index]);
                    double SetB = double.Parse(columns[SelectedSets[1].Index]);
                    double SetC = double.Parse(columns[SelectedSets[2].Index]);
                    double SetD = double.Parse(columns[SelectedSets[3].Index]);

                    time.Add(timestamp);
                    SelectedSets[0].Data.Add(SetA);
                    SelectedSets[1].Data.Add(SetB);
                    SelectedSets[2].Data.Add(SetC);
                    SelectedSets[3].Data.Add(SetD);
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Disposes each entry, which empties its value list, and nulls the array so a later clear
        /// is a no-op.
        /// </summary>
        private void clearSelectedSets()
        {
            if( SelectedSets == null )
                return;

            foreach( TagIndex item in SelectedSets )
                item.Dispose();

            SelectedSets = null;
        }

        /// <summary>
        /// One selected tag paired with its CSV column index and the values parsed from that
        /// column. A tag can appear twice if both its Name and HmiLabel occur as header columns.
        /// </summary>
        private class TagIndex : DisposableBase
        {
            public readonly ITag Tag;
            public readonly int Index;
            public readonly List<double> Data = new List<double>();

            public TagIndex(int i, ITag tag)
            {
                Index = i;
                Tag = tag;
            }

            /// <summary>
            /// Empties the value list before the base cleanup; the finally block makes sure the
            /// base cleanup runs even if clearing fails.
            /// </summary>
            protected override void CleanUp()
            {
                try
                {
                    Data.Clear();
                }
                finally
                {
                    base.CleanUp();
                }
            }
        }
    }
}
