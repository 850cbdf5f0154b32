/*
 * Presents a touch sub-screen with three selectable lists: gases taken from double tags in the
 * "PRIGAS" group, two fixed range entries and three fixed valve entries. OpenScreen moves the call
 * to the UI thread, rebuilds every list through Initialize, shows the screen and then runs the
 * base OpenScreen; CloseScreen hides the screen and then runs the base CloseScreen. Each list item
 * is built with the same spacing and gets its fonts and colours from the shell skin through
 * applySkinToListItem. The gas and valve lists, and their framing panels, are resized to fit their
 * items, while the range list keeps its designer size. The Start button only closes the screen.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Tags;
using Cylavel.Common;
using Cylavel.Tags.Concentration;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class MultiCalSetupScreenList : HmiSubScreen
    {
        private bool doSpan = false;
        private bool useRange2 = false;

        private Conc.GasOption gasref = 0;
        private TagDouble target1 = null;
        private TagDouble target2 = null;
        private TagDouble target3 = null;

        /// <summary>
        /// The Start text is replaced after InitializeComponent so the localized string overrides
        /// the designer's "Start", and the skin is applied only once the controls exist.
        /// </summary>
        public MultiCalSetupScreenList()
        {
            InitializeComponent();

            // also update labels
            btStart.Text = Localizer.GetRequiredString("Start");

            applySkin();
        }

        #region  ----- HMI Implementation -----
        public override void OpenScreen()
        {
            // When called off the UI thread, the method re-invokes itself synchronously on the UI
            // thread and returns, so the body runs only on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(OpenScreen));
                return;
            }
            // The finally block makes base.OpenScreen run even if BringToFront or Show throws.
            try
            {
                this.BringToFront();
                Initialize();
                Show();
            }
            finally
            {
                base.OpenScreen();
            }
        }
        public override void CloseScreen()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(CloseScreen));
                return;
            }
            try
            {
                // A failure in Hide is logged at Info level and swallowed, so base.CloseScreen in
                // the outer finally still runs.
                try
                {
                    Hide();
                }
                catch (Exception ex)
                {
                    Shell.Log.Info(string.Format("TargetScreen.CloseScreen already called: {0}", ex.Message));
                }
            }
            finally
            {
                base.CloseScreen();
            }
        }
        #endregion

        private void MultiCalSetupScreen_GotFocus( object sender, EventArgs e )
        {

        }

        #region  ----- Private Methods -----
        private void applySkin()
        {
			// apply the root screen style
			HmiSkinner.Apply( this );
			// The panel and labels get the light skin, while the button keeps the regular skin.
			HmiSkinner.Apply( panelControl, SkinType.Light );
			HmiSkinner.Apply( lbGas, SkinType.Light );
			HmiSkinner.Apply( lbRange, SkinType.Light );
			HmiSkinner.Apply( lbValve, SkinType.Light );
			HmiSkinner.Apply( btStart, SkinType.Regular );
        }

        /// <summary>
        /// Rebuilds all three lists from scratch on every open. Any exception is logged and not
        /// rethrown, so the caller still goes on to Show.
        /// </summary>
        private void Initialize()
        {
            try
            {
                SuspendLayout();

                ClearListBox(listBoxGas);
                ClearListBox(listBoxRange);
                ClearListBox(listBoxValve);

                // Item heights are summed so the list grows to fit every gas. The panel is 6 px
                // taller, which gives the list its 3 px inset on each side; for example, 4 items
                // of 30 px give a 120 px list in a 126 px panel.
                int height = 0;
                // Keeps only TagDouble tags in the PRIGAS group, ordered by HmiLabel. With no
                // match, the list height is 0 and the panel height is 6.
                var list = Shell.TagsManager.Where(t => t.Groups.Contains("PRIGAS") && t is TagDouble).OrderBy(t => t.HmiLabel);
                foreach (var tag in list)
                {
                    TouchListDefaultItemA item = initGas(tag);
                    listBoxGas.Items.Add(item);
                    height += item.Height;                    
                }
                listBoxGas.Height = height;
                pnlGas.Height = height + 6;

                string[] ranges = new string[] {
	                "Range 1",
	                "Range 2"
                };

                // Range items are not added to any height, so listBoxRange keeps its designer size
                // of 150 by 100.
                foreach (string range in ranges)
                {
                    TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxRange);
                    item.IsSelectable = true;
                    item.TextPosition.LeftSpace = 6;
                    item.TextPosition.RightSpace = 6;
                    item.TrimText = true;

                    item.Text = range;

                    applySkinToListItem(item);

                    listBoxRange.Items.Add(item);
                }

                // The gas total must be cleared here, or the valve list would inherit the gas
                // height.
                height = 0;
                string[] valves = new string[] {
	                "Source",
	                "Zero",
	                "Span"
                };

                foreach (string valve in valves)
                {
                    TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxValve);
                    item.IsSelectable = true;
                    item.TextPosition.LeftSpace = 6;
                    item.TextPosition.RightSpace = 6;
                    item.TrimText = true;

                    item.Text = valve;

                    applySkinToListItem(item);

                    listBoxValve.Items.Add(item);
                    height += item.Height;
                }
                listBoxValve.Height = height;
                pnlValve.Height = height + 6;


                // The lists are refreshed only after all items are added. Each list's current
                // SelectedIndex is then passed back to setIndexInRange for the rebuilt items.
                listBoxGas.UpdateList();
                listBoxRange.UpdateList();
                listBoxValve.UpdateList();

                listBoxGas.setIndexInRange(listBoxGas.SelectedIndex);
                listBoxRange.setIndexInRange(listBoxRange.SelectedIndex);
                listBoxValve.setIndexInRange(listBoxValve.SelectedIndex);

                ResumeLayout();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize multi cal setup screen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Each item is disposed before the collection is cleared. The foreach cast throws
        /// InvalidCastException if an item is not a TouchListDefaultItemA.
        /// </summary>
        private void ClearListBox(TouchListBoxA list)
        {
            foreach (TouchListDefaultItemA it in list.Items)
            {
                it.Dispose();
            }
            list.Items.Clear();
        }
        
        /// <summary>
        /// The tag is kept in item.Tag alongside the displayed gas name. A null tag leaves the item
        /// text unset.
        /// </summary>
        private TouchListDefaultItemA initGas(ITag tag)
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxGas);
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.TrimText = true;

            item.Tag = tag;
            if (tag != null)
            {
                item.Text = Conc.GasNameFromTagName(tag.Name);
            }

            applySkinToListItem(item);

            return item;
        }
        
        /// <summary>
        /// Marshals to the UI thread like OpenScreen. The sub-text font is 0.8 of the small list
        /// size, so a size of 20 gives 16. New Font objects are created for each item.
        /// </summary>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }
            
            float subTextRatio = 0.8f;
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subTextRatio, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subTextRatio, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = System.Drawing.StringAlignment.Near;

            // Odd and even rows alternate between the two background colours, while a selected row
            // uses ListBackSelected for both.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        #endregion

        #region  ----- Event Handlers -----
        private void btDone_Click( object sender, EventArgs e )
        {
            CloseScreen();
        }
        #endregion

    }
}
