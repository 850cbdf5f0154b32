/*
 * Shows one sequence step that runs another sequence: a touch list of sequence names taken from
 * the parent screen, and a button that edits the step duration tag. Initialize binds the tags, and
 * the target name tag depends on the type given to the constructor. OpenScreen fills the list and
 * the duration text, then subscribes to duration changes; CloseScreen undoes both. Choosing a list
 * item writes its text into the target tag, and the touch and scroll handlers restore the
 * remembered selection. Each handler first re-invokes itself on the UI thread, and Initialize must
 * run before OpenScreen so that the tag fields are set.
 */
#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.HMI.Controls;
using Type = Cylavel.Library.Generation.Type;
using MethodInvoker = Cylavel.Common.MethodInvoker;
using Cylavel.Tags;

#endregion Using Directives

namespace Cylavel.HMI.Controls.Screens
{
    public class StepExecSeqScreen : HmiSubScreen
    {
        #region Constructors

        /// <summary>
        /// Without an explicit type the screen acts as the sequence-configuration variant.
        /// </summary>
        public StepExecSeqScreen(HmiScreen screen) : this(screen, Type.CONFIG_SEQUENCE)
        {

        }

        public StepExecSeqScreen(HmiScreen screen, Type type)
            : base(screen)
        {
            InitializeComponent();
            ctlType = type;
            // Skinning must follow InitializeComponent because it styles the child controls
            // created there.
            applySkin();
        }
        #endregion Constructors

        #region Private Members

        /// <summary>
        /// Chooses which name tag Initialize binds, which parent screen supplies the names, and
        /// whether the sequence's own name is filtered out of the list.
        /// </summary>
        private Type ctlType;
        private TagString seqName;
        private TagString stepSeqName;
        private TagDouble stepDuration;
        /// <summary>
        /// Index into listBoxSeqs.Items, not into the source name list, because filtered names
        /// shift positions; -1 means nothing is selected.
        /// </summary>
        private int selectedIndex = -1;
        #endregion Private Members

        #region Public Methods

        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
				// If the list or duration update throws, the subscription below is skipped, but
				// base.OpenScreen still runs in the finally block.
				UpdateStepInfo();
				stepDuration.OnTagValueChange +=new System.EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
            }
            catch (System.Exception ex)
            {
                Shell.Log.Info(string.Format("StepExecSeqScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
				// A fresh delegate still removes the handler added in OpenScreen, because delegate
				// equality compares target and method; without this a closed screen would keep
				// reacting to duration changes.
				stepDuration.OnTagValueChange -=new System.EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
                ClearSeqList();
                // Hidden until the next UpdateSeqList calls Show.
                listBoxSeqs.Hide();
            }
            catch (System.Exception ex)
            {
                Shell.Log.Info(string.Format("StepExecSeqScreen.CloseScreen already called: {0}", ex.Message));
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
                lbStepName.Text = Localizer.GetRequiredString("ExecSeq").ToUpper();
                seqName = Shell.TagsManager.FindByName<TagString>("SEQUENCE_NAME");
                
                if (ctlType == Type.CONFIG_SEQUENCE)
                {
                    // Both branches set the same height and differ only in the tag they bind; with
                    // lbDuration at y=189 the panel becomes 188 high, so the duration label,
                    // button and units at y=189 fall below its edge.
                    pnlStep.Height = (lbDuration.Location.Y)- 1; 
                    stepSeqName = Shell.TagsManager.FindByName<TagString>("STEP_EXECSEQ_SEQUENCE_NAME");
                }
                else
                {
                    pnlStep.Height = (lbDuration.Location.Y) - 1;
                    stepSeqName = Shell.TagsManager.FindByName<TagString>("EXECSEQ_SEQUENCE_NAME");
                }
                
                stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");

            }
            catch (System.Exception ex)
            {
                Shell.Log.Error(string.Format("StepExecSeqScreen.Initialize exception: {0}", ex.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void applySkin()
        {
            // Shell can be null, for example in the designer, in which case the controls keep
            // their designer colours.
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
            listBoxSeqs.BackColor = Shell.Skin.ListBackground;
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Sub-text is drawn at 80% of the list font size, e.g. a 15 pt list font gives 12 pt
            // sub-text.
            float smallFraction = 0.8f;

            // New Font objects are created on each call, and selected and unselected text share
            // the same size and style.
            item.TextFont = new System.Drawing.Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new System.Drawing.Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new System.Drawing.Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * smallFraction, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new System.Drawing.Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * smallFraction, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            // Rows alternate between the odd and even colours, while a selected row uses one
            // colour in both slots.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;

            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        private TouchListDefaultItemA InitItem(string seqName)
        {
            // The item is only created against the list; the caller must add it to
            // listBoxSeqs.Items.
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxSeqs);

            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;
            item.Text = seqName;
            applySkinToListItem(item);
            return item;
        }
        /// <summary>
        /// Rebuilds the list from the parent screen's names and selects the entry that equals the
        /// current value of the target tag.
        /// </summary>
        private void UpdateSeqList()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateSeqList));
                return;
            }

            // Clear the list before adding the items
            listBoxSeqs.SuspendLayout();
            // Disposes the previous items before the new ones are added.
            ClearSeqList();

            List<string> seqNameList;
            if (ctlType == Type.CONFIG_SEQUENCE)
            {
                // The parent must be a ConfigSequencesScreen; with any other type the cast gives
                // null and the field access throws, which OpenScreen catches and logs.
                seqNameList = (Screen as ConfigSequencesScreen).seqNameList;
            }
            else
            {
				string instrumentFamily = Configuration.Instance.InstrumentFamily;
                // Family "703" takes its names from GenerateScreenT703, and every other family
                // takes them from GenerateScreen.
                switch (instrumentFamily)
                {
                    case ("703"):
                        seqNameList = (Screen as GenerateScreenT703).seqNameList;
                        break;
                    default:
                        seqNameList = (Screen as GenerateScreen).seqNameList; 
                        break;
                }
            }

            // Reset so that when no item matches the tag value, nothing ends up selected.
            selectedIndex = -1;
            
            if (seqNameList != null)
            {
                foreach (string name in seqNameList)
                {
                    if (name != null)
                    {
                        // In configuration mode the name equal to SEQUENCE_NAME is skipped, and if
                        // that tag was not found no names are added at all; other modes add every
                        // non-null name.
                        if ((ctlType != Type.CONFIG_SEQUENCE) || ((seqName != null) && (name != seqName.ValueStr)))
                        {
                            TouchListDefaultItemA item = InitItem(name);

                            listBoxSeqs.Items.Add(item);

                            // Example: names A, B, C with B filtered out and the tag holding C
                            // gives selectedIndex 1, the position of C in the list.
                            if ((stepSeqName != null) && (stepSeqName.ValueStr == name))
                            {
                                selectedIndex = listBoxSeqs.Items.Count - 1;
                            }
                        }
                    }
                }
            }

            listBoxSeqs.UpdateList();
            // The list's own range handling applies to -1 or any index outside the items.
            listBoxSeqs.setIndexInRange(selectedIndex);
            listBoxSeqs.ResumeLayout();
            listBoxSeqs.Show();
        }

        /// <summary>
        /// Not marshalled itself, so it relies on callers already being on the UI thread.
        /// </summary>
        private void ClearSeqList()
        {
            try
            {
                foreach (TouchListDefaultItemA item in listBoxSeqs.Items)
                {
                    item.Dispose();
                }
            }
            finally
            {
                // Runs in finally so the collection is emptied even if disposing an item throws.
                listBoxSeqs.Items.Clear();
            }
        }

        private void UpdateStepInfo()
        {
            // The list is filled before the duration text, and both read fields bound in
            // Initialize.
            UpdateSeqList();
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
        /// Tag events may arrive on another thread; UpdateDuration marshals itself onto the UI
        /// thread.
        /// </summary>
        private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        #endregion Private Methods

        private void btStepDuration_Click(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, System.EventArgs>(btStepDuration_Click), sender, e);
                return;
            }

            try
            {
                // The editor's returned string is written back to the tag; any exception from the
                // editor or the assignment is swallowed without logging.
                stepDuration.ValueStr = HmiSubScreen.Shell.ShowEditor(stepDuration);
            }
            catch
            {
            }
        }
        
        void listBoxSeqs_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
			if (InvokeRequired)
			{
			Invoke(new MethodInvoker<object, int, int>(listBoxSeqs_OnSelectedIndexChanged), sender, oldIndex, newIndex);
				return;
			}

            // A negative index leaves both the stored selection and the tag unchanged.
            if (newIndex < 0)		// leave on previously selected item
            {
                return;
            }
            
            selectedIndex = newIndex;
            if (selectedIndex >= 0)
            {
                // Writes the item's text rather than an index, so the tag holds the sequence name
                // itself.
                stepSeqName.ValueStr = ((TouchListDefaultItemA)listBoxSeqs.Items[selectedIndex]).Text;
            }
        }

        private void listBoxSeqs_ScrollDecelEnd(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, System.EventArgs>(listBoxSeqs_ScrollDecelEnd), sender, e);
                return;
            }

            // After a fling ends, the remembered selection is selected again if it is currently
            // visible.
            listBoxSeqs.selectIfInView(selectedIndex);
        }

        private void listBoxSeqs_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxSeqs_MouseUp), sender, e);
                return;
            }

            // On touch release the remembered selection is restored in the same way as after
            // scrolling.
            listBoxSeqs.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Cylavel.HMI.Controls.HmiRoundPanel pnlStep;
        private Cylavel.HMI.Controls.HmiButton btDuration;
        private Cylavel.HMI.Controls.HmiLabel lbDuration;
        private Cylavel.HMI.Controls.HmiLabel lbDurationUnits;
        private Cylavel.HMI.Controls.HmiPanel panelList;
        private Cylavel.HMI.Controls.TouchListBoxA listBoxSeqs;
        private Cylavel.HMI.Controls.HmiLabel lbStepName;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {
            this.pnlStep = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStepName = new Cylavel.HMI.Controls.HmiLabel();
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxSeqs = new Cylavel.HMI.Controls.TouchListBoxA();
            this.lbDurationUnits = new Cylavel.HMI.Controls.HmiLabel();
            this.btDuration = new Cylavel.HMI.Controls.HmiButton();
            this.lbDuration = new Cylavel.HMI.Controls.HmiLabel();

            this.pnlStep.SuspendLayout();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.panelList);
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 245);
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
            this.lbStepName.Text = "EXECSEQ";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxSeqs);
            this.panelList.Location = new System.Drawing.Point(102, 7);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(440, 160);
            // 
            // listBoxSeqs
            // 
            this.listBoxSeqs.Location = new System.Drawing.Point(3, 3);
            this.listBoxSeqs.Name = "listBoxSeqs";
            this.listBoxSeqs.Size = new System.Drawing.Size(434, 154);
            this.listBoxSeqs.TabIndex = 1;
            this.listBoxSeqs.Text = "touchListBox1";
            this.listBoxSeqs.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxSeqs_OnSelectedIndexChanged);
            this.listBoxSeqs.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxSeqs_ScrollDecelEnd);
            this.listBoxSeqs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxSeqs_MouseUp);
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
            this.btDuration.TabIndex = 60;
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
            // StepExecSeqScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepExecSeqScreen";
            this.Size = new System.Drawing.Size(561, 245); 
            this.pnlStep.ResumeLayout(false);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
