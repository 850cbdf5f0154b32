/*
 * Shows the network time-sync settings and status for the instrument, each row bound to a tag, and
 * lets the user start a manual sync. OnInitialize looks up four tags by name and initializes the
 * widgets. OnGotFocus subscribes to change events on those tags and sets the initial row
 * visibility and button state. OnLostFocus removes the same subscriptions. The Sync button
 * disables itself and runs the sync on a background thread. A later change of the status tag
 * re-enables the button and reports OK or ERROR, while setSyncAllowed decides from the
 * manual-server settings whether the button may be pressed. OnInitialize must run before
 * OnGotFocus, because the tag fields stay null until then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Tags;
using Cylavel.Library;
using Cylavel.HMI.Controls.Widgets;
using System.Threading;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Screen for making time sync modifications
    /// </summary>
    public class NetworkTimeScreen : HmiScreen
    {
        /// <summary>
        /// All four fields are null until OnInitialize resolves them by name; the focus methods and
        /// change handlers dereference them directly.
        /// </summary>
        private Cylavel.Tags.TagBool enabledTag = null;
        private Cylavel.Tags.TagBool ManualServerTag = null;
        private Cylavel.Tags.TagEnum statusTag = null;
        private Cylavel.Tags.TagString serverTag = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="title">Screen's title</param>
        public NetworkTimeScreen(String title)
            : base(title)
        {
            // Controls must exist before applySkin, since the skinner styles the panels and button
            // created here.
            InitializeComponent();

            // applySkin returns without styling when Shell is still null at construction time.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("NetworkTimeHelpTitle");
            HelpText = Localizer.GetRequiredString("NetworkTimeHelp");
        }

        /// <summary>
        /// Called when initialised
        /// </summary>
        public override void OnInitialize()
        {
            // Re-runs the whole method on the UI thread and returns, so the body executes once and
            // only on the control's own thread; every method here follows this pattern.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            btn_sync.Text = Localizer.GetRequiredString("Sync");

            try
            {
                statusTag = Shell.TagsManager.FindByName<TagEnum>("TIME_SYNC_STATE");
                enabledTag = Shell.TagsManager.FindByName<TagBool>("TIME_SYNC");
                ManualServerTag = Shell.TagsManager.FindByName<TagBool>("TIME_SYNC_USE_MANUAL");
                serverTag = Shell.TagsManager.FindByName<TagString>("MANUAL_TIME_SERVER");
                // Each widget binds itself to the tag named by its designer tagName.
                tmw_lasttime.OnInitialize();
                tmw_nexttime.OnInitialize();
                tagModifyWidget1.OnInitialize();
                tmw_manualserver.OnInitialize();
                tagModifyWidget6.OnInitialize();
                tmw_interval.OnInitialize();

                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(Title + " OnInitialize error: " + ex.Message);
            }
            finally
            {
                // Runs in finally, so base initialization still happens when a tag lookup or
                // widget initialization throws.
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Called when focus is gained
        /// </summary>
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Handlers are added on every focus gain and removed on focus loss, so the two
                // methods must stay paired; two gains without a loss would make each handler fire
                // twice per change.
                statusTag.OnTagValueChange += new EventHandler<TagEventArgs>(onStatusTagChange);
                enabledTag.OnTagValueChange += new EventHandler<TagEventArgs>(onEnabledTagChange);
                serverTag.OnTagValueChange += new EventHandler<TagEventArgs>(onServerTagChange);
                ManualServerTag.OnTagValueChange += new EventHandler<TagEventArgs>(onManualServerTagChange);

                // Passing nulls is fine because onEnabledTagChange reads enabledTag directly and
                // ignores its arguments; this and setSyncAllowed bring the rows and button in line
                // with current tag values without waiting for a change.
                onEnabledTagChange(null, null);
                setSyncAllowed();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(Title + " OnGotFocus error: " + ex.Message);
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        /// <summary>
        /// Called when focus is lost
        /// </summary>
        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Removing a freshly created delegate works because delegates compare equal when
                // target and method match.
                statusTag.OnTagValueChange -= new EventHandler<TagEventArgs>(onStatusTagChange);
                enabledTag.OnTagValueChange -= new EventHandler<TagEventArgs>(onEnabledTagChange);
                serverTag.OnTagValueChange -= new EventHandler<TagEventArgs>(onServerTagChange);
                ManualServerTag.OnTagValueChange -= new EventHandler<TagEventArgs>(onManualServerTagChange);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(Title + " OnLostFocus error: " + ex.Message);
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// Called to refresh the screen
        /// </summary>
        public override void RefreshData()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(RefreshData));
                return;
            }

            // There is no screen-specific refresh; tag-bound widgets and change handlers keep the
            // view current.
            base.RefreshData();            
        }

        /// <summary>
        /// Applies the skin to the interface
        /// </summary>
        private void applySkin()
        {
            // Checked before marshalling, so a screen without a shell is never styled.
            if (Shell == null) return;

            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            // Apply skin

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(pnlDateTime, SkinType.Light);
            HmiSkinner.Apply(pnl_props, SkinType.Light);
            HmiSkinner.Apply(pnl_interval, SkinType.Light);
            HmiSkinner.Apply(btn_sync, SkinType.Light);
        }

        /// <summary>
        /// Called when the sync button is clicked
        /// </summary>
        private void btn_sync_Click(object sender, EventArgs e)
        {
            try
            {
                // The disabled state doubles as the "sync pending" flag that onStatusTagChange
                // reads.
                btn_sync.Enabled = false;
                // The sync runs off the UI thread; this method does not wait for it, and
                // completion is seen only through status tag changes.
                Thread TimeSyncThread = new Thread(delegate() {Cylavel.Library.Utility.TimeSyncer.syncTime();});
                TimeSyncThread.Start();
            }
            catch (Exception ex)
            {
                // Only exceptions from creating or starting the thread land here; exceptions
                // inside syncTime occur on the new thread.
                Cylavel.Library.Utility.WriteExceptionToFile(ex);
            }
        }

        /// <summary>
        /// Called when the status tag changes
        /// </summary>
        private void onStatusTagChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, TagEventArgs>(onStatusTagChange), sender, e);
                return;
            }
            // Example: after a click the button is disabled; status "OK" shows the success box and
            // re-enables it, "ERROR" shows the error box and re-enables it, and any other value
            // returns early, leaving it disabled. When no sync is pending, any change just leaves
            // the button enabled.
            if (!btn_sync.Enabled)
            {
                if (e.ValueStr == "OK")
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("NetworkTimeOK"), "", MessageBoxButtons.OK);
                }
                else if (e.ValueStr == "ERROR")
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("NetworkTimeError"), "", MessageBoxButtons.OK);
                }
                else return;
            }
            btn_sync.Enabled = true;
        }

        /// <summary>
        /// Called when the enabled tag changes
        /// </summary>
        private void onEnabledTagChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, TagEventArgs>(onEnabledTagChange), sender, e);
                return;
            }
            // The boolean tag value drives visibility directly, so the interval and next-sync rows
            // are hidden while sync is off.
            tmw_interval.Visible = enabledTag.Value;
            tmw_nexttime.Visible = enabledTag.Value;
        }

        /// <summary>
        /// Called when the server tag changes
        /// </summary>
        private void onServerTagChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, TagEventArgs>(onServerTagChange), sender, e);
                return;
            }
            setSyncAllowed();
        }

        /// <summary>
        /// Called when the manual server tag changes
        /// </summary>
        private void onManualServerTagChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, TagEventArgs>(onManualServerTagChange), sender, e);
                return;
            }
            setSyncAllowed();
        }

        /// <summary>
        /// Sets whether sync is allowed
        /// </summary>
        private void setSyncAllowed()
        {
            // The manual server row is editable only in manual mode. Example: manual on with
            // server "" disables Sync; manual on with a non-empty server, or manual off with any
            // server, enables it.
            tmw_manualserver.Enabled = ManualServerTag.Value;
            if (ManualServerTag.Value)
            {
                // Only an exactly empty string blocks syncing; whitespace counts as a server.
                btn_sync.Enabled = !serverTag.ValueStr.Equals("") ;
            }
            else
            {
                btn_sync.Enabled = true;

            }
        }

        #region Auto generated code
        /// <summary>
        /// Designer-created controls. tagModifyWidget1 edits TIME_SYNC_USE_MANUAL and
        /// tagModifyWidget6 edits TIME_SYNC, set by tagName in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelCanvas;
        private HmiRoundPanel pnlDateTime;
        private HmiRoundPanel pnl_props;
        private HmiButton btn_sync;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tagModifyWidget1;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_interval;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_nexttime;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_lasttime;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_manualserver;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tagModifyWidget6;
        private HmiRoundPanel pnl_interval;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not from a finalizer, and
            // base disposal follows either way.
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
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.pnlDateTime = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.tmw_nexttime = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmw_lasttime = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.btn_sync = new Cylavel.HMI.Controls.HmiButton();
            this.pnl_props = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.tagModifyWidget6 = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmw_manualserver = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tagModifyWidget1 = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmw_interval = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.pnl_interval = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.pnlDateTime.SuspendLayout();
            this.pnl_props.SuspendLayout();
            this.pnl_interval.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // pnlDateTime
            // 
            this.pnlDateTime.BorderColor = System.Drawing.Color.Black;
            this.pnlDateTime.Controls.Add(this.tmw_nexttime);
            this.pnlDateTime.Controls.Add(this.tmw_lasttime);
            this.pnlDateTime.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlDateTime.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlDateTime.Location = new System.Drawing.Point(8, 10);
            this.pnlDateTime.Name = "pnlDateTime";
            this.pnlDateTime.Radius = 24;
            this.pnlDateTime.Size = new System.Drawing.Size(462, 110);
            // 
            // tmw_nexttime
            // 
            this.tmw_nexttime.ForceReadOnly = true;
            this.tmw_nexttime.Location = new System.Drawing.Point(9, 56);
            this.tmw_nexttime.Name = "tmw_nexttime";
            this.tmw_nexttime.NamePercentSpace = 40;
            this.tmw_nexttime.ShowDark = true;
            this.tmw_nexttime.Size = new System.Drawing.Size(442, 45);
            this.tmw_nexttime.TabIndex = 3;
            this.tmw_nexttime.tagName = "NEXT_INSTRUMENT_TIME_SYNC";
            this.tmw_nexttime.ValuePercentSpace = 60D;
            // 
            // tmw_lasttime
            // 
            this.tmw_lasttime.ForceReadOnly = true;
            this.tmw_lasttime.Location = new System.Drawing.Point(9, 12);
            this.tmw_lasttime.Name = "tmw_lasttime";
            this.tmw_lasttime.NamePercentSpace = 40;
            this.tmw_lasttime.ShowDark = true;
            this.tmw_lasttime.Size = new System.Drawing.Size(442, 45);
            this.tmw_lasttime.TabIndex = 2;
            this.tmw_lasttime.tagName = "LAST_INSTRUMENT_TIME_SYNCED";
            this.tmw_lasttime.ValuePercentSpace = 60D;
            // 
            // btn_sync
            // 
            this.btn_sync.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_sync.DisabledBackColor = System.Drawing.Color.Empty;
            this.btn_sync.DisabledColor = System.Drawing.Color.Empty;
            this.btn_sync.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btn_sync.ForeColor = System.Drawing.Color.White;
            this.btn_sync.Location = new System.Drawing.Point(476, 10);
            this.btn_sync.Name = "btn_sync";
            this.btn_sync.Size = new System.Drawing.Size(112, 45);
            this.btn_sync.TabIndex = 5;
            this.btn_sync.Text = "Sync";
            this.btn_sync.Click += new System.EventHandler(this.btn_sync_Click);
            // 
            // pnl_props
            // 
            this.pnl_props.BorderColor = System.Drawing.Color.Black;
            this.pnl_props.Controls.Add(this.tmw_manualserver);
            this.pnl_props.Controls.Add(this.tagModifyWidget1);
            this.pnl_props.GradientBackground.Color1 = System.Drawing.Color.White;
            this.pnl_props.GradientBackground.Color4 = System.Drawing.Color.White;
            this.pnl_props.Location = new System.Drawing.Point(8, 143);
            this.pnl_props.Name = "pnl_props";
            this.pnl_props.Radius = 24;
            this.pnl_props.Size = new System.Drawing.Size(580, 117);
            // 
            // tagModifyWidget6
            // 
            this.tagModifyWidget6.Location = new System.Drawing.Point(9, 14);
            this.tagModifyWidget6.Name = "tagModifyWidget6";
            this.tagModifyWidget6.NamePercentSpace = 50D;
            this.tagModifyWidget6.ShowDark = true;
            this.tagModifyWidget6.Size = new System.Drawing.Size(562, 45);
            this.tagModifyWidget6.TabIndex = 6;
            this.tagModifyWidget6.tagName = "TIME_SYNC";
            this.tagModifyWidget6.ValuePercentSpace = 50D;
            // 
            // tmw_manualserver
            // 
            this.tmw_manualserver.Location = new System.Drawing.Point(9, 62);
            this.tmw_manualserver.Name = "tmw_manualserver";
            this.tmw_manualserver.NamePercentSpace = 50D;
            this.tmw_manualserver.ShowDark = true;
            this.tmw_manualserver.Size = new System.Drawing.Size(562, 45);
            this.tmw_manualserver.TabIndex = 1;
            this.tmw_manualserver.tagName = "MANUAL_TIME_SERVER";
            this.tmw_manualserver.ValuePercentSpace = 50D;
            // 
            // tagModifyWidget1
            // 
            this.tagModifyWidget1.Location = new System.Drawing.Point(9, 18);
            this.tagModifyWidget1.Name = "tagModifyWidget1";
            this.tagModifyWidget1.NamePercentSpace = 50D;
            this.tagModifyWidget1.ShowDark = true;
            this.tagModifyWidget1.Size = new System.Drawing.Size(562, 45);
            this.tagModifyWidget1.TabIndex = 0;
            this.tagModifyWidget1.tagName = "TIME_SYNC_USE_MANUAL";
            this.tagModifyWidget1.ValuePercentSpace = 50D;
            // 
            // tmw_interval
            // 
            this.tmw_interval.Location = new System.Drawing.Point(9, 58);
            this.tmw_interval.Name = "tmw_interval";
            this.tmw_interval.NamePercentSpace = 50D;
            this.tmw_interval.ShowDark = true;
            this.tmw_interval.Size = new System.Drawing.Size(562, 45);
            this.tmw_interval.TabIndex = 4;
            this.tmw_interval.tagName = "TIME_SYNC_INTERVAL";
            this.tmw_interval.UnitsPercentSpace = 20D;
            this.tmw_interval.ValuePercentSpace = 30D;
            // 
            // pnl_interval
            // 
            this.pnl_interval.BorderColor = System.Drawing.Color.Black;
            this.pnl_interval.Controls.Add(this.tagModifyWidget6);
            this.pnl_interval.Controls.Add(this.tmw_interval);
            this.pnl_interval.GradientBackground.Color1 = System.Drawing.Color.White;
            this.pnl_interval.GradientBackground.Color4 = System.Drawing.Color.White;
            this.pnl_interval.Location = new System.Drawing.Point(8, 264);
            this.pnl_interval.Name = "pnl_interval";
            this.pnl_interval.Radius = 24;
            this.pnl_interval.Size = new System.Drawing.Size(580, 113);
            // 
            // NetworkTimeScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnl_interval);
            this.Controls.Add(this.pnl_props);
            this.Controls.Add(this.btn_sync);
            this.Controls.Add(this.pnlDateTime);
            this.Name = "NetworkTimeScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlDateTime.ResumeLayout(false);
            this.pnl_props.ResumeLayout(false);
            this.pnl_interval.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
