/*
 * Hosts a touch HMI laid out as a top bar, a left menu list, a central screen panel and a bottom
 * status bar, and switches screens through a ScreenNavigation built from a menu XML file. The
 * constructor loads the skin, builds the controls and graph viewers and wires the timers. OnLoad
 * must run before OnStart, because OnStart's GoHome and the menu handlers use the navigation that
 * OnLoad creates, and OnClose disposes it. Navigation events choose the active HmiScreen and
 * rebuild the menu list, and taps in the list feed back into navigation. Tag events for instrument
 * mode, clock, active sequence and action progress drive the status label, the clock and a
 * progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls.Editors;
using Cylavel.HMI.Controls.FullScreens;
using Cylavel.HMI.Controls.TouchMenu;
using Cylavel.HMI.Menu;
using Cylavel.HMI.Skin;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.Tags.Historical;
using mirabyte.Mobile.TouchControls2;
using MethodInvoker = Cylavel.Common.MethodInvoker;
using Tuple = Cylavel.HMI.Controls.Editors.StringPicker.Tuple;

namespace Cylavel.HMI.Controls
{
    public class HmiShellv2 : UserControl, IHmiControl, IHmiShellEngine, IHmiShell
    {
        /// <summary>
        /// Menu file name, joined in OnLoad() to a folder that depends on platform and application
        /// type; OnLoad(string) writes a template menu there when the file is missing.
        /// </summary>
        private static string XmlMenuFile = "hmi-menu.xml";
        /// <summary>
        /// Skin file read once by the constructor; if reading it throws for any reason, a default
        /// HmiSkin is used instead.
        /// </summary>
        private static string XmlSkinFile = "hmi-skin.xml";
        /// <summary>
        /// Colour passed to the dialog only when ShowMessageBox is called with showAlert true.
        /// </summary>
        private static Color MessageAlertColor = Color.White;
        /// <summary>
        /// Tag group and maximum size handed to the TagHistoryManager created at the end of
        /// OnStart.
        /// </summary>
        private static string HistoricalTagGroup = "HIST";
        private static int HistoricalMaxSize = 100;
        /// <summary>
        /// Marker looked for in the INST_MODE value's Param; when it is present, UpdateStatusMode
        /// makes the status text blink.
        /// </summary>
        private static string BlinkParam = "BLINK";
        /// <summary>
        /// Half of a blink cycle: each tick flips the label between full text and bare prefix, so
        /// one on/off cycle takes 1200 ms.
        /// </summary>
        private static TimeSpan normBlinkTime = TimeSpan.FromMilliseconds(600);
        /// <summary>
        /// Sequence names longer than this are cut in UpdateSequenceInfo, e.g. an 11-character name
        /// keeps only its first 9 characters.
        /// </summary>
        private static int MaxSequenceNameLength = 9;

        public enum StatusMode
        {
            Sampling,
            Calibration,
            Alert,
            Idle,
        }

        /// <summary>
        /// Screen currently shown, or null before the first screen selection; the clock handler,
        /// the info/setup buttons and the graph close handlers all read it.
        /// </summary>
        private HmiScreen _activeScreen = null;
        /// <summary>
        /// Created in OnLoad and disposed and nulled in OnClose; the handlers that use it do not
        /// check for null, so they rely on OnLoad having run.
        /// </summary>
        private ScreenNavigation _navigation = null;
        /// <summary>
        /// Set only while ShowMessageBox is blocking, so that CloseMessageBox can dismiss that
        /// dialog from another handler.
        /// </summary>
        private HmiDialogForm _messageBox = null;
        private DataChartViewer _dataGraph = null;
        private RTChartViewer _realTimeGraph = null;
        /// <summary>
        /// Ticks every 5 s once OnStart enables it, asking Access to revalidate the active level.
        /// </summary>
        private System.Windows.Forms.Timer _securityTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Text shown after the localized "Mode" prefix; _statusPhase picks whether it is visible
        /// in the current blink half.
        /// </summary>
        private string _statusMessage = "SAMPLE";
        private System.Windows.Forms.Timer _statusTimer = new System.Windows.Forms.Timer();
        private bool _statusPhase = true;
        /// <summary>
        /// Debounce timer for menu rebuilds; UpdateCylavelMenu restarts it, so a burst of requests
        /// within one second causes a single rebuild.
        /// </summary>
        private System.Windows.Forms.Timer _menuRefreshDelayTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Found by name in OnStart; while null, menu mode filtering is skipped and
        /// UpdateStatusMode does nothing.
        /// </summary>
        private TagEnum instMode = null;
        private TagString instrumentTime = null;

        /// <summary>
        /// When both sequence tags exist and the name is not empty, the status label shows
        /// "name-step" instead of the instrument mode.
        /// </summary>
        private TagString activeSequenceName = null;
        private TagInt activeSequenceStep = null;

        /// <summary>
        /// Progress tags looked up in OnStart; any of them may stay null if the lookup fails, and
        /// the progress dialog is built from all four.
        /// </summary>
        private TagInt progressPercent = null;
        private TagBool progressCancel = null;
        private TagBool progressCancelEnable = null;
        private TagString progressTitle = null;

        /// <summary>
        /// Screens registered through AddScreen, kept in insertion order without duplicates.
        /// </summary>
        private List<HmiScreen> _screens = new List<HmiScreen>();
        /// <summary>
        /// Chains with no service and no tag manager, leaving Service, Log and TagsManager null;
        /// OnLoad() reads Service.Platform and OnStart calls TagsManager, so those calls need the
        /// two-argument constructor.
        /// </summary>
        public HmiShellv2()
            : this(null, null)
        {
        }


        /// <summary>
        /// Steps run in order: Log is set before loadSkin so a skin failure can be logged, SkinV3
        /// is loaded before the controls exist, and each later stage wraps any exception in an
        /// ApplicationException naming that stage and carrying only the inner message.
        /// </summary>
        public HmiShellv2(ICylavelService service, ITagsManager tags)
        {
            Service = service;
            Log = service != null ? service.Logger : null;
            TagsManager = tags;
            //initialize skin
            Skin = new DefaultHmiSkin();
            SkinV2 = new DefaultHmiSkinV2();
            Skinner = new Cylavel.HMI.Skin.HmiSkinner(this);
            Access = new HmiSecurityAccess();
            // An access change rebuilds the menu from _navigation.SelectedMenu, so it needs the
            // navigation that OnLoad creates.
            Access.OnAccessLevelChanged += access_OnAccessLevelChanged;

            //load skin from config file
            loadSkin(XmlSkinFile);

            //register shell as a service
            OpenNETCF.IoC.RootWorkItem.Services.Add<IHmiShell>(this);

            //process events to make sure everything is initialized
            Application.DoEvents();

            //load controls
            try
            {
                // The designer layout must exist before applySkin, which styles those controls.
                InitializeComponent();
                applySkin();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("HmiShellV2 -> Initialize Components / skin: {0}", ex.Message));
            }

            //initialize real-time graphing engine
            try
            {
                // Both graph viewers are children of the shell itself, sized to the whole shell
                // (800x480 after InitializeComponent) and hidden until a plot is requested; their
                // close events hide them again.
                _realTimeGraph = new RTChartViewer(this);
                this.Controls.Add(_realTimeGraph);
                _realTimeGraph.Size = Size;
                _realTimeGraph.OnClose += tagGraph_CloseButtonClick;
                _realTimeGraph.Hide();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("HmiShellV2 -> Initialize real-time screen: {0}", ex.Message));
            }

            //initialize static-plot graphing engine
            try
            {
                _dataGraph = new DataChartViewer(this);
                this.Controls.Add(_dataGraph);
                _dataGraph.Size = Size;
                _dataGraph.OnClose += _dataGraph_OnClose;
                _dataGraph.Hide();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("HmiShellV2 -> Initialize static-plot screen: {0}", ex.Message));
            }

            try
            {
                _securityTimer.Interval = 5000;
                _securityTimer.Enabled = false;
                _securityTimer.Tick += new EventHandler(_securityTimer_Tick);

                // The status timer gets its interval only in UpdateStatusMessage, when a non-zero
                // blink time is given.
                _statusTimer.Enabled = false;
                _statusTimer.Tick += _statusTimer_Tick;


                _menuRefreshDelayTimer.Interval = 1000;
                _menuRefreshDelayTimer.Enabled = false;
                _menuRefreshDelayTimer.Tick += _menuRefreshDelayTimer_Tick;



                // Turns taps in the menu list into navigation selections; navigation then raises
                // the events that change screen or menu.
                MenuListBox.OnSelectedIndexChanged += MenuListBox_OnSelectedIndexChanged;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("HmiShellV2 -> Initialize status field/timer: {0}", ex.Message));
            }
        }

        public HmiSecurityAccess Access { get; private set; }

        public ICylavelService Service { get; private set; }

        public ILogger Log { get; private set; }

        public IHmiSkin Skin { get; private set; }

        public IHmiSkinV2 SkinV2 { get; private set; }

        public HmiSkin SkinV3 { get; private set; }

        public Cylavel.HMI.Skin.HmiSkinner Skinner { get; private set; }

        public ITagsManager TagsManager { get; private set; }

        public TagHistoryManager TagHistoryManager { get; private set; }

        public IList<ITag> SelectedTags { get; private set; }

        public DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Makes the given skin current as SkinV3, restyles the fixed shell controls and the menu
        /// list, then lets each registered screen reskin itself; a screen that throws is logged and
        /// the others still run.
        /// </summary>
        public void ApplySkin(HmiSkin skin)
        {
            if (skin == null || skin != SkinV3)
            {
                SkinV3 = skin;
            }

            Skinner.Apply(topBarPanel, HmiComponentType.Shell);
            Skinner.Apply(labelClock, HmiComponentType.Shell);
            Skinner.Apply(labelScreen, HmiComponentType.Shell);
            Skinner.Apply(btnInfo, HmiComponentType.Shell);
            Skinner.Apply(btnInfoDis, HmiComponentType.Shell);
            Skinner.Apply(btnSetup, HmiComponentType.Shell);
            Skinner.Apply(btnSetupDis, HmiComponentType.Shell);
            Skinner.Apply(btnLevel0, HmiComponentType.Shell);
            Skinner.Apply(btnLevel1, HmiComponentType.Shell);
            Skinner.Apply(btnLevel2, HmiComponentType.Shell);
            Skinner.Apply(btnLevelSpecial, HmiComponentType.Shell);

            Skinner.Apply(bottomBarPanel, HmiComponentType.Shell);
            Skinner.Apply(panelNav, HmiComponentType.Shell);
            Skinner.Apply(panelPath, HmiComponentType.Shell);
            Skinner.Apply(labelNav, HmiComponentType.Shell);
            Skinner.Apply(panelStatus, HmiComponentType.Shell);
            Skinner.Apply(labelStatus, HmiComponentType.Shell);

            Skinner.Apply(MenuListBox, HmiComponentType.Menu);
            foreach (var screen in _screens)
            {
                try
                {
                    screen.ApplySkin();
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Failed to apply skin to screen[{0}]: {1}", screen.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// Only tags whose exact runtime type is TagInt or TagDouble qualify, since GetType is
        /// compared and subclasses fail, and the tag must also be in the REALTIME group.
        /// </summary>
        public bool IsTagPlottable(ITag tag)
        {
            if (tag.GetType() == typeof(TagInt) || tag.GetType() == typeof(TagDouble))
            {
                if (tag.Groups.Contains("REALTIME"))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Hands up to four datasets over a shared time axis to the static plot viewer, then shows
        /// it above the active screen.
        /// </summary>
        public void ShowDataPlot(string title, string details, DateTime[] time, TagDataset<double> ds1, TagDataset<double> ds2, TagDataset<double> ds3, TagDataset<double> ds4)
        {
            _dataGraph.PlotDatasets(title, details, time, ds1, ds2, ds3, ds4);
            _dataGraph.Show();
            _dataGraph.BringToFront();
        }

        /// <summary>
        /// Only a TagDouble is plotted; any other tag, including a TagInt that IsTagPlottable
        /// accepts, leaves the viewer hidden.
        /// </summary>
        public void ShowRealTimePlot(ITag tag)
        {
            if (tag is TagDouble)
            {
                _realTimeGraph.PlotTag(tag);
                _realTimeGraph.Show();
                _realTimeGraph.BringToFront();
            }
        }

        /// <summary>
        /// A null stability tag gives an empty stability label and is still passed on as null; the
        /// concentration tag's own HMI label is used for its name.
        /// </summary>
        public void ShowRealTimeConcentration(TagDouble concentration, double range, TagDouble stability)
        {
            string stabilityLabel = string.Empty;
            if (stability != null) stabilityLabel = stability.HmiLabel;
            ShowRealTimeConcentration(concentration, concentration.HmiLabel, range, stability, stabilityLabel);
        }

        public void ShowRealTimeConcentration(TagDouble concentration, string concName, double range, TagDouble stability, string stabName)
        {
            _realTimeGraph.PlotTag(concentration, concName, range, stability, stabName);
            _realTimeGraph.Show();
            _realTimeGraph.BringToFront();
        }

        /// <summary>
        /// Writes the title, clears the cancel flag and sets percent to 0; the update handler on
        /// the percent tag opens the dialog when it sees 0. Before OnStart the tags are null, so
        /// the exception is logged.
        /// </summary>
        public void ShowProgressWindow(string title)
        {
            try
            {
                progressTitle.Value = title;
                progressCancel.Value = false;
                progressPercent.Value = 0;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("ShowProgressWindow Exception: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Setting 0 here also opens a progress dialog, since the update handler opens one whenever
        /// the percent is 0.
        /// </summary>
        public void UpdateProgressPercent(int percent)
        {
            if(progressPercent != null)
            {
                progressPercent.Value = percent;
            }
        }

        /// <summary>
        /// Unlike the four-argument overload, this one also stores the outcome in the DialogResult
        /// property.
        /// </summary>
        public DialogResult ShowMessageBox(string title, string message, MessageBoxButtons buttons)
        {
            return DialogResult = ShowMessageBox(title, message, buttons, false);
        }

        /// <summary>
        /// The dialog sits at the parent's location, or at the origin when Parent is null or
        /// reading it throws; the call blocks until the dialog returns, and _messageBox is cleared
        /// after that.
        /// </summary>
        public DialogResult ShowMessageBox(string title, string message, MessageBoxButtons buttons, bool showAlert)
        {
            _messageBox = new HmiDialogForm(this);
            try
            {
                _messageBox.Location = Parent.Location;
            }
            catch
            {
                _messageBox.Location = new Point(0, 0);
            }
            DialogResult result;
            if (showAlert)
            {
                result = _messageBox.ShowMessageBox(title, message, buttons, MessageAlertColor);
            }
            else
            {
                result = _messageBox.ShowMessageBox(title, message, buttons);
            }
            _messageBox = null;
            return result;
        }

        /// <summary>
        /// Returns true when a box was open; errors from closing or disposing are swallowed, and
        /// the field is cleared either way.
        /// </summary>
        public bool CloseMessageBox()
        {
            if (_messageBox != null)
            {
                try
                {
                    _messageBox.Close();
                    _messageBox.Dispose();
                }
                catch { }
                _messageBox = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each editor overload opens a new dialog at Parent.Location, which is read without a
        /// fallback, and copies the dialog's DialogResult onto the shell; callers check that
        /// property, because a value is returned even when the dialog was not confirmed.
        /// </summary>
        public string ShowEditor(ITag tag)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            var value = editor.ShowEditDialog(tag);
            DialogResult = editor.DialogResult;

            return value;
        }

        public ITag ShowEditor(IList<ITag> tags, ITag selectedTag)
        {
            var picker = new HmiDialogForm(this);
            picker.Location = Parent.Location;

            var value = picker.ShowTagPicker(tags, selectedTag);
            DialogResult = picker.DialogResult;

            return value;
        }

        /// <summary>
        /// Nothing is returned; only DialogResult is updated here.
        /// </summary>
        public void ShowEditor(IList<ITag> tags, List<ITag> selected)
        {
            var picker = new HmiDialogForm(this);
            picker.Location = Parent.Location;

            picker.ShowMultiTagsPicker(tags, selected);
            DialogResult = picker.DialogResult;
        }

        public string ShowEditor(string str)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            var value = editor.ShowEditDialog(str);
            DialogResult = editor.DialogResult;

            return value;
        }

        public double ShowEditor(double d)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            d = editor.ShowEditDialog(d);
            DialogResult = editor.DialogResult;

            return d;
        }

        public int ShowEditor(int i)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            i = editor.ShowEditDialog(i);
            DialogResult = editor.DialogResult;

            return i;
        }

        public bool ShowEditor(bool b)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            b = editor.ShowEditDialog(b);
            DialogResult = editor.DialogResult;

            return b;
        }

        public Tuple ShowEditor(IList<Tuple> list, int selection)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            var t = editor.ShowEditDialog(list, selection);
            DialogResult = editor.DialogResult;

            return t;
        }

        /// <summary>
        /// Defaults to showing the date with a 12-hour clock.
        /// </summary>
        public DateTime ShowEditor(DateTime time)
        {
            return ShowEditor(time, true, false);
        }

        public DateTime ShowEditor(DateTime time, bool showDate, bool use24Hr)
        {
            var editor = new HmiDialogForm(this);
            editor.Location = Parent.Location;

            time = editor.ShowEditDialog(time, showDate, use24Hr);
            DialogResult = editor.DialogResult;

            return time;
        }

        public AlphaImage GetAlphaImage(string name)
        {
            return HmiIcon.Registry.GetAlphaImage(name);
        }

        public AlphaImage GetAlphaIcon(HmiIcon.Type icon)
        {
            return HmiIcon.Registry.GetAlphaIcon(icon);
        }

        /// <summary>
        /// Picks the menu folder: on WinCE the platform path with an empty subfolder, on desktop
        /// instruments the configuration folder, and otherwise the platform path with a fixed
        /// subfolder.
        /// </summary>
        public void OnLoad()
        {
            string xmlMenuPath;
            if(Service.Platform.IsWinCE)
            {
                xmlMenuPath = Path.Combine(Service.Platform.GetPathToHMIMenuXML(""), XmlMenuFile);
            }
            else
            {
                if(Configuration.applicationType == Configuration.ApplicationType.INSTRUMENT)
                {
                    xmlMenuPath = Path.Combine(Configuration.ConfigFolder, XmlMenuFile);
                }
                else
                {
                    xmlMenuPath = Path.Combine(Service.Platform.GetPathToHMIMenuXML("Zenritro\\NumaViewRemote"), XmlMenuFile);
                }                
            }
            OnLoad(xmlMenuPath);
        }

        /// <summary>
        /// Runs on the UI thread, builds the navigation from the menu file, subscribes to its three
        /// events and applies SkinV3. Any failure is rethrown with the original as inner exception,
        /// and layout is always resumed.
        /// </summary>
        public void OnLoad(string xmlMenu)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<string>(OnLoad), xmlMenu);
                return;
            }

            //open HMI menu XML file
            try
            {
                SuspendLayout();
                if (!File.Exists(xmlMenu))
                {
                    MenuLoader.WriteTemplateMenuToXml(xmlMenu);
                }

                var root = MenuLoader.ReadMenuFromXml(xmlMenu);

                _navigation = new ScreenNavigation(this, root);
                _navigation.OnNavigationPathChanged += Navigation_OnNewNagivationPath;
                _navigation.OnNewMenuSelection += Navigation_OnNewMenuSelection;
                _navigation.OnNewScreenSelection += Navigation_OnNewScreenSelection;

                //apply the loaded skin to the shell and its screens
                ApplySkin(SkinV3);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to initialize HMI navigation", ex);
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Runs on the UI thread and needs OnLoad first: it starts the security timer, calls
        /// OnInitialize on each registered screen, shows the shell, goes home, then looks up the
        /// tags; screens added later never get OnInitialize.
        /// </summary>
        public void OnStart()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnStart));
                return;
            }

            //enable security timer
            if (_securityTimer != null)
            {
                _securityTimer.Enabled = true;
            }

            ///loop through screens and call on-start event            
            foreach (var screen in _screens)
            {
                try
                {
                    screen.OnInitialize();
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Failed to start application screen: {0}", ex.Message));
                }
            }

            BringToFront();
            Show();

            // Resets navigation and selects the first menu entry, which fails if OnLoad has not
            // created the navigation.
            GoHome();

            //update access level button
            updateAccessButton();

            // Subscribes first and then refreshes at once, so the current mode shows without
            // waiting for a change.
            if (TagsManager.TryFindByName<TagEnum>("INST_MODE", out instMode))
            {
                instMode.OnTagValueChange += instrumentMode_OnTagValueChange;
                UpdateStatusMode();
            }
            else
            {
                Log.Error("Failed to find the INST_MODE tag!");
            }


            if(!TagsManager.TryFindByName<TagString>("INSTRUMENT_TIME", out instrumentTime))
            {
                Log.Error("Failed to find the INSTRUMENT_TIME tag!");
            }
            else
            {
                instrumentTime.OnTagValueChange += instrumentTime_OnTagValueChange;
            }
                 
            // The sequence tags are optional: if one is missing, nothing is logged and the status
            // always shows the mode.
            if(TagsManager.TryFindByName<TagString>("ACTIVE_SEQUENCE_NAME", out activeSequenceName))
            {
                activeSequenceName.OnTagValueChange += activeSequenceName_OnTagValueChange;
            }

            if (TagsManager.TryFindByName<TagInt>("ACTIVE_SEQUENCE_STEP_SELECT", out activeSequenceStep))
            {
                activeSequenceStep.OnTagValueChange +=activeSequenceStep_OnTagValueChange;
            }

            // Listens for updates rather than changes, so writing 0 again can still open the
            // dialog.
            if(TagsManager.TryFindByName<TagInt>("ACTION_PROGRESS_PERCENT", out progressPercent))
            {
                progressPercent.OnTagValueUpdate += progressPercent_OnTagValueUpdate;
            }
            else
            {
                Log.Error("Failed to find the ACTION_PROGRESS_PERCENT tag!");
            }

            if(!TagsManager.TryFindByName<TagBool>("ACTION_PROGRESS_CANCEL", out progressCancel))
            {
                Log.Error("Failed to find the ACTION_PROGRESS_CANCEL tag!");
            }

            if(!TagsManager.TryFindByName<TagBool>("ACTION_PROGRESS_CANCEL_ENABLE", out progressCancelEnable))
            {
                Log.Error("Failed to find the ACTION_PROGRESS_CANCEL_ENABLE_DISABLE tag!");
            }

            if(!TagsManager.TryFindByName<TagString>("ACTION_PROGRESS_TITLE", out progressTitle))
            {
                Log.Error("Failed to find the ACTION_PROGRESS_TITLE tag!");
            }

            // Created last, after the tag manager has been queried for the tags above.
            TagHistoryManager = new TagHistoryManager(TagsManager, HistoricalTagGroup, HistoricalMaxSize);
        }

        /// <summary>
        /// Each instrument-time change refreshes the active screen's data and sets the clock to the
        /// text after the first space, e.g. "SAT 10:15:30 AM" gives "10:15:30 AM"; with no space
        /// IndexOf returns -1, so the whole string is shown.
        /// </summary>
        void instrumentTime_OnTagValueChange(object sender, TagEventArgs e)
        {
            if(InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(instrumentTime_OnTagValueChange), sender, e);
                return;
            }

            if(_activeScreen != null)
            {
                _activeScreen.RefreshData();
            }

            labelClock.Text = e.Tag.ValueStr.Substring(e.Tag.ValueStr.IndexOf(' ') + 1);             
            
        }

        /// <summary>
        /// Runs on the UI thread; each screen gets OnCloseScreen, and an error in one screen is
        /// logged without stopping the loop. Disposal errors of the navigation are swallowed and
        /// the field is nulled regardless.
        /// </summary>
        public void OnClose()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnClose));
                return;
            }

            foreach(var screen in _screens)
            {
                try
                {
                    screen.OnCloseScreen();
                    var c = screen.GetControl();
                    this.Controls.Remove(c);
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Failed to close application screen: {0}", ex.Message));
                }
            }

            _menuRefreshDelayTimer.Enabled = false;   // its tick reads the navigation cleared below

            //clear screen navigation
            try
            {
                _navigation.Dispose();
            }
            catch { }
            finally
            {
                _navigation = null;
            }
        }

        /// <summary>
        /// Runs on the UI thread and ignores a screen already registered; the screen is placed in
        /// ScreenPanel at (3,0), fills the panel, starts hidden until navigation selects it, and
        /// gets OnLoadScreen after it has a parent.
        /// </summary>
        public void AddScreen(HmiScreen screen)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<HmiScreen>(AddScreen), screen);
                return;
            }

            if (_screens.Contains(screen)) return;
            
            _screens.Add(screen);
            Control c = screen;
            c.Location = new Point(3, 0);
            c.Size = ScreenPanel.Size;
            c.Hide();
            ScreenPanel.Controls.Add(c);
            screen.OnLoadScreen();
        }

        /// <summary>
        /// Linear search by control Name; returns the first match or null.
        /// </summary>
        public HmiScreen FindScreen(string screenName)
        {
            foreach (var screen in _screens)
            {
                if (screen.Name == screenName)
                    return screen;
            }
            return null;
        }


        /// <summary>
        /// Acts only when the mode tag exists and no sequence is being shown (a sequence tag
        /// missing, or the name empty). Blinking needs a valid value whose Param contains the
        /// marker; otherwise a zero blink time keeps the text steady.
        /// </summary>
        public void UpdateStatusMode()
        {
            if(instMode != null)
            {
                if(activeSequenceName == null || activeSequenceStep == null || string.IsNullOrEmpty(activeSequenceName.ValueStr))
                {
                    TimeSpan blinkTime;
                    if(instMode.IsValueValid && instMode.Value.Param != null && instMode.Value.Param.Contains(BlinkParam))
                    {
                        blinkTime = normBlinkTime;
                    }
                    else
                    {
                        blinkTime = TimeSpan.Zero;
                    }
                    UpdateStatusMessage(instMode.HmiValueStr, blinkTime);
                }
                
            }
            
        }

        /// <summary>
        /// With a name "QIA_P_DESCRIPTION" and step 5, the 9-character cut gives "QIA_P_DES" and
        /// the label text "QIA_P_DES-5".
        /// </summary>
        public void UpdateSequenceInfo()
        {
            if (activeSequenceName != null && activeSequenceStep != null)
            {
                if(!string.IsNullOrEmpty(activeSequenceName.ValueStr))
                {
                    //QIA_P_DESCRIPTION-5
                    string seqName = activeSequenceName.ValueStr;
                    if(seqName.Length > MaxSequenceNameLength)
                    {
                        seqName = seqName.Substring(0, MaxSequenceNameLength);
                    }
                    UpdateStatusMessage(string.Format("{0}-{1}", seqName, activeSequenceStep.Value));
                }
                else
                {
                    // An empty sequence name hands the label back to the instrument mode.
                    UpdateStatusMode();
                }
                
            }
        }

        public void UpdateStatusMessage(string status)
        {
            UpdateStatusMessage(status, TimeSpan.Zero);
        }

        /// <summary>
        /// A zero blink time stops the timer and forces the visible phase, so the text never sticks
        /// on the bare prefix; any other time becomes the timer interval in whole milliseconds.
        /// </summary>
        public void UpdateStatusMessage(string status, TimeSpan blinkTime)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<string, TimeSpan>(UpdateStatusMessage), status, blinkTime);
                return;
            }
            _statusMessage = status;
            if (blinkTime == TimeSpan.Zero)
            {
                _statusTimer.Enabled = false;
                _statusPhase = true;
            }
            else
            {
                _statusTimer.Interval = (int)blinkTime.TotalMilliseconds;
                _statusTimer.Enabled = true;
            }
            UpdateStatusLabel();
        }

        /// <summary>
        /// The visible phase shows e.g. "Mode: SAMPLE", the other shows just "Mode:", so the prefix
        /// never blinks.
        /// </summary>
        private void UpdateStatusLabel()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateStatusLabel));
                return;
            }
            string statusOpen = Localizer.GetRequiredString("Mode");
            if (_statusPhase)
            {
                labelStatus.Text = string.Format("{0}: {1}", statusOpen, _statusMessage);
            }
            else
            {
                labelStatus.Text = statusOpen + ":";
            }
        }

        /// <summary>
        /// Warning shows the warning button and hides the normal LED, which share one spot; any
        /// other icon does the reverse.
        /// </summary>
        public void UpdateStatusIcon(HmiIcon.Type icon)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<HmiIcon.Type>(UpdateStatusIcon), icon);
                return;
            }
            if (icon == HmiIcon.Type.Warning)
            {
                //shsow warning indicator
                btnStatusWarn.Show();
                picStatusNorm.Hide();
            }
            else
            {
                btnStatusWarn.Hide();
                picStatusNorm.Show();
            }
        }

        /// <summary>
        /// Turning the timer off and on restarts its countdown, so the rebuild happens one second
        /// after the last request.
        /// </summary>
        public void UpdateCylavelMenu()
        {	
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateCylavelMenu));
                return;
            }
            _menuRefreshDelayTimer.Enabled = false;
            _menuRefreshDelayTimer.Enabled = true;
        }

        /// <summary>
        /// Rebuilds at once without animation, so items gained or lost at the new level appear
        /// straight away.
        /// </summary>
        private void access_OnAccessLevelChanged(object sender, AccessLevelChangedEventArgs e)
        {
            LoadCylavelMenu(_navigation.SelectedMenu, false);
            updateAccessButton();
        }

        /// <summary>
        /// The four level buttons overlap at one spot, so exactly one is shown for the four known
        /// levels; any other level leaves the visibility as it was.
        /// </summary>
        private void updateAccessButton()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateAccessButton));
                return;
            }
            //show proper button
            switch (Access.ActiveLevel)
            {
                case HmiSecurityAccess.Level.Zero:
                    btnLevel0.Visible = true;
                    btnLevel1.Visible = false;
                    btnLevel2.Visible = false;
                    btnLevelSpecial.Visible = false;
                    break;
                case HmiSecurityAccess.Level.One:
                    btnLevel0.Visible = false;
                    btnLevel1.Visible = true;
                    btnLevel2.Visible = false;
                    btnLevelSpecial.Visible = false;
                    break;
                case HmiSecurityAccess.Level.Two:
                    btnLevel0.Visible = false;
                    btnLevel1.Visible = false;
                    btnLevel2.Visible = true;
                    btnLevelSpecial.Visible = false;
                    break;
                case HmiSecurityAccess.Level.Special:
                    btnLevel0.Visible = false;
                    btnLevel1.Visible = false;
                    btnLevel2.Visible = false;
                    btnLevelSpecial.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Close callback given to the progress dialog; it closes and disposes the sender,
        /// swallowing errors.
        /// </summary>
        private void onProgressClose(object obj, EventArgs evt)
        {
            try
            {
                var editor = obj as HmiDialogForm;
                if (editor != null)
                {
                    editor.Close();
                    editor.Dispose();
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses a non-modal Show, so the caller and tag updates are not blocked while progress is
        /// displayed; the dialog is given the four progress tags, and errors, e.g. from a null
        /// Parent, are logged.
        /// </summary>
        private void showProgressWindow()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(showProgressWindow));
                return;
            }

            try
            {
                var editor = new HmiDialogForm(this, onProgressClose);
                editor.Location = Parent.Location;

                editor.ShowProgressWindow(progressTitle, progressPercent, progressCancel, progressCancelEnable);
                editor.Show();
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("ShowProgressWindow Exception: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs on the UI thread: old items are disposed and cleared, allowed screens are added
        /// before allowed groups, and row colours alternate across both lists. Items whose
        /// disallowed modes include the current mode are dropped, and screens also need a non-null
        /// screen that allows display.
        /// </summary>
        private void LoadCylavelMenu(HmiMenuGroup menu, bool enableAnimation)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<HmiMenuGroup, bool>(LoadCylavelMenu), menu, enableAnimation);
                return;
            }
            Log.Debug(string.Format("load menu -> {0}", menu.Label));
            MenuListBox.SuspendLayout();
            foreach(TouchMenuItem item in MenuListBox.Items)
            {
                try
                {
                    item.Dispose();                    
                }
                catch { }
            }
            MenuListBox.Items.Clear();
            if (enableAnimation)
            {
                MenuListBox.PrepareAnimation();
            }

            TouchMenuItem item1;
            var toggle = false;

            // The queries are deferred, so the mode value is read when the loops below run.
            var screens = from t in menu.Screens
                          where (instMode == null || !t.DisallowedModes.Contains(instMode.ValueStr)) &&
                          (t.Screen != null && t.Screen.IsDisplayAllowed)
                          select t;
            var groups = from t in menu.Groups
                         where (instMode == null || !t.DisallowedModes.Contains(instMode.ValueStr))
                         select t;

            //HACK to allow upload of logo
            var localaccess = this.Access.ActiveLevel == HmiSecurityAccess.Level.Special ? HmiSecurityAccess.Level.Zero : this.Access.ActiveLevel;
            
            // Visibility compares access levels as ordered values; at Special the user is treated
            // as Zero, except that the screen with Id "uploadlogo" is also shown.
            foreach (var t in screens)
            {
                bool visible = localaccess >= t.GetAccessLevel();
                if(!visible)
                {
                    visible = this.Access.ActiveLevel == HmiSecurityAccess.Level.Special && t.Id == "uploadlogo";
                }
                if (visible)
                {
                    item1 = new MenuScreenItem(MenuListBox, t);
                    toggle = applySkin(item1, toggle);
                    MenuListBox.Items.Add(item1);
                }
            }

            foreach(var group in groups)
            {
                var visible = localaccess >= group.GetAccessLevel();
                if (visible)
                {
                    item1 = new MenuGroupItem(MenuListBox, group);
                    item1.RightIcon = GetAlphaImage("menugroup");
                    item1.ShowRightIcon = true;
                    item1.ShowLeftIcon = false;
                    toggle = applySkin(item1,toggle);
                    MenuListBox.Items.Add(item1);
                }
            }
            

            // Animation is used for navigation-driven menu changes, while access and mode
            // refreshes redraw directly.
            if (enableAnimation)
            {
                MenuListBox.UpdateList(default(AnimationDirection), default(AnimationType), true);
            }
            else
            {
                MenuListBox.UpdateList();
            }
            MenuListBox.ResumeLayout();
        }

        /// <summary>
        /// Sub-text is 70% of the menu font, e.g. 14 pt gives 9.8 pt. An incoming true gives
        /// BackgroundOne and returns false, so with toggle starting false the rows go Two, One, Two
        /// and so on; a null item returns toggle unchanged.
        /// </summary>
        private bool applySkin(TouchMenuItem item, bool toggle)
        {
            if (item != null)
            {
                const float ratio = .7f;
                item.TextFont = new Font(SkinV2.FontFamily, SkinV2.Menu.FontSize, SkinV2.Menu.FontStyle);
                item.SubTextFont = new Font(SkinV2.FontFamily, SkinV2.Menu.FontSize * ratio, SkinV2.Menu.FontStyle);
                item.TextFontSelected = new Font(SkinV2.FontFamily, SkinV2.Menu.FontSize, SkinV2.Menu.FontStyle);
                item.SubTextFontSelected = new Font(SkinV2.FontFamily, SkinV2.Menu.FontSize * ratio, SkinV2.Menu.FontStyle);
                item.TextFontColor = item.SubTextFontColor = SkinV2.Menu.Text;
                item.TextFontColorSelected = item.SubTextFontColorSelected = SkinV2.Menu.SelectedText;
                item.BackgroundColorSelected = SkinV2.Menu.SelectedBackground;
                if (toggle)
                {
                    toggle = false;
                    item.BackgroundColor = SkinV2.Menu.BackgroundOne;
                }
                else
                {
                    toggle = true;
                    item.BackgroundColor = SkinV2.Menu.BackgroundTwo;
                }
            }
            return toggle;
        }

        /// <summary>
        /// Styles the shell controls through the static skinner by SkinType and the menu list
        /// through the instance Skinner; the constructor runs it right after InitializeComponent.
        /// </summary>
        private void applySkin()
        {

            //similar code in HmiSkin
            HmiSkinner.Apply(topBarPanel, SkinType.Shell);
            HmiSkinner.Apply(labelScreen, SkinType.Shell);
            HmiSkinner.Apply(btnInfo, SkinType.Shell);
            HmiSkinner.Apply(btnInfoDis, SkinType.Shell);
            HmiSkinner.Apply(btnSetup, SkinType.Shell);
            HmiSkinner.Apply(btnSetupDis, SkinType.Shell);
            HmiSkinner.Apply(btnLevel0, SkinType.Shell);
            HmiSkinner.Apply(btnLevel1, SkinType.Shell);
            HmiSkinner.Apply(btnLevel2, SkinType.Shell);
            HmiSkinner.Apply(btnLevelSpecial, SkinType.Shell);
            HmiSkinner.Apply(labelClock, SkinType.Shell);
            HmiSkinner.Apply(bottomBarPanel, SkinType.Shell);
            HmiSkinner.Apply(panelStatus, SkinType.Shell);
            HmiSkinner.Apply(labelStatus, SkinType.Shell);
            HmiSkinner.Apply(panelPath, SkinType.Shell); 
            HmiSkinner.Apply(labelNav, SkinType.Shell);
            HmiSkinner.Apply(panelNav, SkinType.Shell);
            HmiSkinner.Apply(btnHome, SkinType.Shell);
            HmiSkinner.Apply(btnBack, SkinType.Shell);
            HmiSkinner.Apply(btnStatusWarn, SkinType.Shell);
            HmiSkinner.Apply(picStatusNorm, SkinType.Shell);
            Skinner.Apply(MenuListBox, HmiComponentType.Shell);
        }

        /// <summary>
        /// Log can still be null here when no service was given, hence the check before logging.
        /// </summary>
        private void loadSkin(string filepath)
        {
            try
            {
                SkinV3 = SkinLoader.ReadSkinFromXml(filepath);
            }
            catch
            {
                if (Log != null) Log.Error("Failed to load skin file -> loading default!");
                SkinV3 = new HmiSkin();                
            }
        }

        /// <summary>
        /// Selecting index 0 raises the list's selection event, which hands the first menu entry to
        /// navigation.
        /// </summary>
        private void GoHome()
        {
            //navigate to home screen
            _navigation.Reset();
            MenuListBox.SelectedIndex = 0;
        }

        private void EditCtl_OnClose(object sender, EventArgs e)
        {
            this.Controls.Remove((Control)sender);
            _activeScreen.OnGotFocus();
        }

        /// <summary>
        /// Runs on the UI thread: hides the start logo, gives the old screen OnLostFocus and hides
        /// it, then takes the new one from navigation. Info and setup each have an enabled and a
        /// disabled button in one spot, and the home button is hidden on the screen named
        /// "HomeScreen".
        /// </summary>
        private void Navigation_OnNewScreenSelection(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(Navigation_OnNewScreenSelection), sender, e);
                return;
            }

            logoMain.Hide();

            //clear anything related to old screen
            if (_activeScreen != null)
            {
                _activeScreen.OnLostFocus();
                _activeScreen.GetControl().Hide();
            }

            //change active screen
            _activeScreen = _navigation.SelectedScreen.Screen;

            if (_activeScreen != null)
            {
                //update active screen attributes
                labelScreen.Text = _activeScreen.Title;

                var showInfo = !string.IsNullOrEmpty(_activeScreen.HelpText);
                btnInfo.Visible = showInfo;
                btnInfoDis.Visible = !showInfo;

                var showSetup = !string.IsNullOrEmpty(_activeScreen.SetupScreen);
                btnSetup.Visible = showSetup;
                btnSetupDis.Visible = !showSetup;

                btnHome.Visible = (_activeScreen.Name != "HomeScreen");
                
                
                _activeScreen.OnGotFocus();
                _activeScreen.GetControl().Show();
                _activeScreen.GetControl().BringToFront();
            }
            ScreenPanel.Invalidate();
        }

        /// <summary>
        /// Rebuilds the menu with animation for the newly selected group; the back button is hidden
        /// only at the menu root.
        /// </summary>
        void Navigation_OnNewMenuSelection(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(Navigation_OnNewMenuSelection), sender, e);
                return;
            }

            var menu = _navigation.SelectedMenu;
            LoadCylavelMenu(menu, true);
            btnBack.Visible = !(menu is HmiMenuRoot);
        }

        void Navigation_OnNewNagivationPath(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(Navigation_OnNewNagivationPath), sender, e);
                return;
            }
            labelNav.Text = _navigation.NavigationPath;
        }

        /// <summary>
        /// A negative index means nothing is selected and is ignored, as are items that are not
        /// TouchMenuItem.
        /// </summary>
        void MenuListBox_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (newIndex < 0) return;

            var item = MenuListBox.Items[newIndex] as TouchMenuItem;
            if (item != null)
            {
                _navigation.Selection = item.MenuItem;
            }
        }

        

        private void btnHome_Click(object sender, EventArgs e)
        {
            GoHome();
        }

        /// <summary>
        /// Needs a non-empty HelpTitle, while the info button's visibility depends on HelpText.
        /// </summary>
        private void btnInfo_Click(object sender, EventArgs e)
        {

            if (_activeScreen != null && !string.IsNullOrEmpty(_activeScreen.HelpTitle))
            {
                ShowMessageBox(_activeScreen.HelpTitle, _activeScreen.HelpText, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Navigates by the screen name stored in the active screen's SetupScreen.
        /// </summary>
        private void btnSetup_Click(object sender, EventArgs e)
        {
            if (_activeScreen != null && !string.IsNullOrEmpty(_activeScreen.SetupScreen))
            {
                _navigation.GoToScreen(_activeScreen.SetupScreen);
            }
        }

        /// <summary>
        /// The numeric editor opens with a fixed starting value, and whatever it returns is passed
        /// to LogIn; any exception from the editor or LogIn logs the user off.
        /// </summary>
        private void btnLevel_Click(object sender, EventArgs e)
        {
            try
            {
                int pin = 818;
                pin = ShowEditor(pin);
                Access.LogIn(pin);
            }
            catch
            {
                Access.LogOff();
            }
        }

        private void picStatus_Click(object sender, EventArgs e)
        {
            _navigation.GoStatus();
        }

        private void menu_BackButtonClick(object sender, EventArgs e)
        {
            _navigation.Back();
        }
        
        /// <summary>
        /// Hiding the viewer alone is not enough, since the active screen is raised again so it is
        /// on top.
        /// </summary>
        private void tagGraph_CloseButtonClick(object sender, EventArgs e)
        {
            _realTimeGraph.Hide();
            if (_activeScreen != null)
            {
                _activeScreen.GetControl().BringToFront();
            }
        }

        private void _dataGraph_OnClose(object sender, EventArgs e)
        {
            _dataGraph.Hide();
            if (_activeScreen != null)
            {
                _activeScreen.GetControl().BringToFront();
            }
        }

        /// <summary>
        /// Errors are logged and the timer keeps ticking.
        /// </summary>
        private void _securityTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                Access.ValidateActiveLevel();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void _statusTimer_Tick(object sender, EventArgs e)
        {
            _statusPhase = !_statusPhase;
            UpdateStatusLabel();
        }

        /// <summary>
        /// Disables itself first so that each restart yields exactly one rebuild.
        /// </summary>
        private void _menuRefreshDelayTimer_Tick(object sender, EventArgs e)
        {
            _menuRefreshDelayTimer.Enabled = false;
            LoadCylavelMenu(_navigation.SelectedMenu, false);
        }

        /// <summary>
        /// The menu filters items by mode, so a mode change also asks for a debounced menu rebuild.
        /// </summary>
        private void instrumentMode_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateStatusMode();
            UpdateCylavelMenu();
        }

        private void activeSequenceName_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateSequenceInfo();
        }
        private void activeSequenceStep_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateSequenceInfo();
        }

        /// <summary>
        /// Opens a new progress dialog on each update that leaves the percent at 0, even if a
        /// dialog is already open.
        /// </summary>
        private void progressPercent_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            if(progressPercent != null && progressPercent.Value == 0)
            {
                showProgressWindow();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the 800x480 shell: a 40 px top bar, the 200 px menu and 600 px screen panel
        /// below it, and a 47 px strip at y 433 with navigation buttons on the left and path,
        /// status and LED on the right. Button pairs share a location and are picked by visibility.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmiShellv2));
            this.ScreenPanel = new System.Windows.Forms.Panel();
            this.hmiScreenPanel = new HmiRoundPanel();
            this.logoMain = new System.Windows.Forms.PictureBox();
            this.bottomBarPanel = new HmiPanel();
            this.panelPath = new HmiRoundPanel();
            this.labelNav = new HmiLabel();
            this.panelStatus = new HmiRoundPanel();
            this.labelStatus = new HmiLabel();
            this.picStatusNorm = new HmiPictureBox();
            this.btnStatusWarn = new HmiButton();
            this.topBarPanel = new HmiPanel();
            this.labelClock = new HmiLabel();
            this.pboxLogo = new HmiPictureBox();
            this.labelScreen = new HmiLabel();
            this.btnInfo = new HmiButton();
            this.btnInfoDis = new HmiButton();
            this.btnSetup = new HmiButton();
            this.btnSetupDis = new HmiButton();
            this.btnLevel0 = new HmiButton();
            this.btnLevel1 = new HmiButton();
            this.btnLevel2 = new HmiButton();
            this.btnLevelSpecial = new HmiButton();
            this.MenuListBox = new TouchListBoxA();
            this.panelNav = new HmiPanel();
            this.btnBack = new HmiButton();
            this.btnHome = new HmiButton();
            this.ScreenPanel.SuspendLayout();
            this.hmiScreenPanel.SuspendLayout();
            this.bottomBarPanel.SuspendLayout();
            this.panelPath.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.topBarPanel.SuspendLayout();
            this.panelNav.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScreenPanel
            // 
            this.ScreenPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right));
            this.ScreenPanel.BackColor = System.Drawing.Color.FromArgb(18, 51, 92);
            this.ScreenPanel.Controls.Add(this.hmiScreenPanel);
            this.ScreenPanel.Location = new System.Drawing.Point(200, 40);
            this.ScreenPanel.Name = "ScreenPanel";
            this.ScreenPanel.Size = new System.Drawing.Size(600, 393);
            // 
            // hmiScreenPanel
            // 
            this.hmiScreenPanel.Controls.Add(this.logoMain);
            this.hmiScreenPanel.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.hmiScreenPanel.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.hmiScreenPanel.Location = new System.Drawing.Point(3, 2);
            this.hmiScreenPanel.Name = "hmiScreenPanel";
            this.hmiScreenPanel.Radius = 15;
            this.hmiScreenPanel.Size = new System.Drawing.Size(594, 389);
            this.hmiScreenPanel.Visible = false;
            // 
            // logoMain
            // 
            this.logoMain.Image = ((System.Drawing.Image)(resources.GetObject("logoMain.Image")));
            this.logoMain.Location = new System.Drawing.Point(99, 168);
            this.logoMain.Name = "logoMain";
            this.logoMain.Size = new System.Drawing.Size(394, 52);
            // 
            // bottomBarPanel
            // 
            this.bottomBarPanel.BackColor = System.Drawing.Color.FromArgb(18, 51, 92);
            this.bottomBarPanel.BorderLineSpace = 0;
            this.bottomBarPanel.BorderLineWidth = 0;
            this.bottomBarPanel.Controls.Add(this.panelPath);
            this.bottomBarPanel.Controls.Add(this.panelStatus);
            this.bottomBarPanel.Controls.Add(this.picStatusNorm);
            this.bottomBarPanel.Controls.Add(this.btnStatusWarn);
            this.bottomBarPanel.Location = new System.Drawing.Point(200, 433);
            this.bottomBarPanel.Name = "bottomBarPanel";
            this.bottomBarPanel.Size = new System.Drawing.Size(600, 47);
            // 
            // panelPath
            // 
            this.panelPath.BorderColor = System.Drawing.Color.RoyalBlue;
            this.panelPath.BorderWidth = 2F;
            this.panelPath.Controls.Add(this.labelNav);
            this.panelPath.GradientBackground.Color1 = System.Drawing.Color.FromArgb(0, 64, 128);
            this.panelPath.GradientBackground.Color4 = System.Drawing.Color.Empty;
            this.panelPath.Location = new System.Drawing.Point(1, 2);
            this.panelPath.Name = "panelPath";
            this.panelPath.Radius = 15;
            this.panelPath.Size = new System.Drawing.Size(289, 42);
            // 
            // labelNav
            // 
            this.labelNav.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.labelNav.AutoTrim = HmiLabel.TrimType.LeftTrim;
            this.labelNav.BackColor = System.Drawing.Color.Transparent;
            this.labelNav.BackColorOpacity = 0;
            this.labelNav.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelNav.ForeColor = System.Drawing.Color.White;
            this.labelNav.Location = new System.Drawing.Point(10, 6);
            this.labelNav.MarginLeftRight = 0;
            this.labelNav.MarginTopBottom = 0;
            this.labelNav.Name = "labelNav";
            this.labelNav.Size = new System.Drawing.Size(270, 30);
            this.labelNav.Text = "> Home";
            this.labelNav.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelStatus
            // 
            this.panelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.panelStatus.BorderColor = System.Drawing.Color.RoyalBlue;
            this.panelStatus.BorderWidth = 2F;
            this.panelStatus.Controls.Add(this.labelStatus);
            this.panelStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(0, 64, 128);
            this.panelStatus.GradientBackground.Color4 = System.Drawing.Color.Empty;
            this.panelStatus.Location = new System.Drawing.Point(292, 2);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Radius = 15;
            this.panelStatus.Size = new System.Drawing.Size(250, 42);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelStatus.BackColorOpacity = 0;
            this.labelStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelStatus.ForeColor = System.Drawing.Color.White;
            this.labelStatus.Location = new System.Drawing.Point(10, 6);
            this.labelStatus.MarginLeftRight = 0;
            this.labelStatus.MarginTopBottom = 0;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(226, 30);
            this.labelStatus.Text = "Mode: -----";
            // 
            // picStatusNorm
            // 
            this.picStatusNorm.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.picStatusNorm.ImageFile = "Icons\\Green_LED_environmental.png";
            this.picStatusNorm.ImageInDesignTimeOnly = ((System.Drawing.Bitmap)(resources.GetObject("picStatusNorm.ImageInDesignTimeOnly")));
            this.picStatusNorm.Location = new System.Drawing.Point(546, 3);
            this.picStatusNorm.Name = "picStatusNorm";
            this.picStatusNorm.Size = new System.Drawing.Size(50, 40);
            this.picStatusNorm.TabIndex = 4;
            this.picStatusNorm.Text = "";
            // 
            // btnStatusWarn
            // 
            this.btnStatusWarn.BorderColor = System.Drawing.Color.Empty;
            this.btnStatusWarn.BorderColorDisabled = System.Drawing.Color.Empty;
            this.btnStatusWarn.BorderColorFocused = System.Drawing.Color.Empty;
            this.btnStatusWarn.BorderColorPressed = System.Drawing.Color.Empty;
            this.btnStatusWarn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnStatusWarn.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnStatusWarn.DisabledColor = System.Drawing.Color.Empty;
            this.btnStatusWarn.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnStatusWarn.ForeColor = System.Drawing.Color.White;
            this.btnStatusWarn.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnStatusWarn.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnStatusWarn.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnStatusWarn.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnStatusWarn.IconPosition = new System.Drawing.Point(5, 2);
            this.btnStatusWarn.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnStatusWarn.ImageDesignerOnlyIcon")));
            this.btnStatusWarn.ImageFileIcon = "Icons\\warning-y-40.png";
            this.btnStatusWarn.Location = new System.Drawing.Point(546, 3);
            this.btnStatusWarn.Name = "btnStatusWarn";
            this.btnStatusWarn.PreventFocus = true;
            this.btnStatusWarn.Radius = 14F;
            this.btnStatusWarn.Size = new System.Drawing.Size(50, 40);
            this.btnStatusWarn.TabIndex = 18;
            this.btnStatusWarn.TabStop = false;
            this.btnStatusWarn.Text = "";
            this.btnStatusWarn.Click += new System.EventHandler(this.picStatus_Click);
            // 
            // topBarPanel
            // 
            this.topBarPanel.BackColor = System.Drawing.Color.FromArgb(18, 51, 92);
            this.topBarPanel.BorderLineSpace = 0;
            this.topBarPanel.BorderLineWidth = 0;
            this.topBarPanel.Controls.Add(this.labelClock);
            this.topBarPanel.Controls.Add(this.pboxLogo);
            this.topBarPanel.Controls.Add(this.labelScreen);
            this.topBarPanel.Controls.Add(this.btnInfo);
            this.topBarPanel.Controls.Add(this.btnInfoDis);
            this.topBarPanel.Controls.Add(this.btnSetup);
            this.topBarPanel.Controls.Add(this.btnSetupDis);
            this.topBarPanel.Controls.Add(this.btnLevel0);
            this.topBarPanel.Controls.Add(this.btnLevel1);
            this.topBarPanel.Controls.Add(this.btnLevel2);
            this.topBarPanel.Controls.Add(this.btnLevelSpecial);
            this.topBarPanel.Location = new System.Drawing.Point(0, 0);
            this.topBarPanel.Name = "topBarPanel";
            this.topBarPanel.Size = new System.Drawing.Size(800, 40);
            // 
            // labelClock
            // 
            this.labelClock.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelClock.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelClock.BackColor = System.Drawing.Color.Transparent;
            this.labelClock.BackColorOpacity = 255;
            this.labelClock.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelClock.ForeColor = System.Drawing.Color.White;
            this.labelClock.Location = new System.Drawing.Point(645, 4);
            this.labelClock.Name = "labelClock";
            this.labelClock.Size = new System.Drawing.Size(150, 34);
            this.labelClock.Text = "__:__:__ AM";
            this.labelClock.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.labelClock.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pboxLogo
            // 
            this.pboxLogo.ImageFile = "Icons\\shell_logo.png";
            this.pboxLogo.ImageInDesignTimeOnly = ((System.Drawing.Bitmap)(resources.GetObject("pboxLogo.ImageInDesignTimeOnly")));
            this.pboxLogo.Location = new System.Drawing.Point(4, 2);
            this.pboxLogo.Name = "pboxLogo";
            this.pboxLogo.Size = new System.Drawing.Size(77, 37);
            this.pboxLogo.StretchImage = true;
            this.pboxLogo.TabIndex = 21;
            this.pboxLogo.Text = "";
            // 
            // labelScreen
            // 
            this.labelScreen.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.labelScreen.BackColor = System.Drawing.Color.Transparent;
            this.labelScreen.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelScreen.ForeColor = System.Drawing.Color.White;
            this.labelScreen.Location = new System.Drawing.Point(203, 4);
            this.labelScreen.MarginLeftRight = 0;
            this.labelScreen.Name = "labelScreen";
            this.labelScreen.Size = new System.Drawing.Size(220, 33);
            this.labelScreen.Text = ".";
            this.labelScreen.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btnInfo
            // 
            this.btnInfo.BorderColor = System.Drawing.Color.RoyalBlue;
            this.btnInfo.BorderColorDisabled = System.Drawing.Color.FromArgb(18, 51, 92);
            this.btnInfo.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnInfo.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnInfo.DisabledColor = System.Drawing.Color.Empty;
            this.btnInfo.Font = new System.Drawing.Font("Tahoma", 28F, System.Drawing.FontStyle.Regular);
            this.btnInfo.ForeColor = System.Drawing.Color.White;
            this.btnInfo.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnInfo.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnInfo.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnInfo.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnInfo.GradientBackgroundDisabled.Color1 = System.Drawing.Color.FromArgb(140, 140, 200);
            this.btnInfo.GradientBackgroundDisabled.Color2 = System.Drawing.Color.FromArgb(100, 100, 140);
            this.btnInfo.GradientBackgroundDisabled.Color3 = System.Drawing.Color.FromArgb(100, 100, 140);
            this.btnInfo.GradientBackgroundDisabled.Color4 = System.Drawing.Color.FromArgb(40, 40, 60);
            this.btnInfo.IconPosition = new System.Drawing.Point(14, 4);
            this.btnInfo.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnInfo.ImageDesignerOnlyIcon")));
            this.btnInfo.ImageFileIcon = "Icons\\info-wht.png";
            this.btnInfo.Location = new System.Drawing.Point(580, 0);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.PreventFocus = true;
            this.btnInfo.Radius = 14F;
            this.btnInfo.Size = new System.Drawing.Size(60, 40);
            this.btnInfo.TabIndex = 14;
            this.btnInfo.Text = "";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnInfoDis
            // 
            this.btnInfoDis.BorderColorDisabled = System.Drawing.Color.FromArgb(18, 51, 92);
            this.btnInfoDis.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnInfoDis.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnInfoDis.DisabledColor = System.Drawing.Color.Empty;
            this.btnInfoDis.Enabled = false;
            this.btnInfoDis.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnInfoDis.ForeColor = System.Drawing.Color.White;
            this.btnInfoDis.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnInfoDis.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnInfoDis.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnInfoDis.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnInfoDis.IconPosition = new System.Drawing.Point(14, 4);
            this.btnInfoDis.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnInfoDis.ImageDesignerOnlyIcon")));
            this.btnInfoDis.ImageFileIcon = "Icons\\info-gry.png";
            this.btnInfoDis.Location = new System.Drawing.Point(580, 0);
            this.btnInfoDis.Name = "btnInfoDis";
            this.btnInfoDis.PreventFocus = true;
            this.btnInfoDis.Radius = 14F;
            this.btnInfoDis.Size = new System.Drawing.Size(60, 40);
            this.btnInfoDis.TabIndex = 15;
            this.btnInfoDis.TabStop = false;
            this.btnInfoDis.Text = "";
            this.btnInfoDis.Visible = false;
            // 
            // btnSetup
            // 
            this.btnSetup.BorderColor = System.Drawing.Color.RoyalBlue;
            this.btnSetup.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSetup.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnSetup.DisabledColor = System.Drawing.Color.Empty;
            this.btnSetup.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetup.ForeColor = System.Drawing.Color.White;
            this.btnSetup.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnSetup.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnSetup.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnSetup.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnSetup.IconPosition = new System.Drawing.Point(14, 4);
            this.btnSetup.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnSetup.ImageDesignerOnlyIcon")));
            this.btnSetup.ImageFileIcon = "Icons\\cog-4x_wht.png";
            this.btnSetup.Location = new System.Drawing.Point(505, 0);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.PreventFocus = true;
            this.btnSetup.Radius = 14F;
            this.btnSetup.Size = new System.Drawing.Size(60, 40);
            this.btnSetup.TabIndex = 12;
            this.btnSetup.Text = "";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // btnSetupDis
            // 
            this.btnSetupDis.BorderColorDisabled = System.Drawing.Color.FromArgb(18, 51, 92);
            this.btnSetupDis.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSetupDis.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnSetupDis.DisabledColor = System.Drawing.Color.Empty;
            this.btnSetupDis.Enabled = false;
            this.btnSetupDis.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetupDis.ForeColor = System.Drawing.Color.White;
            this.btnSetupDis.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnSetupDis.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnSetupDis.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnSetupDis.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnSetupDis.IconPosition = new System.Drawing.Point(14, 4);
            this.btnSetupDis.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnSetupDis.ImageDesignerOnlyIcon")));
            this.btnSetupDis.ImageFileIcon = "Icons\\cog-4x_gry.png";
            this.btnSetupDis.Location = new System.Drawing.Point(505, 0);
            this.btnSetupDis.Name = "btnSetupDis";
            this.btnSetupDis.PreventFocus = true;
            this.btnSetupDis.Radius = 14F;
            this.btnSetupDis.Size = new System.Drawing.Size(60, 40);
            this.btnSetupDis.TabIndex = 13;
            this.btnSetupDis.TabStop = false;
            this.btnSetupDis.Text = "";
            this.btnSetupDis.Visible = false;
            // 
            // btnLevel0
            // 
            this.btnLevel0.BorderColor = System.Drawing.Color.RoyalBlue;
            this.btnLevel0.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnLevel0.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnLevel0.DisabledColor = System.Drawing.Color.Empty;
            this.btnLevel0.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnLevel0.ForeColor = System.Drawing.Color.White;
            this.btnLevel0.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnLevel0.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnLevel0.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnLevel0.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnLevel0.IconPosition = new System.Drawing.Point(12, 6);
            this.btnLevel0.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnLevel0.ImageDesignerOnlyIcon")));
            this.btnLevel0.ImageFileIcon = "Icons\\login-wht.png";
            this.btnLevel0.Location = new System.Drawing.Point(430, 0);
            this.btnLevel0.Name = "btnLevel0";
            this.btnLevel0.PreventFocus = true;
            this.btnLevel0.Radius = 14F;
            this.btnLevel0.Size = new System.Drawing.Size(60, 40);
            this.btnLevel0.TabIndex = 15;
            this.btnLevel0.TabStop = false;
            this.btnLevel0.Text = "";
            this.btnLevel0.Click += new System.EventHandler(this.btnLevel_Click);
            // 
            // btnLevel1
            // 
            this.btnLevel1.BorderColorDisabled = System.Drawing.Color.FromArgb(18, 51, 92);
            this.btnLevel1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnLevel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnLevel1.DisabledColor = System.Drawing.Color.Empty;
            this.btnLevel1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnLevel1.ForeColor = System.Drawing.Color.White;
            this.btnLevel1.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnLevel1.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnLevel1.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnLevel1.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnLevel1.IconPosition = new System.Drawing.Point(12, 6);
            this.btnLevel1.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnLevel1.ImageDesignerOnlyIcon")));
            this.btnLevel1.ImageFileIcon = "Icons\\login-grn.png";
            this.btnLevel1.Location = new System.Drawing.Point(430, 0);
            this.btnLevel1.Name = "btnLevel1";
            this.btnLevel1.PreventFocus = true;
            this.btnLevel1.Radius = 14F;
            this.btnLevel1.Size = new System.Drawing.Size(60, 40);
            this.btnLevel1.TabIndex = 23;
            this.btnLevel1.TabStop = false;
            this.btnLevel1.Text = "";
            this.btnLevel1.Visible = false;
            this.btnLevel1.Click += new System.EventHandler(this.btnLevel_Click);
            // 
            // btnLevel2
            // 
            this.btnLevel2.BorderColorDisabled = System.Drawing.Color.FromArgb(18, 51, 92);
            this.btnLevel2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnLevel2.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnLevel2.DisabledColor = System.Drawing.Color.Empty;
            this.btnLevel2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnLevel2.ForeColor = System.Drawing.Color.White;
            this.btnLevel2.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnLevel2.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnLevel2.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnLevel2.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnLevel2.IconPosition = new System.Drawing.Point(12, 6);
            this.btnLevel2.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnLevel2.ImageDesignerOnlyIcon")));
            this.btnLevel2.ImageFileIcon = "Icons\\login-yel.png";
            this.btnLevel2.Location = new System.Drawing.Point(430, 0);
            this.btnLevel2.Name = "btnLevel2";
            this.btnLevel2.Radius = 14F;
            this.btnLevel2.Size = new System.Drawing.Size(60, 40);
            this.btnLevel2.TabIndex = 24;
            this.btnLevel2.TabStop = false;
            this.btnLevel2.Text = "";
            this.btnLevel2.Visible = false;
            this.btnLevel2.Click += new System.EventHandler(this.btnLevel_Click);
            // 
            // btnLevelSpecial
            // 
            this.btnLevelSpecial.BorderColorDisabled = System.Drawing.Color.FromArgb(18, 51, 92);
            this.btnLevelSpecial.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnLevelSpecial.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnLevelSpecial.DisabledColor = System.Drawing.Color.Empty;
            this.btnLevelSpecial.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnLevelSpecial.ForeColor = System.Drawing.Color.White;
            this.btnLevelSpecial.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnLevelSpecial.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnLevelSpecial.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnLevelSpecial.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnLevelSpecial.IconPosition = new System.Drawing.Point(12, 6);
            this.btnLevelSpecial.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnLevelSpecial.ImageDesignerOnlyIcon")));
            this.btnLevelSpecial.ImageFileIcon = "Icons\\login-red.png";
            this.btnLevelSpecial.Location = new System.Drawing.Point(430, 0);
            this.btnLevelSpecial.Name = "btnLevelSpecial";
            this.btnLevelSpecial.Radius = 14F;
            this.btnLevelSpecial.Size = new System.Drawing.Size(60, 40);
            this.btnLevelSpecial.TabIndex = 24;
            this.btnLevelSpecial.TabStop = false;
            this.btnLevelSpecial.Text = "";
            this.btnLevelSpecial.Visible = false;
            this.btnLevelSpecial.Click += new System.EventHandler(this.btnLevel_Click);
            // 
            // MenuListBox
            // 
            this.MenuListBox.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.MenuListBox.CacheDistance = 1000;
            this.MenuListBox.FlipBack = true;
            this.MenuListBox.Location = new System.Drawing.Point(0, 40);
            this.MenuListBox.Name = "MenuListBox";
            this.MenuListBox.ScrollBarColor = System.Drawing.Color.Gray;
            this.MenuListBox.ScrollBarMinHeight = 20;
            this.MenuListBox.ScrollBarWidth = 6;
            this.MenuListBox.SelectedIndex = -1;
            this.MenuListBox.SelectionTimerInterval = 200;
            this.MenuListBox.ShowScrollBar = true;
            this.MenuListBox.Size = new System.Drawing.Size(200, 393);
            this.MenuListBox.TabIndex = 5;
            this.MenuListBox.Text = "touchListBox1";
            this.MenuListBox.UseCache = true;
            // 
            // panelNav
            // 
            this.panelNav.BackColor = System.Drawing.Color.FromArgb(18, 51, 92);
            this.panelNav.BorderLineSpace = 0;
            this.panelNav.BorderLineWidth = 0;
            this.panelNav.Controls.Add(this.btnBack);
            this.panelNav.Controls.Add(this.btnHome);
            this.panelNav.Location = new System.Drawing.Point(0, 433);
            this.panelNav.Name = "panelNav";
            this.panelNav.Size = new System.Drawing.Size(200, 47);
            // 
            // btnBack
            // 
            this.btnBack.BorderColor = System.Drawing.Color.Empty;
            this.btnBack.BorderColorDisabled = System.Drawing.Color.Empty;
            this.btnBack.BorderColorFocused = System.Drawing.Color.Empty;
            this.btnBack.BorderColorPressed = System.Drawing.Color.Empty;
            this.btnBack.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBack.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnBack.DisabledColor = System.Drawing.Color.Empty;
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnBack.ForeColor = System.Drawing.Color.White;
            this.btnBack.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnBack.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnBack.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnBack.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnBack.IconPosition = new System.Drawing.Point(10, 2);
            this.btnBack.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnBack.ImageDesignerOnlyIcon")));
            this.btnBack.ImageFileIcon = "Icons\\chevron-left-wht.png";
            this.btnBack.Location = new System.Drawing.Point(130, 3);
            this.btnBack.Name = "btnBack";
            this.btnBack.PreventFocus = true;
            this.btnBack.Radius = 14F;
            this.btnBack.Size = new System.Drawing.Size(60, 40);
            this.btnBack.TabIndex = 17;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "";
            this.btnBack.Click += new System.EventHandler(this.menu_BackButtonClick);
            // 
            // btnHome
            // 
            this.btnHome.BorderColor = System.Drawing.Color.Empty;
            this.btnHome.BorderColorDisabled = System.Drawing.Color.Empty;
            this.btnHome.BorderColorFocused = System.Drawing.Color.Empty;
            this.btnHome.BorderColorPressed = System.Drawing.Color.Empty;
            this.btnHome.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnHome.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnHome.DisabledColor = System.Drawing.Color.Empty;
            this.btnHome.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnHome.ForeColor = System.Drawing.Color.White;
            this.btnHome.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.btnHome.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.btnHome.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.btnHome.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            this.btnHome.IconPosition = new System.Drawing.Point(10, 2);
            this.btnHome.ImageDesignerOnlyIcon = ((System.Drawing.Bitmap)(resources.GetObject("btnHome.ImageDesignerOnlyIcon")));
            this.btnHome.ImageFileIcon = "Icons\\home-wht.png";
            this.btnHome.Location = new System.Drawing.Point(60, 3);
            this.btnHome.Name = "btnHome";
            this.btnHome.PreventFocus = true;
            this.btnHome.Radius = 14F;
            this.btnHome.Size = new System.Drawing.Size(60, 40);
            this.btnHome.TabIndex = 16;
            this.btnHome.TabStop = false;
            this.btnHome.Text = "";
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            // 
            // HmiShellv2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(234, 249, 254);
            this.Controls.Add(this.bottomBarPanel);
            this.Controls.Add(this.ScreenPanel);
            this.Controls.Add(this.topBarPanel);
            this.Controls.Add(this.MenuListBox);
            this.Controls.Add(this.panelNav);
            this.Name = "HmiShellv2";
            this.Size = new System.Drawing.Size(800, 480);
            this.ScreenPanel.ResumeLayout(false);
            this.hmiScreenPanel.ResumeLayout(false);
            this.bottomBarPanel.ResumeLayout(false);
            this.panelPath.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.topBarPanel.ResumeLayout(false);
            this.panelNav.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Never assigned, so Dispose's null check skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HmiPanel bottomBarPanel;
        private HmiLabel labelNav;
        /// <summary>
        /// Parent of every registered screen control and of the panel holding the start logo.
        /// </summary>
        private System.Windows.Forms.Panel ScreenPanel;
        /// <summary>
        /// Start logo, hidden once the first screen is selected.
        /// </summary>
        private System.Windows.Forms.PictureBox logoMain;
        private HmiPanel topBarPanel;
        private TouchListBoxA MenuListBox;
        private HmiRoundPanel panelStatus;
        private HmiLabel labelStatus;
        private HmiRoundPanel panelPath;
        private HmiLabel labelClock;
        private HmiLabel labelScreen;
        private HmiRoundPanel hmiScreenPanel;
        /// <summary>
        /// Enabled info button; btnInfoDis is its disabled twin at the same location.
        /// </summary>
        private HmiButton btnInfo;
        private HmiButton btnSetup;
        private HmiButton btnSetupDis;
        private HmiButton btnInfoDis;
        private HmiPictureBox pboxLogo;
        private HmiButton btnLevel0;
        private HmiButton btnLevel1;
        private HmiButton btnLevel2;
        private HmiButton btnLevelSpecial;
        /// <summary>
        /// Normal LED, sharing its spot with btnStatusWarn; UpdateStatusIcon shows one of them.
        /// </summary>
        private HmiPictureBox picStatusNorm;
        private HmiButton btnHome;
        private HmiPanel panelNav;
        private HmiButton btnBack;
        private HmiButton btnStatusWarn;
    }
}
