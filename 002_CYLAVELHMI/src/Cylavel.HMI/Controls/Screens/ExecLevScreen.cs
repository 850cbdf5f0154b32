/*
 * A sub-screen that lists level names taken from its parent screen and writes the name the user
 * picks into a level-number tag. It also shows and edits a step-duration tag. Initialize resolves
 * the tags by name, choosing the level tag by ctlType, and must run before OpenScreen, which reads
 * those tags. OpenScreen rebuilds the list, preselects the row that matches the tag's current
 * value and subscribes to duration changes. CloseScreen undoes that by unsubscribing, disposing
 * the items and hiding the list. Each public method and handler first marshals itself onto the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;
using Type = Cylavel.Library.Generation.Type;

namespace Cylavel.HMI.Controls.Screens
{
    public class ExecLevScreen : HmiSubScreen
    {
        #region Constructor / Destructor Methods

        /// <summary>
        /// With no type given, the screen defaults to Type.GEN, so Initialize binds
        /// STEP_EXECLEV_LEVEL_NUMBER and UpdateLevList reads its names from a ConfigSequencesScreen
        /// parent.
        /// </summary>
        public ExecLevScreen(HmiScreen screen)
            : this(screen, Type.GEN)
        {
        }

        /// <summary>
        /// applySkin runs last because it styles the controls that InitializeComponent creates; it
        /// does nothing while Shell is null.
        /// </summary>
        public ExecLevScreen(HmiScreen screen, Type type)
            : base (screen)
        {
            InitializeComponent();        
            ctlType = type;
            applySkin();          
        }

        #endregion 

        #region Public Methods

        /// <summary>
        /// An exception from the list rebuild or the subscription is logged at Info level, and
        /// base.OpenScreen still runs in the finally block.
        /// </summary>
        public override void OpenScreen()
        {           
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {                
                UpdateStepInfo();
                
                // Each OpenScreen adds one handler, which CloseScreen removes, so opens and closes
                // must stay paired to keep a single subscription.
                stepDuration.OnTagValueChange += StepDuration_OnTagValueChange;
            }
            catch (Exception e)
            {
                Shell.Log.Info(string.Format("ExecLevScreen.OpenScreen exception: {0}", e.Message));
            }
            finally
            {
                base.OpenScreen();
            }
        }

        /// <summary>
        /// The handler is detached before the list is torn down, and base.CloseScreen runs even if
        /// a step throws.
        /// </summary>
        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                stepDuration.OnTagValueChange -= StepDuration_OnTagValueChange;

                ClearLevList();
                // The list stays hidden until UpdateLevList calls Show on the next open.
                listBoxLevs.Hide();
            }
            catch (Exception e)
            {
                Shell.Log.Info(string.Format("ExecLevScreen.CloseScreen already called: {0}", e.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        public override void Initialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Initialize));
                return;
            }

            try
            {
                lbDuration.Text = Localizer.GetRequiredString("Duration");
                lbDurationUnits.Text = Localizer.GetRequiredString("Minutes");
                lbStepName.Text = Localizer.GetRequiredString("ExecLev").ToUpper();

                levNumber = Shell.TagsManager.FindByName<TagInt>("LEVEL_NUMBER");

                // Any ctlType other than GEN takes the else branch, which binds
                // EXECLEV_LEVEL_NUMBER and also shortens pnlStep.
                if (ctlType == Type.GEN)
                {
                    execLevNumber = Shell.TagsManager.FindByName<TagInt>("STEP_EXECLEV_LEVEL_NUMBER");
                }
                else // Type.PROC
                {
                    // level list is lower.  So, keep the top label above the list.
                    pnlStep.Height = lbDuration.Location.Y - 1;  

                    execLevNumber = Shell.TagsManager.FindByName<TagInt>("EXECLEV_LEVEL_NUMBER");
                }

                // If any lookup throws, the later fields stay unset and the exception is logged at
                // Error level; base.Initialize still runs.
                stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("ExecLevScreen.Initialize exception: {0}", e.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        #endregion

        #region UI Event Handlers

        /// <summary>
        /// The button text is not set here; writing ValueStr raises the tag's change event, and
        /// StepDuration_OnTagValueChange then refreshes btDuration. If the editor throws, the tag
        /// is left as it was.
        /// </summary>
        private void btStepDuration_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btStepDuration_Click), sender, e);
                return;
            }

            try
            {
                stepDuration.ValueStr = Shell.ShowEditor(stepDuration);
            }
            catch
            {

            }
        }

        /// <summary>
        /// A negative newIndex is ignored, so selectedIndex keeps the last real row. The chosen
        /// item's Text is written into execLevNumber as a string, the reverse of the HmiValueStr
        /// match in UpdateLevList.
        /// </summary>
        private void listBoxLevs_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, int, int>(listBoxLevs_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            
            if (newIndex < 0) return;
            
            // cannot set to "" because selectIfInView() cannot deal with -1.
            selectedIndex = newIndex;

            if (selectedIndex >= 0)
            {
                execLevNumber.ValueStr = ((TouchListDefaultItemA)listBoxLevs.Items[selectedIndex]).Text;
            }
        }

        /// <summary>
        /// After a scroll stops, this re-applies the stored selectedIndex to the list through
        /// selectIfInView.
        /// </summary>
        private void listBoxLevs_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxLevs_ScrollDecelEnd), sender, e);
                return;
            }

            listBoxLevs.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// A finger lift also re-applies the stored selectedIndex through selectIfInView.
        /// </summary>
        private void listBoxLevs_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxLevs_MouseUp), sender, e);
                return;
            }

            listBoxLevs.selectIfInView(selectedIndex);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This styles the panel and labels, makes the duration button editable and gives the list
        /// area a dark skin.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(pnlStep, SkinType.Light);
            HmiSkinner.Apply(lbStepName, SkinType.Light);
            HmiSkinner.Apply(lbDuration, SkinType.Light);
            HmiSkinner.Apply(lbDurationUnits, SkinType.Light);
            HmiSkinner.Apply(btDuration, SkinType.Editable);

            HmiSkinner.Apply(panelList, SkinType.Dark);
            // The list's own background is taken straight from the skin rather than through
            // HmiSkinner.
            listBoxLevs.BackColor = Shell.Skin.ListBackground;
        }

        /// <summary>
        /// Sub text uses 0.8 of the small list font size; a size of 10 gives 8. Rows alternate odd
        /// and even backgrounds, while both selected colours are the same, so a selected row looks
        /// the same on either parity.
        /// </summary>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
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
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// The level name becomes the item's Text, which the selection handler later copies into
        /// the tag.
        /// </summary>
        private TouchListDefaultItemA InitItem(string levName)
        {
            var item = new TouchListDefaultItemA(this.listBoxLevs)
            {
                IsSelectable = true,
                TextPosition = { LeftSpace = 6, RightSpace = 6 },
                ShowSubText = true,
                TrimText = true,
                Text = levName
            };

            applySkinToListItem(item);

            return item;
        }

        /// <summary>
        /// The name source depends on ctlType and, for non-GEN screens, on whether
        /// Configuration.Instance.InstrumentFamily equals "703". Each cast uses "as", so the parent
        /// Screen must be of the matching type.
        /// </summary>
        private void UpdateLevList()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateLevList));
                return;
            }

            // Layout is suspended while the items are disposed and re-added, then resumed once the
            // index is set.
            listBoxLevs.SuspendLayout();

            ClearLevList();

            List<string> levNameList;
            if (ctlType == Type.GEN)
            {
                levNameList = (Screen as ConfigSequencesScreen).levNameList;
            }
            else
            {
                // If this is a 703, I want to use T703 screen.
                // If we're configuring T703's Evelev's then don't want to use a T_Table, not supported by GenerateScreen,
                // but must use the list from the generated T703 type screen.
                if (Configuration.Instance.InstrumentFamily == "703")
                {
                    levNameList = (Screen as GenerateScreenT703).levNameList;
                }
                else
                {
                    levNameList = (Screen as GenerateScreen).levNameList;
                }
            }

            // The index is reset to -1 so that no row is preselected when no name matches. With
            // names ["1","2","3"] and HmiValueStr "2", selectedIndex ends at 1. If names repeat,
            // the last match wins.
            selectedIndex = -1;

            if (levNameList != null)
            {
                foreach (var levName in levNameList)
                {
                    var item = InitItem(levName);

                    listBoxLevs.Items.Add(item);

                    if (execLevNumber != null && execLevNumber.HmiValueStr == levName)
                    {
                        selectedIndex = listBoxLevs.Items.Count - 1;
                    }
                }
            }

            listBoxLevs.UpdateList();
            // Here selectedIndex may still be -1 when nothing matched.
            listBoxLevs.setIndexInRange(selectedIndex);
            listBoxLevs.ResumeLayout();
            listBoxLevs.Show();
        }

        /// <summary>
        /// Items are disposed one by one; the finally block empties the collection even if a
        /// Dispose throws.
        /// </summary>
        private void ClearLevList()
        {
            try
            {
                foreach (TouchListDefaultItemA lev in listBoxLevs.Items)
                {
                    lev.Dispose();
                }
            }
            finally
            {
                listBoxLevs.Items.Clear();
            }
        }

        /// <summary>
        /// The list is rebuilt before the duration text; both calls marshal themselves to the UI
        /// thread.
        /// </summary>
        private void UpdateStepInfo()
        {
            UpdateLevList();
            UpdateDuration();
        }

        private void UpdateDuration()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateDuration));
                return;
            }

            btDuration.Text = stepDuration.HmiValueStr;
        }

        /// <summary>
        /// The tag event may arrive off the UI thread; UpdateDuration marshals itself.
        /// </summary>
        private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        #endregion

        #region Private Technical Methods

        TagInt levNumber;
        /// <summary>
        /// This tag receives the selected level name; which tag it is depends on ctlType.
        /// </summary>
        TagInt execLevNumber;
        TagDouble stepDuration;

        Type ctlType;

        /// <summary>
        /// A value of -1 means no row is selected. UpdateLevList and the selection handler set it,
        /// and the scroll and mouse-up handlers reuse it.
        /// </summary>
        int selectedIndex = -1;        

        #endregion   

        #region Initialize Component

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlStep = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbDurationUnits = new Cylavel.HMI.Controls.HmiLabel();
            this.btDuration = new Cylavel.HMI.Controls.HmiButton();
            this.lbDuration = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStepName = new Cylavel.HMI.Controls.HmiLabel();
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxLevs = new Cylavel.HMI.Controls.TouchListBoxA();
            this.pnlStep.SuspendLayout();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.panelList);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 245);
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDurationUnits.Location = new System.Drawing.Point(324, 189);
            this.lbDurationUnits.Name = "lbDurationUnits";
            this.lbDurationUnits.Size = new System.Drawing.Size(170, 50);
            this.lbDurationUnits.Text = "Minutes";
            this.lbDurationUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDuration
            // 
            this.btDuration.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDuration.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDuration.DisabledColor = System.Drawing.Color.Empty;
            this.btDuration.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDuration.ForeColor = System.Drawing.Color.White;
            this.btDuration.Location = new System.Drawing.Point(193, 189);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new System.Drawing.Size(125, 50);
            this.btDuration.TabIndex = 61;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new System.EventHandler(this.btStepDuration_Click);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = System.Drawing.Color.Transparent;
            this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDuration.Location = new System.Drawing.Point(49, 189);
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new System.Drawing.Size(138, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = System.Drawing.Color.Transparent;
            this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStepName.Location = new System.Drawing.Point(6, 3);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new System.Drawing.Size(93, 30);
            this.lbStepName.Text = "EXECLEV";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxLevs);
            this.panelList.Location = new System.Drawing.Point(102, 7);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(440, 160);
            // 
            // listBoxLevs
            // 
            this.listBoxLevs.Location = new System.Drawing.Point(3, 3);
            this.listBoxLevs.Name = "listBoxLevs";
            this.listBoxLevs.Size = new System.Drawing.Size(434, 154);
            this.listBoxLevs.TabIndex = 1;
            this.listBoxLevs.Text = "touchListBox1";
            this.listBoxLevs.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxLevs_OnSelectedIndexChanged);
            this.listBoxLevs.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxLevs_ScrollDecelEnd);
            this.listBoxLevs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxLevs_MouseUp);
            // 
            // ExecLevScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "ExecLevScreen";
            this.Size = new System.Drawing.Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        private Cylavel.HMI.Controls.HmiRoundPanel pnlStep;
        private Cylavel.HMI.Controls.HmiPanel panelList;
        private TouchListBoxA listBoxLevs;
        private Cylavel.HMI.Controls.HmiLabel lbStepName;
        private Cylavel.HMI.Controls.HmiLabel lbDuration;
        private Cylavel.HMI.Controls.HmiButton btDuration;
        private Cylavel.HMI.Controls.HmiLabel lbDurationUnits;

        #endregion
    }
}
