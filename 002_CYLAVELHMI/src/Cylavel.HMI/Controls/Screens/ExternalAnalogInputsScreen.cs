/*
 * Lets an operator pick one of eight external analog input channels, edit that channel's slope,
 * offset and units tags, and watch its live engineering value. OnInitialize fills the touch list
 * with channels 1 to 8. Each selection change rebinds the four tag widgets to that channel's
 * AI_EXTERNAL_CHANNEL_n tags and moves the units-change subscription from the old channel to the
 * new one. When the selected channel's units tag changes, OnTagValueChange copies the new units
 * onto its engineering value, offset and slope tags. Whether the screen may be shown follows the
 * FO_EXT_ANALOG_IN boolean tag, and the lifecycle and event handlers re-invoke themselves on the
 * UI thread before touching controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens {
    public class ExternalAnalogInputsScreen : HmiScreen {
        /// <summary>
        /// Definition for the external Analog input tags
        /// </summary>
        
        private TagEnum tagControl;
        private TagEnum tagState;
        private TagInt tagDownloadPercent;
        private TagString tagAvailableVersion;
        private TagString tagCurrentVersion;
        
        protected override void InitCheckAllowedDefault() {
            // Finds the feature-option tag and subscribes DisplayAllow_TagValueChange so the
            // allowed state is re-evaluated on each change; foExtAnalogIn stays null until this
            // runs, so CheckAllowedDefault depends on it having been called first.
            foExtAnalogIn = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_EXT_ANALOG_IN");
            foExtAnalogIn.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        protected override bool CheckAllowedDefault() {
            // The screen is allowed exactly when the FO_EXT_ANALOG_IN tag's value is true.
            return foExtAnalogIn.Value;
        }

        private TagBool foExtAnalogIn;


        public ExternalAnalogInputsScreen(string title)
            : base(title) {

            // Controls must exist before applySkin styles them.
            InitializeComponent();
            applySkin();
        }

       
        public override void OnInitialize() {
            // A call from another thread is re-posted to the UI thread through Invoke, and the
            // original call returns without doing the work itself.
            if (InvokeRequired) {
                Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
                return;
            }

            try {
                tlb_channel_select.BackColor = HmiScreen.Shell.Skin.ListBackground;
                tlb_channel_select.SuspendLayout();
                // x runs from 1 to 8, giving the items "Channel 1" through "Channel 8", so list
                // index i stands for channel i+1; the selection handler relies on this with its 0
                // to 7 range check.
                for (int x = 1; x < 9; ++x) {
                    TouchListDefaultItem item = new TouchListDefaultItem(tlb_channel_select);
                    item.Text = String.Format("Channel {0}", x);
                    // Sub-text is drawn at 80% of the skin's small list font size, so a 10 pt
                    // small size gives 8 pt.
                    float SmallFont = .8f;
                    item.TextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily,
                                                    HmiScreen.Shell.Skin.ListFontSize,
                                                    HmiScreen.Shell.Skin.ListFontStyle);
                    item.TextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily,
                                                    HmiScreen.Shell.Skin.ListFontSize,
                                                    HmiScreen.Shell.Skin.ListFontStyle);
                    item.TextFontColor = HmiScreen.Shell.Skin.ListText;
                    item.TextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;

                    item.SubTextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily,
                                                HmiScreen.Shell.Skin.ListFontSizeSmall * SmallFont,
                                                HmiScreen.Shell.Skin.ListFontStyle);
                    item.SubTextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily,
                                                HmiScreen.Shell.Skin.ListFontSizeSmall * SmallFont,
                                                HmiScreen.Shell.Skin.ListFontStyle);
                    item.SubTextFontColor = HmiScreen.Shell.Skin.ListText;
                    item.SubTextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;

                    item.TextPosition.TopSpace = 4;
                    item.TextPosition.BottomSpace = 4;
                    item.TextPosition.LeftSpace  = 0;
                    item.TextPosition.RightSpace = 0;

                    item.TextPosition.VerticalAlignment = StringAlignment.Center;
                    item.TextPosition.HorizontalAlignment = StringAlignment.Center;

                    // Odd and even rows alternate background colours, while both selected colours
                    // are the same, so a selected row looks alike whichever row it is.
                    item.BackgroundColor = HmiScreen.Shell.Skin.ListBackOdd;
                    item.BackgroundColor2 = HmiScreen.Shell.Skin.ListBackEven;
                    item.BackgroundColorSelected = HmiScreen.Shell.Skin.ListBackSelected;
                    item.BackgroundColorSelected2 = HmiScreen.Shell.Skin.ListBackSelected;

                    tlb_channel_select.Items.Add(item);
                }

                // The items are pushed to the list's display before the first index is selected,
                // and layout resumes only after the whole batch is in.
                tlb_channel_select.UpdateList();
                tlb_channel_select.setIndexInRange(0);
                
                tlb_channel_select.ResumeLayout();
                tlb_channel_select.Show();
                
                // Visibility checking is set up only after the list is built. If anything above
                // throws, this step is skipped and the error is only logged, but base.OnInitialize
                // still runs from the finally block.
                InitCheckAllowed();
            }


            catch (Exception ex) {
                
                HmiScreen.Shell.Log.Error(String.Format("Failed to initialize {0}: {1}", Title, ex.Message));
            }
            finally {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Nothing screen-specific happens on focus; the override only makes sure the base handling
        /// runs on the UI thread.
        /// </summary>
        public override void OnGotFocus() {
            if(InvokeRequired){
                Invoke(new Cylavel.Common.MethodInvoker(OnGotFocus));
                return;
            }

            try {
               
            }
            finally {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus() {
            if(InvokeRequired){
                Invoke(new Cylavel.Common.MethodInvoker(OnLostFocus));
                return;
            }
            
            try{

            }
            finally {
                base.OnLostFocus();
            }
        }

        private void applySkin() {
            // Skinning needs the shell's skin, so when no shell exists the controls keep their
            // designer look.
            if (HmiScreen.Shell == null) {
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(lbl_config_header, SkinType.Light);
            HmiSkinner.Apply(lbl_conversion, SkinType.Light);
            HmiSkinner.Apply(lbl_channel_selected, SkinType.Regular);
            HmiSkinner.Apply(PNL_cal, SkinType.Light);
            HmiSkinner.Apply(PNL_value, SkinType.Light);
            
            // Apples skin to the Tag widgets
            TMW_units.skinBright();
            TMW_slope.skinBright();
            TMW_offset.skinBright();
            tmw_eng_value.skinBright();
        }
        

        private void tlb_channel_select_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex) {
            if (InvokeRequired) {
                Invoke(new Cylavel.Common.MethodInvoker<object, int, int>(tlb_channel_select_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            
            // Only indices 0 to 7 (channels 1 to 8) are handled; any other index, such as -1 for a
            // cleared selection, leaves the current bindings untouched.
            if(newIndex < 0 || newIndex > 7) { return; }
            
            // The previous channel's units subscription is dropped so that its unit edits stop
            // updating this screen; an out-of-range oldIndex, such as -1, skips this step.
            if ((oldIndex >= 0) && (oldIndex <= 7)) {
                string oldTagName = String.Format("AI_EXTERNAL_CHANNEL_{0}_UNITS", oldIndex + 1);
                ITag oldTag = HmiScreen.Shell.TagsManager.FindByName(oldTagName);
                oldTag.OnTagValueChange -= OnTagValueChange;
            }
            
            // For example, newIndex 4 shows "Channel 5 Settings:" and binds the
            // AI_EXTERNAL_CHANNEL_5 tags.
            lbl_channel_selected.Text = String.Format("Channel {0} Settings:", newIndex + 1);

            // Setup the Tag modification widgets with the true tags
            string tagNameSlope      = String.Format("AI_EXTERNAL_CHANNEL_{0}_SLOPE",      newIndex + 1);
            string tagNameOffset     = String.Format("AI_EXTERNAL_CHANNEL_{0}_OFFSET",     newIndex + 1);
            string tagNameUnits      = String.Format("AI_EXTERNAL_CHANNEL_{0}_UNITS",      newIndex + 1);
            string tagNameEngValue   = String.Format("AI_EXTERNAL_CHANNEL_{0}_ENG_VALUE",  newIndex + 1);
            
            ITag unitsTag = HmiScreen.Shell.TagsManager.FindByName(tagNameUnits);
            // Subscribing to the new channel's units tag lets later unit edits reach
            // OnTagValueChange.
            unitsTag.OnTagValueChange += OnTagValueChange;
            
            // If one assignment throws, the assignments after it are skipped and the exception is
            // only logged.
            try {
                TMW_slope.assignTag(tagNameSlope);
                TMW_offset.assignTag(tagNameOffset);
                TMW_units.assignTag(tagNameUnits);
                tmw_eng_value.assignTag(tagNameEngValue);
            }
            catch(Exception ex) {
                HmiScreen.Shell.Log.Log(ex);
            }
        }

        /// <summary>
        /// Called when the Engineering Unit tag changes. This updates
        /// the units in our three tags that make up the transfer function.
        /// The value of all 3 tags should be in the same units.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTagValueChange(object sender, TagEventArgs e) {
           if (InvokeRequired) {
                Invoke(new Cylavel.Common.MethodInvoker<object, TagEventArgs>(OnTagValueChange), sender, e);
                return;
            }


            // The channel is taken from the list's current selection and not from sender, so the
            // tags updated are always those of the selected channel.
            string tagNameSlope = String.Format("AI_EXTERNAL_CHANNEL_{0}_SLOPE", tlb_channel_select.SelectedIndex + 1);
            string tagNameOffset = String.Format("AI_EXTERNAL_CHANNEL_{0}_OFFSET", tlb_channel_select.SelectedIndex + 1);
            string tagNameEngValue = String.Format("AI_EXTERNAL_CHANNEL_{0}_ENG_VALUE", tlb_channel_select.SelectedIndex + 1);
            string tagNameUnits = String.Format("AI_EXTERNAL_CHANNEL_{0}_UNITS", tlb_channel_select.SelectedIndex + 1);

            ITag itagEngValue = HmiScreen.Shell.TagsManager.FindByName(tagNameEngValue);
            ITag itagUnits = HmiScreen.Shell.TagsManager.FindByName(tagNameUnits);
            ITag itagSlope = HmiScreen.Shell.TagsManager.FindByName(tagNameSlope);
            ITag itagOffset = HmiScreen.Shell.TagsManager.FindByName(tagNameOffset);

            // The units naturally change in the entry fields display
            // The controlling tag values must all be set to the same
            // string as above.
            string newUnits = itagUnits.ValueStr;
            // The engineering value and offset take the raw units, while the slope takes units per
            // volt; for example, units "psi" make the slope show "psi/Volts".
            itagEngValue.Units = newUnits;
            itagOffset.Units = newUnits;
            itagSlope.Units = newUnits + "/" + "Volts";



        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Contained components are released only on an explicit dispose, and base.Dispose runs
            // in both cases.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            this.tlb_channel_select = new TouchListBoxA();
            this.lbl_channel_selected = new HmiLabel();
            this.TMW_slope = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.TMW_offset = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.TMW_units = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmw_eng_value = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.PNL_cal = new HmiRoundPanel();
            this.lbl_config_header = new HmiLabel();
            this.PNL_value = new HmiRoundPanel();
            this.lbl_conversion = new HmiLabel();
            this.PNL_cal.SuspendLayout();
            this.PNL_value.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlb_channel_select
            // 
            this.tlb_channel_select.Location = new System.Drawing.Point(0, 0);
            this.tlb_channel_select.Name = "tlb_channel_select";
            this.tlb_channel_select.Size = new System.Drawing.Size(135, 393);
            this.tlb_channel_select.TabIndex = 2;
            this.tlb_channel_select.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.tlb_channel_select_OnSelectedIndexChanged);
            // 
            // lbl_channel_selected
            // 
            this.lbl_channel_selected.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbl_channel_selected.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbl_channel_selected.Location = new System.Drawing.Point(149, 3);
            this.lbl_channel_selected.Name = "lbl_channel_selected";
            this.lbl_channel_selected.Size = new System.Drawing.Size(429, 34);
            this.lbl_channel_selected.Text = "";
            this.lbl_channel_selected.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // TMW_slope
            // 
            this.TMW_slope.Location = new System.Drawing.Point(10, 47);
            this.TMW_slope.Name = "TMW_slope";
            this.TMW_slope.NamePercentSpace = 30;
            this.TMW_slope.Size = new System.Drawing.Size(375, 50);
            this.TMW_slope.TabIndex = 7;
            this.TMW_slope.UnitsPercentSpace = 35;
            this.TMW_slope.ValuePercentSpace = 25;
            // 
            // TMW_offset
            // 
            this.TMW_offset.Location = new System.Drawing.Point(10, 103);
            this.TMW_offset.Name = "TMW_offset";
            this.TMW_offset.NamePercentSpace = 30;
            this.TMW_offset.Size = new System.Drawing.Size(375, 50);
            this.TMW_offset.TabIndex = 8;
            this.TMW_offset.UnitsPercentSpace = 25;
            this.TMW_offset.ValuePercentSpace = 35;
            // 
            // TMW_units
            // 
            this.TMW_units.Location = new System.Drawing.Point(10, 159);
            this.TMW_units.Name = "TMW_units";
            this.TMW_units.NamePercentSpace = 30;
            this.TMW_units.Size = new System.Drawing.Size(375, 50);
            this.TMW_units.TabIndex = 9;
            this.TMW_units.UnitsPercentSpace = 25;
            this.TMW_units.ValuePercentSpace = 35;
            // 
            // tmw_eng_value
            // 
            this.tmw_eng_value.Location = new System.Drawing.Point(10, 47);
            this.tmw_eng_value.Name = "tmw_eng_value";
            this.tmw_eng_value.NamePercentSpace = 30;
            this.tmw_eng_value.Size = new System.Drawing.Size(375, 50);
            this.tmw_eng_value.TabIndex = 10;
            this.tmw_eng_value.UnitsPercentSpace = 25;
            this.tmw_eng_value.ValuePercentSpace = 35;
            // 
            // PNL_cal
            // 
            this.PNL_cal.Controls.Add(this.lbl_config_header);
            this.PNL_cal.Controls.Add(this.TMW_slope);
            this.PNL_cal.Controls.Add(this.TMW_offset);
            this.PNL_cal.Controls.Add(this.TMW_units);
            this.PNL_cal.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.PNL_cal.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.PNL_cal.Location = new System.Drawing.Point(149, 43);
            this.PNL_cal.Name = "PNL_cal";
            this.PNL_cal.Radius = 15;
            this.PNL_cal.Size = new System.Drawing.Size(395, 221);
            // 
            // lbl_config_header
            // 
            this.lbl_config_header.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbl_config_header.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbl_config_header.Location = new System.Drawing.Point(18, 3);
            this.lbl_config_header.Name = "lbl_config_header";
            this.lbl_config_header.Size = new System.Drawing.Size(367, 38);
            this.lbl_config_header.Text = "Unit Conversion Config";
            // 
            // PNL_value
            // 
            this.PNL_value.Controls.Add(this.lbl_conversion);
            this.PNL_value.Controls.Add(this.tmw_eng_value);
            this.PNL_value.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.PNL_value.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.PNL_value.Location = new System.Drawing.Point(149, 270);
            this.PNL_value.Name = "PNL_value";
            this.PNL_value.Radius = 15;
            this.PNL_value.Size = new System.Drawing.Size(395, 107);
            // 
            // lbl_conversion
            // 
            this.lbl_conversion.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbl_conversion.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbl_conversion.Location = new System.Drawing.Point(18, 3);
            this.lbl_conversion.Name = "lbl_conversion";
            this.lbl_conversion.Size = new System.Drawing.Size(367, 38);
            this.lbl_conversion.Text = "Real Time Conversion";
            // 
            // ExternalAnalogInputsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.PNL_value);
            this.Controls.Add(this.PNL_cal);
            this.Controls.Add(this.lbl_channel_selected);
            this.Controls.Add(this.tlb_channel_select);
            this.Name = "ExternalAnalogInputsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.PNL_cal.ResumeLayout(false);
            this.PNL_value.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// tmw_eng_value sits in PNL_value and the other three tag widgets sit in PNL_cal, so
        /// tmw_eng_value and TMW_slope can share the same location inside their own panels.
        /// </summary>
        private TouchListBoxA tlb_channel_select;
        private HmiLabel lbl_channel_selected;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget TMW_slope;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget TMW_offset;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget TMW_units;
        private Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_eng_value;
        private HmiRoundPanel PNL_cal;
        private HmiRoundPanel PNL_value;
        private HmiLabel lbl_config_header;
        private HmiLabel lbl_conversion;

    }
}
