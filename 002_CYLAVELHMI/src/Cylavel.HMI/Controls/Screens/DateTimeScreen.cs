/*
 * Shows a touch-screen page for viewing and editing the instrument's date and time, choosing a
 * time zone from a list, and toggling automatic daylight-saving adjustment through the platform
 * service. The constructor builds and skins the controls. OnInitialize caches the platform's local
 * zone. OnGotFocus fills the list sorted by display name, marks the cached zone, and subscribes to
 * the INSTRUMENT_TIME tag and the DST checkbox. OnLostFocus undoes that work. Most entry points
 * re-invoke themselves on the UI thread, and selectedIndex is shared between list population, user
 * selection and re-selection after touch or scroll.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;


using System.Runtime.CompilerServices;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class DateTimeScreen : HmiScreen
    {
        /// <summary>
        /// Set in OnInitialize and compared by StandardName in OnGotFocus and SetTimeZone, so
        /// OnInitialize must run before either.
        /// </summary>
        Cylavel.Common.TimeZoneCommon localTZ;
        /// <summary>
        /// Looked up again on each OnGotFocus; its ValueStr feeds the button text and is parsed
        /// when the button is clicked.
        /// </summary>
        Cylavel.Common.ITag instrumentTimeTag;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelCanvas;
        private HmiRoundPanel pnlDateTime;
        private HmiLabel lbDateTime;
        private HmiButton btDateTime;
        private HmiCheckbox cbDST;
        private HmiRoundPanel pnlTimeZone;
        private TouchListBoxA tlTimeZone;
        private HmiPanel panelZones;

        public DateTimeScreen(string title)
            : base(title)
        {
            // Must precede applySkin, which reads the controls this creates.
            InitializeComponent();
            applySkin();

            this.HelpTitle = Localizer.GetRequiredString("DateTimeHelpTitle");
            this.HelpText  = Localizer.GetRequiredString("DateTimeHelp");
        }

        public override void OnInitialize()
        {
            // When called off the UI thread, the call is marshalled through Invoke and this
            // invocation returns, so the body runs once on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lbDateTime.Text = "" + Localizer.GetRequiredString("DateTime");
                cbDST.Text = Localizer.GetRequiredString("AutoUpdateDST");

                localTZ = Shell.Service.Platform.LocalTZInfo();

                // Calling base.OnInitialize in the finally block means it runs even if
                // localization or the platform lookup throws.
                this.Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// A value of -1 means no remembered row; it is not reset between focus cycles.
        /// </summary>
        int selectedIndex = -1;
        
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // The deferred query is evaluated by the foreach below, yielding zones in alphabetical
            // order of DisplayName.
            var sortedTZ = from tz in Shell.Service.Platform.TZList().Cast<TimeZoneCommon>()
                           orderby tz.DisplayName
                           select tz;

            tlTimeZone.SuspendLayout();
            foreach (TimeZoneCommon tz in sortedTZ)
            {
                TouchListDefaultItemA item = initItem(tz);
                
                tlTimeZone.Items.Add(item);

                // If several zones share a StandardName, the last match in sorted order wins; if
                // none match, the previous value is kept.
                if (tz.StandardName.Equals(localTZ.StandardName)) {
                    selectedIndex = item.Index;
                }
            }
            tlTimeZone.UpdateList();
            tlTimeZone.setIndexInRange(selectedIndex);
            tlTimeZone.ResumeLayout();
            tlTimeZone.Show();
            

            try
            {
                // If the lookup or subscription throws, UpdateDST and the checkbox subscription
                // are skipped, but base.OnGotFocus still runs.
                instrumentTimeTag = Shell.TagsManager.FindByName("INSTRUMENT_TIME");
                instrumentTimeTag.OnTagValueChange += new EventHandler<TagEventArgs>(instrumentTimeTag_OnTagValueChange);

                // The checkbox is loaded before its handler is attached, so setting it from the
                // platform value does not call SetAutoDST back.
                UpdateDST();
                cbDST.CheckStateChanged += new EventHandler(cbDST_CheckStateChanged);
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
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Removing a freshly created delegate works because delegate removal matches by
                // target object and method.
                instrumentTimeTag.OnTagValueChange -= new EventHandler<TagEventArgs>(instrumentTimeTag_OnTagValueChange);
                cbDST.CheckStateChanged -= new EventHandler(cbDST_CheckStateChanged);
                
                // Items are disposed and the list emptied so the next OnGotFocus rebuilds it
                // without duplicates.
                foreach (TouchListDefaultItemA item in tlTimeZone.Items)
                    item.Dispose();

                tlTimeZone.Items.Clear();
                tlTimeZone.UpdateList();
                tlTimeZone.Hide();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        public override void RefreshData()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(RefreshData));
                return;
            }

            base.RefreshData();
        }

        private void applySkin()
        {
            // applySkin is called from the constructor; with no Shell, skinning is skipped
            // entirely.
            if (Shell == null)
                return;

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(pnlDateTime, SkinType.Light);
            HmiSkinner.Apply(lbDateTime, SkinType.Light);
            HmiSkinner.Apply(btDateTime, SkinType.Editable);

            HmiSkinner.Apply(pnlTimeZone, SkinType.Light);
            HmiSkinner.Apply(panelZones, SkinType.Regular);
            tlTimeZone.BackColor = Shell.Skin.ListBackground;
            HmiSkinner.Apply(cbDST, SkinType.Light);
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (Shell == null)
                return;

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Each item gets its own Font instances, built from the skin's font family, small list
            // size and style.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 1f, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 1f, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            item.TextPosition.TopSpace = 2;
            item.TextPosition.BottomSpace = 2;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            // BackgroundColor and BackgroundColor2 come from the skin's odd and even row colours;
            // both selected variants use the same selected colour.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        private TouchListDefaultItemA initItem(TimeZoneCommon tz)
        {
            // The zone object is stored in Tag so tlTimeZone_OnSelectedIndexChanged can recover it
            // from the selected row.
            TouchListDefaultItemA item = new TouchListDefaultItemA(tlTimeZone);
            
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = false;
            item.TrimText = true;
            item.Text = tz.DisplayName;
            item.Tag = tz;

            applySkinToListItem(item);
            return item;
        }

        private void UpdateDST()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateDST));
                return;
            }

            // The checkbox reflects the platform's current automatic-DST setting.
            cbDST.Checked = Shell.Service.Platform.GetAutoDST();
        }

        private void SetTimeZone(TimeZoneCommon tz)
        {
            // Does nothing when the chosen zone has the same StandardName as the cached one.
            if (!tz.StandardName.Equals(localTZ.StandardName))
            {
                // The UTC instant is captured before the zone changes and, if the change succeeds,
                // is passed to SetSystemDateTime.
                DateTime dt = DateTime.UtcNow;

                if (Shell.Service.Platform.SetLocalTZ(tz))
                {
                     Shell.Service.Platform.SetSystemDateTime(dt);
                }
                else
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("NotSupported"), Localizer.GetRequiredString("SetTimeZoneNotSupported"), MessageBoxButtons.OK);
                }

                // The cached zone is replaced whether or not the platform accepted the change.
                localTZ = tz;
            }
        }

        private void btDateTime_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btDateTime_Click), sender, e);
                return;
            }

            try
            {
                // The tag string is parsed to a local DateTime, edited, and written back only if
                // the editor returned a different value.
                DateTime currInstrDateTime = Utility.GetLocalDateTimeFromString(this.instrumentTimeTag.ValueStr);

                DateTime newInstrDateTime = Shell.ShowEditor(currInstrDateTime);

                if (currInstrDateTime != newInstrDateTime)
                {
                    if (!Shell.Service.Platform.SetLocalDateTime(newInstrDateTime))
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("NotSupported"), "Set Date/Time feature is not supported.", MessageBoxButtons.OK);
                    }
                }
            }
            catch
            { }
        }

        private void instrumentTimeTag_OnTagValueChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, TagEventArgs>(instrumentTimeTag_OnTagValueChange), sender, e);
                return;
            }

            // The button shows the tag's raw value string, not a reformatted date.
            btDateTime.Text = e.Tag.ValueStr;
        }

        private void cbDST_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(cbDST_CheckStateChanged), sender, e);
                return;
            }

            // The checkbox keeps the user's new state even when the platform reports the setting
            // unsupported.
            if (!Shell.Service.Platform.SetAutoDST(cbDST.Checked))
            {
                Shell.ShowMessageBox(Localizer.GetRequiredString("NotSupported"), Localizer.GetRequiredString("SetDSTNotSupported"), MessageBoxButtons.OK);
            }
        }

        private void tlTimeZone_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(tlTimeZone_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // Negative indexes, meaning no selection, are ignored and leave selectedIndex
            // unchanged.
            if (newIndex < 0) {
                return;
            }

            selectedIndex = newIndex;

            // The zone is applied only when a previous selection existed. For example, oldIndex -1
            // with newIndex 5 just records 5, while oldIndex 5 with newIndex 8 calls SetTimeZone
            // with row 8's zone.
            if (oldIndex >= 0)
            {
                SetTimeZone((TimeZoneCommon)tlTimeZone.Items[newIndex].Tag);
            }
        }

        private void tlTimeZone_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(tlTimeZone_MouseUp), sender, e);
                return;
            }

            // After a touch release, the remembered row is selected again if it is currently
            // visible.
            tlTimeZone.selectIfInView(selectedIndex);
        }

        private void tlTimeZone_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(tlTimeZone_ScrollDecelEnd), sender, e);
                return;
            }

            // After scroll deceleration ends, the remembered row is selected again if it is
            // visible.
            tlTimeZone.selectIfInView(selectedIndex);
        }

        #region UI Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it is non-null; base disposal
            // follows in every case.
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeScreen));
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.pnlDateTime = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btDateTime = new Cylavel.HMI.Controls.HmiButton();
            this.lbDateTime = new Cylavel.HMI.Controls.HmiLabel();
            this.cbDST = new Cylavel.HMI.Controls.HmiCheckbox();
            this.pnlTimeZone = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.tlTimeZone = new Cylavel.HMI.Controls.TouchListBoxA();
            this.panelZones = new Cylavel.HMI.Controls.HmiPanel();
            this.pnlDateTime.SuspendLayout();
            this.pnlTimeZone.SuspendLayout();
            this.panelZones.SuspendLayout();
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
            this.pnlDateTime.Controls.Add(this.btDateTime);
            this.pnlDateTime.Controls.Add(this.lbDateTime);
            this.pnlDateTime.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlDateTime.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlDateTime.Location = new System.Drawing.Point(18, 9);
            this.pnlDateTime.Name = "pnlDateTime";
            this.pnlDateTime.Radius = 24;
            this.pnlDateTime.Size = new System.Drawing.Size(556, 78);
            // 
            // btDateTime
            // 
            this.btDateTime.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDateTime.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDateTime.DisabledColor = System.Drawing.Color.Empty;
            this.btDateTime.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btDateTime.ForeColor = System.Drawing.Color.White;
            this.btDateTime.Location = new System.Drawing.Point(235, 14);
            this.btDateTime.Name = "btDateTime";
            this.btDateTime.Size = new System.Drawing.Size(296, 50);
            this.btDateTime.TabIndex = 3;
            this.btDateTime.Text = "Date / Time";
            this.btDateTime.Click += new System.EventHandler(this.btDateTime_Click);
            // 
            // lbDateTime
            // 
            this.lbDateTime.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbDateTime.BackColor = System.Drawing.Color.Transparent;
            this.lbDateTime.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDateTime.Location = new System.Drawing.Point(56, 24);
            this.lbDateTime.Name = "lbDateTime";
            this.lbDateTime.Size = new System.Drawing.Size(163, 28);
            this.lbDateTime.Text = "Date / Time:";
            this.lbDateTime.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDateTime.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // cbDST
            // 
            this.cbDST.Checked = true;
            this.cbDST.DisabledBackColor = System.Drawing.Color.Empty;
            this.cbDST.DisabledColor = System.Drawing.Color.Empty;
            this.cbDST.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.cbDST.ForeColor = System.Drawing.Color.White;
            this.cbDST.ImageAlignment = BeeMobile.TransparentControls.Alignment.LeftCenter;
            this.cbDST.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("cbDST.ImageCheckedDesignerOnly")));
            this.cbDST.ImageFileChecked = "Icons\\checked.png";
            this.cbDST.ImageFileUnchecked = "Icons\\unchecked.png";
            this.cbDST.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("cbDST.ImageUncheckedDesignerOnly")));
            this.cbDST.Location = new System.Drawing.Point(20, 224);
            this.cbDST.Name = "cbDST";
            this.cbDST.Size = new System.Drawing.Size(515, 52);
            this.cbDST.TabIndex = 10;
            this.cbDST.Text = "Automatically adjust clock for Daylight Savings Time";
            this.cbDST.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.cbDST.TextMarginRight = 45;
            // 
            // pnlTimeZone
            // 
            this.pnlTimeZone.BorderColor = System.Drawing.Color.Black;
            this.pnlTimeZone.Controls.Add(this.cbDST);
            this.pnlTimeZone.Controls.Add(this.panelZones);
            this.pnlTimeZone.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlTimeZone.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlTimeZone.Location = new System.Drawing.Point(18, 102);
            this.pnlTimeZone.Name = "pnlTimeZone";
            this.pnlTimeZone.Radius = 24;
            this.pnlTimeZone.Size = new System.Drawing.Size(556, 281);
            // 
            // tlTimeZone
            // 
            this.tlTimeZone.Location = new System.Drawing.Point(3, 3);
            this.tlTimeZone.Name = "tlTimeZone";
            this.tlTimeZone.Size = new System.Drawing.Size(515, 192);
            this.tlTimeZone.TabIndex = 0;
            this.tlTimeZone.Text = "touchListBoxA1";
            this.tlTimeZone.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.tlTimeZone_OnSelectedIndexChanged);
            this.tlTimeZone.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.tlTimeZone_ScrollDecelEnd);
            this.tlTimeZone.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tlTimeZone_MouseUp);
            // 
            // panelZones
            // 
            this.panelZones.BorderLineSpace = 0;
            this.panelZones.BorderLineWidth = 1;
            this.panelZones.Controls.Add(this.tlTimeZone);
            this.panelZones.Location = new System.Drawing.Point(17, 14);
            this.panelZones.Name = "panelZones";
            this.panelZones.Size = new System.Drawing.Size(521, 198);
            // 
            // DateTimeScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlTimeZone);
            this.Controls.Add(this.pnlDateTime);
            this.Name = "DateTimeScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlDateTime.ResumeLayout(false);
            this.pnlTimeZone.ResumeLayout(false);
            this.panelZones.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
