/*
 * Shows one tag as a row of name label, value control and units label, and lets the operator edit
 * the value. Setting tagName before OnInitialize only stores the name. OnInitialize, or any later
 * tagName set, calls assignTag, which looks the tag up through the shell's tag manager, subscribes
 * to its value and property events and fills the labels. ShowDisplayTagType then shows one value
 * control: a plain label, a checkbox for TagBool tags, or a button that opens the shell editor.
 * Tag events reach updateTagInfo, which moves to the UI thread before refreshing text, and the
 * percent-space setters call reflowDisplay to lay the controls out left to right.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using System.Reflection;
using Cylavel.Library.Service;

namespace Cylavel.HMI.Controls.Widgets
{
    public class TagModifyWidget : HmiWidget
    {
        /// <summary>
        /// Null until assignTag first runs, and every method that reads it except
        /// ShowDisplayTagType, the tagName getter and Dispose expects it set.
        /// </summary>
        public ITag myTag;
        /// <summary>
        /// Layout shares of the widget width, kept as fractions from 0 to 1; the percent setters
        /// multiply by 0.01.
        /// </summary>
        private double myValuep;
        private double myLabelp;
        private double myUnitp;
        /// <summary>
        /// Set by OnInitialize; until then the tagName setter only records the name, so the tag
        /// lookup waits for initialization.
        /// </summary>
        private bool myInitialized;
        private string myTagName;
        private bool myReadOnly;
        /// <summary>
        /// When true, a read-only tag shows as a disabled button rather than as a plain label.
        /// </summary>
        private bool myReadOnlyButton;
        private bool myUnitsInsideButton;
        private bool myColorState;
        private System.ComponentModel.IContainer components;
        private HmiLabel lbName;
        private HmiButton btnValue;
        private HmiLabel lblUnits;
        private HmiLabel lbl_Value;
        private HmiCheckbox cb_select;

        public void DebugLog(String str) {
            CylavelServiceLocator.Instance.Logger.Log(Cylavel.Common.Logger.TraceLevel.TRACE_DATA, str);
        }

        /// <summary>
        /// The getter returns the resolved tag's Name, not myTagName, so it reads "No Tag Assigned"
        /// after a set until a lookup succeeds.
        /// </summary>
        public String tagName
        {
            set 
            {
                myTagName = value;
                if (myInitialized) {
                    assignTag(value);
                }
            }
            get 
            {
                if (myTag != null){
                    return myTag.Name;
                }
                return "No Tag Assigned";
            }
        }

        /// <summary>
        /// Only ShowDark changes this; the constructor applies the regular skin without touching
        /// it.
        /// </summary>
        bool useDarkLabels = true;

        /// <summary>
        /// The designer layout is adjusted here: labels and checkbox span the full height from the
        /// top, and the button is centred, e.g. height 50 and button 38 give y = (50 - 38) / 2 = 6.
        /// </summary>
        public TagModifyWidget()
        {
            InitializeComponent();

            this.lbName.Height = this.Height;
            this.lbName.Location = new Point(0,0);

            this.btnValue.Location =  new Point(this.btnValue.Location.X, (this.Height - this.btnValue.Height)/2);
            
            this.lbl_Value.Height = this.Height;
            this.lbl_Value.Location = new Point(this.lbl_Value.Location.X, 0);
            
            this.cb_select.Height = this.Height;
            this.cb_select.Location = new Point(this.cb_select.Location.X, 0);

            this.lblUnits.Height = this.Height;
            this.lblUnits.Location = new Point(this.lblUnits.Location.X, 0);
            applySkin(false);
        }

        public void OnInitialize()
        {
            myInitialized = true;
            if (myTagName != null) {
                assignTag(myTagName);
            }
        }

        /// <summary>
        /// Handlers are removed from the previous tag first, so reassigning does not leave the old
        /// tag calling back into this widget. Any exception from the lookup, subscription or label
        /// setup is caught and shown as "Error &lt;name&gt;" in the name label.
        /// </summary>
        public void assignTag(string tagName)
        {
            //If Tag was assigned, detach handler
            if (this.myTag != null)
            {
                this.myTag.OnTagValueChange -= new EventHandler<TagEventArgs>(tag_OnTagValueChange);
                // Both events use the same handler name; the delegate type picks the TagEventArgs
                // or PropertyEventArgs overload.
                this.myTag.OnTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnTagValueChange);
            }

            try
            {
                this.myTag = HmiSkinner.Shell.TagsManager.FindByName(tagName);

                this.myTag.OnTagValueChange += new EventHandler<TagEventArgs>(tag_OnTagValueChange);
                this.myTag.OnTagPropertyUpdate += new EventHandler<PropertyEventArgs>(tag_OnTagValueChange);

                this.lbName.Text = String.Format("{0}:", myTag.HmiLabel);
                if (myTag.Units == "") {
                    this.lblUnits.Visible = false;
                }
                this.lblUnits.Text = myTag.Units;
                ShowDisplayTagType(myReadOnly,myReadOnlyButton);
            }
            catch (Exception)
            {                
                this.lbName.Text = String.Format("Error {0}", tagName);                
            }
        }

        /// <summary>
        /// Decision table: if the widget or the tag is read-only and ButtonReadOnly is false, a
        /// plain label is shown. Otherwise a TagBool tag gets the checkbox and any other tag gets
        /// the button, disabled when ButtonReadOnly is true. Example: a read-only float tag with
        /// ButtonReadOnly true becomes a disabled button that still shows its value.
        /// </summary>
        public  void ShowDisplayTagType(bool ReadOnly, bool ButtonReadOnly) {            
            //if tag undefined, exit
            if (this.myTag == null) {
                return;
            }
            bool display_tag = ReadOnly || myTag.IsReadOnly;
            if(display_tag && !ButtonReadOnly) {
                this.lbl_Value.Visible = true;                    
                lbl_Value.Text = myTag.HmiValueStr;
                cb_select.Visible = false;
                btnValue.Visible = false;
            } else {
                //Show value as check box if the tag is of type TagBool
                if (this.myTag.TagType == "TagBool") {
                    // The tag state is read by exact comparison with the string "True"; any other
                    // text leaves the box unchecked.
                    this.cb_select.Checked = myTag.ValueStr == "True";
                    this.cb_select.Visible = true;
                    this.lbl_Value.Visible = false;
                    this.btnValue.Visible = false;
                //If it's not boolean, show it as a text button
                } else {
                    this.btnValue.Visible = true;
                    this.btnValue.Enabled = !ButtonReadOnly;
                    this.btnValue.Text = myTag.HmiValueStr;
                    if (UnitsInsideButton) {
                        // The units are appended with one space, e.g. "12.5 mm".
                        this.btnValue.Text =  this.btnValue.Text + " " + myTag.Units;
                    }
                    this.cb_select.Visible = false;
                    this.lbl_Value.Visible = false;
                }
            }
        }

        private void btnValue_Click(object sender, EventArgs e)
        {
            // Whatever string the shell editor returns is written straight into the tag.
            myTag.ValueStr = HmiSkinner.Shell.ShowEditor(myTag);
        }

        private void cb_select_CheckStateChanged(object sender, EventArgs e)
        {
            // Writes the same "True" and "False" strings that the display code compares against.
            myTag.ValueStr = cb_select.Checked ? "True" : "False";
        }

        private void tag_OnTagValueChange(object sender, TagEventArgs e) {
            updateTagInfo();
        }

        private void tag_OnTagValueChange(object sender, PropertyEventArgs e) {
            updateTagInfo();
        }

        //Used to set values from outside thread.
        private void updateTagInfo()
        {
            // Tag events can arrive on a non-UI thread; Invoke re-runs this method on the
            // control's thread, where the else branch does the work.
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(updateTagInfo));
            }
            else
            {
                //Check if the tag is read only, in which case show it as a label.
                if ((myTag.IsReadOnly  || myReadOnly) && !myReadOnlyButton)
                {                    
                    this.lbl_Value.Text = myTag.HmiValueStr;                   
                }
                else
                {
                    //show the new value in the button
                    this.btnValue.Text = myTag.HmiValueStr;
                    if (UnitsInsideButton) {
                        this.btnValue.Text = this.btnValue.Text + " " + myTag.Units;
                    }
                }
                // The checkbox is refreshed on every event, even when it is hidden.
                cb_select.Checked = myTag.ValueStr == "True" ? true : false;
                //Update the tag units if the tag has been changed
                this.lblUnits.Text = myTag.Units;
                
            }
        }

        /// <summary>
        /// Setting this re-evaluates the display at once; with no tag yet, ShowDisplayTagType
        /// returns, and assignTag applies the stored flag later.
        /// </summary>
        public bool ForceReadOnly {
            set {
                myReadOnly = value;
                ShowDisplayTagType(value, myReadOnlyButton);
            }
            get {
                return myReadOnly;
            }
        }

        public bool ForceReadOnlyButton {
            set {
                myReadOnlyButton = value;
                ShowDisplayTagType(myReadOnly, value);
            }
            get {
                return myReadOnlyButton;
            }
        }

        /// <summary>
        /// Changing this only relayouts; the button picks up or drops the units text on the next
        /// value refresh.
        /// </summary>
        public bool UnitsInsideButton {
            set {
                myUnitsInsideButton = value;
                reflowDisplay();
            }
            get {
                return myUnitsInsideButton;
            }
        }

        /// <summary>
        /// E.g. setting 40 stores 0.4, and the getter divides back to 40.
        /// </summary>
        public double ValuePercentSpace {
            set {
                myValuep = value * 0.01;
                reflowDisplay();
            }
            get {
                return myValuep / 0.01;
            }
        }

        public double NamePercentSpace {
            set {
                myLabelp = value * 0.01;
                reflowDisplay();
            }
            get {
                return myLabelp / 0.01;
            }
        }

        public double UnitsPercentSpace {
            set {
                myUnitp = value * 0.01;
                reflowDisplay();
            }
            get {
                return myUnitp / 0.01;
            }
        }

        /// <summary>
        /// Worked example: width 375 with name 40, value 30 and units 20 gives a name label 150 px
        /// at x 0, value controls 112 px (112.5 truncated) at x 150, and units 75 px at x 262. The
        /// label, button and checkbox share one slot, since only one is visible.
        /// </summary>
        private void reflowDisplay()          {
            double p_value = 0, p_label = 0, p_units = 0;
            p_value = myValuep;
            p_label = myLabelp;
            p_units = myUnitp;
            // A total above 100 percent logs a warning and leaves the current layout unchanged.
            // Because each setter reflows, the shares are checked as they are set one by one.
            if ((p_value + p_units + p_label) > 1) {
                this.DebugLog(String.Format("Warning over provisioned on {0}.",tagName));
                return;
            }
            int width = Width;
            this.lbName.Location = new Point(0, 0);
            this.lbName.Width = (int)(width * p_label);
            this.btnValue.Location = new Point(this.lbName.Width, (this.Height - this.btnValue.Height) / 2);
            this.btnValue.Width = (int)(width * p_value);
            this.lbl_Value.Location = new Point(this.lbName.Width, 0);
            this.lbl_Value.Width = this.btnValue.Width;
            this.cb_select.Location = new Point(this.lbName.Width, 0);
            this.cb_select.Width = this.btnValue.Width;
            // The separate units label is shown only when it has a share and the units are not
            // drawn inside the button.
            if ((p_units != 0) && !UnitsInsideButton) {
                this.lblUnits.Visible = true;
                this.lblUnits.Location = new Point(this.btnValue.Width + this.lbName.Width, 0);
                this.lblUnits.Width = (int)(width * p_units);
            } else {
                this.lblUnits.Visible = false;
            }
        }

        /// <summary>
        /// True gives the name, value and units areas distinct solid back colors. The state is kept
        /// so ShowDark can re-apply it after applySkin resets the colors to transparent.
        /// </summary>
        public bool Colorize {
            get {
                return myColorState;
            }
            set {
                if (value) {
                    lbName.BackColor = Color.Red;
                    lbl_Value.BackColor = Color.Green;
                    btnValue.BackColor = Color.Green;
                    lblUnits.BackColor = Color.Blue;
                } else {
                    lbName.BackColor = Color.Transparent;
                    lbl_Value.BackColor = Color.Transparent;
                    btnValue.BackColor = Color.Transparent;
                    lblUnits.BackColor = Color.Transparent;
                }
                myColorState = value;
            }
        }

        public bool ShowDark
        {
            set
            {                
                this.useDarkLabels = value;
                // True passes isBright = true, which selects the Light skin for the labels and
                // checkbox.
                this.applySkin(value);
                //Reapply the color to reflect the label
                this.Colorize = myColorState;
            }
            get 
            {
                return this.useDarkLabels;
            }
        }

        /// <summary>
        /// This has the same skin effect as ShowDark = true, but it leaves useDarkLabels and the
        /// Colorize colors as they were.
        /// </summary>
        public void skinBright() {
            this.applySkin(true);
        }
        // For use when theme changes
        private void applySkin(bool isBright)
        {
            // Order matters: the whole control is skinned first, back colors are then forced
            // transparent, and each child is then re-skinned. The button always gets the Editable
            // skin.
            HmiSkinner.Apply(this, SkinType.Regular);

            BackColor = Color.Transparent;
            this.lbName.BackColor = Color.Transparent;
            this.lbl_Value.BackColor = Color.Transparent;
            this.lblUnits.BackColor = Color.Transparent;
            this.btnValue.BackColor = Color.Transparent;
            this.cb_select.BackColor = Color.Transparent;

            if (isBright) {
                HmiSkinner.Apply(this.lbl_Value, SkinType.Light);
                HmiSkinner.Apply(this.lblUnits, SkinType.Light);
                HmiSkinner.Apply(this.lbName, SkinType.Light);
                HmiSkinner.Apply(cb_select, SkinType.Light);
            } else {
                HmiSkinner.Apply(this.lbl_Value, SkinType.Regular);
                HmiSkinner.Apply(this.lblUnits, SkinType.Regular);
                HmiSkinner.Apply(this.lbName, SkinType.Regular);
                HmiSkinner.Apply(cb_select, SkinType.Regular);
            }
            HmiSkinner.Apply(this.btnValue, SkinType.Editable);
        }       

        public float MeasureString(string text)
        {
            // Width in pixels measured with the skin's list font, not the Tahoma fonts the child
            // controls use.
            Font myFont = new Font(HmiSkinner.Shell.Skin.HmiFontFamily.Name,
                HmiSkinner.Shell.Skin.ListFontSize, FontStyle.Regular);
            Graphics graphics = this.CreateGraphics();
            return graphics.MeasureString(text, myFont).Width;
        }           
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Detaching both handlers keeps a long-lived tag from calling into a disposed control.
            if (disposing && this.myTag != null)
            {
                this.myTag.OnTagValueChange -= new EventHandler<TagEventArgs>(tag_OnTagValueChange);
                this.myTag.OnTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnTagValueChange);
            }
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagModifyWidget));
            this.lbl_Value = new HmiLabel();
            this.lblUnits = new HmiLabel();
            this.btnValue = new HmiButton();
            this.lbName = new HmiLabel();
            this.cb_select = new HmiCheckbox();
            this.SuspendLayout();
            // 
            // lbl_Value
            // 
            this.lbl_Value.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_Value.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbl_Value.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbl_Value.Location = new System.Drawing.Point(167, 0);
            this.lbl_Value.Name = "lbl_Value";
            this.lbl_Value.Size = new System.Drawing.Size(113, 50);
            this.lbl_Value.Text = "Value";
            this.lbl_Value.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbl_Value.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbl_Value.Visible = false;
            // 
            // lblUnits
            // 
            this.lblUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblUnits.Location = new System.Drawing.Point(279, 0);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new System.Drawing.Size(90, 50);
            this.lblUnits.Text = "Units";
            this.lblUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btnValue
            // 
            this.btnValue.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnValue.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnValue.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnValue.DisabledColor = System.Drawing.Color.Empty;
            this.btnValue.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnValue.ForeColor = System.Drawing.Color.White;
            this.btnValue.Location = new System.Drawing.Point(168, 0);
            this.btnValue.Name = "btnValue";
            this.btnValue.Size = new System.Drawing.Size(110, 38);
            this.btnValue.TabIndex = 4;
            this.btnValue.Text = "Units";
            this.btnValue.Visible = false;
            this.btnValue.Click += new System.EventHandler(this.btnValue_Click);
            // 
            // lbName
            // 
            this.lbName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbName.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbName.Location = new System.Drawing.Point(-36, 0);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(200, 50);
            this.lbName.Text = "Name";
            this.lbName.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // cb_select
            // 
            this.cb_select.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cb_select.DisabledBackColor = System.Drawing.Color.Empty;
            this.cb_select.DisabledColor = System.Drawing.Color.Empty;
            this.cb_select.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.cb_select.ForeColor = System.Drawing.Color.White;
            this.cb_select.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("cb_select.ImageCheckedDesignerOnly")));
            this.cb_select.ImageFileChecked = "Icons\\checked.png";
            this.cb_select.ImageFileCheckedDisabled = "Icons\\checked.png";
            this.cb_select.ImageFileUnchecked = "Icons\\unchecked.png";
            this.cb_select.ImageFileUncheckedDisabled = "Icons\\unchecked.png";
            this.cb_select.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("cb_select.ImageUncheckedDesignerOnly")));
            this.cb_select.Location = new System.Drawing.Point(173, 0);
            this.cb_select.Name = "cb_select";
            this.cb_select.Size = new System.Drawing.Size(80, 50);
            this.cb_select.TabIndex = 8;
            this.cb_select.Text = "";
            this.cb_select.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.cb_select.TextMarginLeft = 45;
            this.cb_select.Visible = false;
            this.cb_select.CheckStateChanged += new System.EventHandler(this.cb_select_CheckStateChanged);
            // 
            // TagModifyWidget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblUnits);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbl_Value);
            this.Controls.Add(this.btnValue);
            this.Controls.Add(this.cb_select);
            this.Name = "TagModifyWidget";
            this.Size = new System.Drawing.Size(375, 50);
            this.ResumeLayout(false);

        }
    }
}
