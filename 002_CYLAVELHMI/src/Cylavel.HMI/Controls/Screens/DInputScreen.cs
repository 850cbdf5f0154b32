/*
 * Shows a touch list of the boolean tags in the "DIN" group, one item per tag with an on/off icon
 * and the tag's label. OnGotFocus rebuilds the list from the shell's tag manager on every visit
 * and subscribes each item to its tag's value changes so the icon follows the input. OnLostFocus
 * unsubscribes, disposes and clears those items. The chosen index lives in a field that outlasts
 * each rebuild and is re-applied after a touch release or the end of a scroll. Most methods first
 * re-run themselves through Invoke when called off the control's thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Tags;
using Cylavel.Common;
namespace Cylavel.HMI.Controls.Screens
{
    public class DInputScreen : HmiScreen
    {
        #region CONST
        /// <summary>
        /// A tag is listed only if its Groups contain this name and it is a TagBool.
        /// </summary>
        const string TagGroup = "DIN";

        #endregion

        #region PROPERTIES

        private System.ComponentModel.IContainer components = null;
        private TouchListBoxA listBoxIO;
        private HmiLabel lbTitle;
        private HmiPanel panelList;

        /// <summary>
        /// Holds the last non-negative index the list reported, and -1 until the first selection.
        /// It is not reset when OnLostFocus clears the items, so the next OnGotFocus can restore
        /// it.
        /// </summary>
        int selectedIndex = -1;
        #endregion

        #region CONSTRUCTORS

        public DInputScreen(string title)
            : base(title)
        {
            InitializeComponent();
            // This must run after InitializeComponent, because it skins lbTitle, panelList and
            // listBoxIO, which are still null before that call.
            applySkin();
            HelpTitle = Localizer.GetRequiredString("DInputHelpTitle");
            HelpText = Localizer.GetRequiredString("DInputHelp");
        }

        #endregion

        #region METHODS

        #region Public

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the re-run call finishes, and the return stops the body from
                // running a second time on the calling thread.
                this.Invoke(new Cylavel.Common.MethodInvoker(OnGotFocus));
                return;
            }

            // load items
            var tagList = from t in HmiScreen.Shell.TagsManager where t.Groups.Contains(TagGroup) && t is TagBool orderby t.HmiLabel select t;

            listBoxIO.Items.Clear();
            listBoxIO.SuspendLayout();

            listBoxIO.Items.Clear();
            
            listBoxIO.SuspendLayout();
            // The LINQ query is deferred, so the tag manager is read here, in HmiLabel order.
            foreach (ITag tag in tagList)
            {
                var tagBool = tag as TagBool;
                if (tagBool != null)
                {
                    var item = initItem(tagBool);
                    listBoxIO.Items.Add(item);
                }
            }

            listBoxIO.UpdateList();
            // This re-applies the index remembered from earlier visits. On the first visit that
            // index is -1.
            listBoxIO.setIndexInRange(selectedIndex);
            listBoxIO.ResumeLayout();

            listBoxIO.Show();

            // The title reflects the rebuilt count. For example, 12 matching tags give "12 Digital
            // Inputs".
            if (listBoxIO.Items.Count == 0)
                lbTitle.Text = "No Digital Inputs detected";
            else
                lbTitle.Text = string.Format("{0} Digital Inputs", listBoxIO.Items.Count.ToString());

            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(OnLostFocus));
                return;
            }
            try
            {
                foreach (TouchListDefaultItemA item in listBoxIO.Items)
                {
                    // This unsubscribes before disposing, so later tag changes no longer reach a
                    // disposed item. A new delegate with the same target and method removes the
                    // one added in initItem.
                    item.OnTagValueChange -= new System.EventHandler<TagEventArgs>(item_OnTagValueChange);
                    item.Dispose();
                }
                listBoxIO.Items.Clear();

                listBoxIO.UpdateList();
                listBoxIO.Hide();
            }
            catch (Exception ex)
            {
                // Errors are only logged. The finally block still calls base.OnLostFocus, so focus
                // handling completes even if cleanup fails.
                HmiScreen.Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }
        #endregion

        #region Private

        #region HMI - Related

        /// <summary>
        /// Applies the skin.
        /// </summary>
        private void applySkin()
        {
            // Without a Shell there is no skin to read, so the controls keep their
            // InitializeComponent settings.
            if (HmiScreen.Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(lbTitle, SkinType.Regular);
            HmiSkinner.Apply(panelList, SkinType.Dark);
            listBoxIO.BackColor = HmiScreen.Shell.Skin.ListBackground;
        }

        /// <summary>
        /// Applies the skin to list item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Each item gets its own pair of fonts, built from the current skin's family, size and
            // styles.
            item.TextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSize, HmiScreen.Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSize, HmiScreen.Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = HmiScreen.Shell.Skin.ListText;
            item.TextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;

            item.TextPosition = new ContentPosition(120, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);

            item.BackgroundColor = HmiScreen.Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = HmiScreen.Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = HmiScreen.Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = HmiScreen.Shell.Skin.ListBackSelected;
        }

        #endregion

        #region Program Methods

        /// <summary>
        /// Initializes the item.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        private TouchListDefaultItemA initItem(TagBool tag)
        {
            // The item is created against listBoxIO, but OnGotFocus still adds it to Items itself.
            TouchListDefaultItemA item = new TouchListDefaultItemA(this.listBoxIO);
            item.IsSelectable = true;

            item.ShowLeftIcon = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = false;
            item.TrimText = true;

            item.Tag = tag;

            // Only an item with a tag gets its label and icon filled in and listens for value
            // changes.
            if (tag != null)
            {
                updateTagInfo(item);
                item.OnTagValueChange += new System.EventHandler<TagEventArgs>(item_OnTagValueChange);
            }

            applySkinToListItem(item);
            return item;
        }

        /// <summary>
        /// Updates the tag info.
        /// </summary>
        /// <param name="item">The item.</param>
        public void updateTagInfo(TouchListDefaultItem item)
        {
            // This can be reached from item_OnTagValueChange on whatever thread raised the tag
            // event, so it marshals to the UI thread first.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(updateTagInfo), item);
                return;
            }

            if (item != null)
            {
                var tag = item.Tag as TagBool;
                if (tag != null)
                {
                    // A true value shows "on_button" and a false value shows "off_button", and the
                    // label is refreshed on each change.
                    item.LeftIcon = tag.Value ? HmiScreen.Shell.GetAlphaImage("on_button") : HmiScreen.Shell.GetAlphaImage("off_button");
                    item.Text = string.Format("{0}", tag.HmiLabel);
                }
            }
        }
        #endregion

        #region Event Handlers

        void item_OnTagValueChange(object sender, TagEventArgs e)
        {
            // The sender is the list item whose tag changed.
            var item = sender as TouchListDefaultItemA;
            if (item != null)
            {
                updateTagInfo(item);
            }
        }


        private void listBoxIO_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(listBoxIO_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // A negative index, such as when the selection is cleared, is ignored so the
            // remembered selection is kept.
            if (newIndex < 0)
                return;

            selectedIndex = newIndex;
        }

        private void listBoxIO_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxIO_MouseUp), sender, e);
                return;
            }
            // After the finger lifts, this re-selects the remembered item, but only if it is
            // currently visible.
            listBoxIO.selectIfInView(selectedIndex);
        }

        private void listBoxIO_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxIO_ScrollDecelEnd), sender, e);
                return;
            }
            // This does the same re-selection once a fling scroll has stopped decelerating.
            listBoxIO.selectIfInView(selectedIndex);
        }

        #endregion

        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. List items are disposed in
            // OnLostFocus.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelList = new HmiPanel();
            this.listBoxIO = new TouchListBoxA();
            this.lbTitle = new HmiLabel();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.Controls.Add(this.listBoxIO);
            this.panelList.Location = new System.Drawing.Point(10, 36);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(577, 345);
            // 
            // listBoxIO
            // 
            this.listBoxIO.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxIO.Location = new System.Drawing.Point(3, 3);
            this.listBoxIO.Name = "listBoxIO";
            this.listBoxIO.Size = new System.Drawing.Size(571, 339);
            this.listBoxIO.TabIndex = 3;
            this.listBoxIO.Text = "touchListBox1";
            this.listBoxIO.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listBoxIO_OnSelectedIndexChanged);
            this.listBoxIO.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxIO_ScrollDecelEnd);
            this.listBoxIO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxIO_MouseUp);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(10, 5);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(415, 34);
            this.lbTitle.Text = "Digital Inputs";
            // 
            // DInputScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.lbTitle);
            this.Name = "DInputScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
