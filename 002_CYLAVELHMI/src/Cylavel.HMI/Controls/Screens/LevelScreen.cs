/*
 * Shows and edits one level's settings by binding on-screen controls to tags from
 * Shell.TagsManager. Initialize looks up the tags and localizes the captions. OpenScreen copies
 * the current tag values into the controls and then subscribes to value changes, and CloseScreen
 * unsubscribes, so Initialize must run before the first OpenScreen. User actions write directly to
 * tags: the Enable label or checkbox flips a bool tag, the number button stores the editor's
 * result, and Done writes APPLY to the command tag. The Edit and step buttons open hidden
 * sub-screens created in the constructor, and most methods that touch controls first re-invoke
 * themselves on the UI thread.
 */
using System;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Tags;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
   /// <summary>
    /// Level Screen
    /// </summary>
    public partial class LevelScreen : HmiSubScreen
    {
        #region Fields (8) 

        /// <summary>
        /// These tag fields stay null until Initialize finds them by name, so any Update or Toggle
        /// call made before then throws.
        /// </summary>
        private Cylavel.Tags.TagInt levelNumber;
        private Cylavel.Tags.TagBool statusBlock1Enable;
        private Cylavel.Tags.TagBool statusBlock2Enable;
        private Cylavel.Tags.TagEnum levelStepType;
        /// <summary>
        /// Command tag looked up as LEVEL_CONFIG_CONTROL; only btDone_Click writes to it.
        /// </summary>
        private Cylavel.Tags.TagEnum levelCmd; 
        
        /// <summary>
        /// The two bit screens are added to the parent screen's Controls, not to this control, so
        /// they are siblings of this screen that start out hidden.
        /// </summary>
        private LevelIOBitScreen statusBlock1BitScreen; 
        private LevelIOBitScreen statusBlock2BitScreen;
        /// <summary>
        /// Unlike the bit screens, the step screen is a child of this control and is placed at this
        /// control's own Location value.
        /// </summary>
        private LevelStepScreen stepScreen;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// ctor
        /// </summary>
        public LevelScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            // Each bit screen gets the name of the status-block value tag it edits; both
            // sub-screens start hidden and are shown by the Edit buttons.
            statusBlock1BitScreen = new LevelIOBitScreen(screen,"LEVEL_STATUS_BLOCK1_VALUE");
            screen.Controls.Add(statusBlock1BitScreen);
            statusBlock1BitScreen.Location = Location;
            statusBlock1BitScreen.Hide();


            statusBlock2BitScreen = new LevelIOBitScreen(screen,"LEVEL_STATUS_BLOCK2_VALUE");
            screen.Controls.Add(statusBlock2BitScreen);
            statusBlock2BitScreen.Location = Location;
            statusBlock2BitScreen.Hide();

            stepScreen = new LevelStepScreen(screen);
            Controls.Add(stepScreen);
            stepScreen.Location = Location;
            stepScreen.Hide();

            // applySkin must run after InitializeComponent, because it styles the designer-created
            // controls.
            applySkin();
        }

        #endregion Constructors 

        #region Methods (23) 

        // Public Methods (3) 

        /// <summary>
        /// Open the screen
        /// </summary>
        public override void OpenScreen()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.OpenScreen));
                return;
            }

            try
            {
                // The displays are refreshed before the handlers are subscribed, so the screen
                // shows current values even if no change event arrives.
                UpdateNumber();
                UpdateStepType();
                UpdateStatusBlock1();
                UpdateStatusBlock2();

                levelNumber.OnTagValueChange          += LevelNumber_OnTagValueChange;
                levelStepType.OnTagValueChange        += LevelStepType_OnTagValueChange;
                statusBlock1Enable.OnTagValueChange   += StatusBlock1Enable_OnTagValueChange;
                statusBlock2Enable.OnTagValueChange   += StatusBlock2Enable_OnTagValueChange;
            }
            catch (Exception ex)
            {
                // If Initialize has not found the tags, the null reference is caught and logged
                // here, and base.OpenScreen still runs in finally.
                Shell.Log.Info(string.Format("LevelScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                base.OpenScreen();
            }
        }
        public override void CloseScreen() {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.CloseScreen));
                return;
            }

            try
            {
                // Removes the same four handlers that OpenScreen added; an exception here is
                // treated as a repeated close and logged at Info level.
                levelNumber.OnTagValueChange          -= LevelNumber_OnTagValueChange;
                levelStepType.OnTagValueChange        -= LevelStepType_OnTagValueChange;
                statusBlock1Enable.OnTagValueChange   -= StatusBlock1Enable_OnTagValueChange;
                statusBlock2Enable.OnTagValueChange   -= StatusBlock2Enable_OnTagValueChange;

            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("LevelScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                // The base close always runs, even when unsubscribing fails.
                base.CloseScreen();
            }
        }
        /// <summary>
        /// Perform any initialize tasks
        /// </summary>
        public override void Initialize() {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.Initialize));
                return;
            }
            try
            {
                // The sub-screens are initialized first so their own tags and captions are ready
                // before they can be opened.
                statusBlock1BitScreen.Initialize();
                statusBlock2BitScreen.Initialize();
                stepScreen.Initialize();

                lbNumber.Text         = Localizer.GetRequiredString("Level");
                lbStatusBlock1.Text   = Localizer.GetRequiredString("StatusBlock1");
                lbStatusBlock1Enable.Text= Localizer.GetRequiredString("Enable");
                btStatusBlock1.Text   = Localizer.GetRequiredString("Edit");
                lbStatusBlock2.Text   = Localizer.GetRequiredString("StatusBlock2");
                lbStatusBlock2Enable.Text= Localizer.GetRequiredString("Enable");
                btStatusBlock2.Text   = Localizer.GetRequiredString("Edit");
                btDone.Text           = Localizer.GetRequiredString("Done");

                // Each lookup returns the tag by its name; the results feed the Update methods and
                // the change subscriptions made in OpenScreen.
                levelNumber = Shell.TagsManager.FindByName<TagInt>("LEVEL_NUMBER");
                levelStepType = Shell.TagsManager.FindByName<TagEnum>("LEVEL_STEP_TYPE");
                statusBlock1Enable = Shell.TagsManager.FindByName<TagBool>("LEVEL_STATUS_BLOCK1_ENABLE");
                statusBlock2Enable = Shell.TagsManager.FindByName<TagBool>("LEVEL_STATUS_BLOCK2_ENABLE");

                levelCmd = Shell.TagsManager.FindByName<TagEnum>("LEVEL_CONFIG_CONTROL");
            }
            catch (Exception ex)
            { 
                // An exception aborts the remaining steps, so tags after the failing line stay
                // unset, but base.Initialize still runs.
                Shell.Log.Error(string.Format("LevelScreen.Initialize exception: {0}", ex.Message));
            }
            finally {
             base.Initialize();
            }
        }

        // Private Methods (7) 

        /// <summary>
        /// Apply skin
        /// </summary>
        private void applySkin()
        {
            // Without a Shell there is nothing to skin, so the designer styling is left as it is.
            if (Shell == null)
            {
                return;
            }
            //bkgd and run def
            HmiSkinner.Apply(this);

            //General
            HmiSkinner.Apply(btDone, SkinType.Regular);

            HmiSkinner.Apply(pnlName, SkinType.Light);
            HmiSkinner.Apply(lbNumber, SkinType.Light);
            HmiSkinner.Apply(btNumber, SkinType.Editable);

            HmiSkinner.Apply(pnlStep, SkinType.Light);
            HmiSkinner.Apply(lbAction, SkinType.Light);
            HmiSkinner.Apply(btStepType, SkinType.Editable);

            HmiSkinner.Apply(pnlStatusBlock1, SkinType.Light);
            HmiSkinner.Apply(lbStatusBlock1Enable, SkinType.Light);
            HmiSkinner.Apply(lbStatusBlock1Enable, SkinType.Light);
            HmiSkinner.Apply(chkStatusBlock1, SkinType.Light);
            HmiSkinner.Apply(btStatusBlock1, SkinType.Light);

            HmiSkinner.Apply(pnlStatusBlock2, SkinType.Light);
            HmiSkinner.Apply(lbStatusBlock2Enable, SkinType.Light);
            HmiSkinner.Apply(lbStatusBlock2Enable, SkinType.Light);
            HmiSkinner.Apply(chkStatusBlock2, SkinType.Light);
            HmiSkinner.Apply(btStatusBlock2, SkinType.Light);
            HmiSkinner.Apply(pnlStep, SkinType.Light);
        }
        /// <summary>
        /// Update number
        /// </summary>
        private void UpdateNumber()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateNumber));
                return;
            }
            // Copies the tag's display string into the button; unlike UpdateStepType, this method
            // has no null check.
            btNumber.Text = levelNumber.HmiValueStr;
        }

        /// <summary>
        /// Update step type
        /// </summary>
        private void UpdateStepType()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateStepType));
                return;
            }

            // If the step type tag was not found, the button keeps its previous text, which is the
            // designer's "Generate" on first use.
            if (levelStepType != null)
            {
                btStepType.Text = levelStepType.HmiValueStr.ToUpper();


            }
        }
        /// <summary>
        /// Update Status Block 1
        /// </summary>
        private void UpdateStatusBlock1()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateStatusBlock1));
                return;
            }
            // The chained assignment drives both controls from the one tag value: for example,
            // false unchecks the box and disables the Edit button.
            btStatusBlock1.Enabled = chkStatusBlock1.Checked = statusBlock1Enable.Value;
        }

        /// <summary>
        /// Toggle Status Block 1 Enable
        /// </summary>
        private void ToggleStatusBlock1Enable()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.ToggleStatusBlock1Enable));
                return;
            }
            // Only the tag is written here; the checkbox and Edit button follow through
            // StatusBlock1Enable_OnTagValueChange while the screen is open.
            statusBlock1Enable.Value = !statusBlock1Enable.Value;
        }
        /// <summary>
        /// Update Status Block 2
        /// </summary>
        private void UpdateStatusBlock2()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateStatusBlock2));
                return;
            }
            // Same as block 1: the tag value sets both the checkbox state and whether Edit is
            // enabled.
            btStatusBlock2.Enabled = chkStatusBlock2.Checked = statusBlock2Enable.Value;
        }

        /// <summary>
        /// Toggle Status Block 2 Enable
        /// </summary>
        private void ToggleStatusBlock2Enable()
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.ToggleStatusBlock2Enable));
                return;
            }
            // Flips the block 2 enable tag; the controls update through the change handler, not
            // here.
            statusBlock2Enable.Value = !statusBlock2Enable.Value;
        }
        // Event Handlers (13) 

        /// <summary>
        /// Level number tag value change event handler
        /// </summary>
        private void LevelNumber_OnTagValueChange(object sender, TagEventArgs e)
        {
            // Tag events may arrive on another thread; UpdateNumber's thread guard moves the work
            // to the UI thread.
            UpdateNumber();
        }

        /// <summary>
        /// Level step type tag value change event handler
        /// </summary>
        private void LevelStepType_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateStepType();
        }

        /// <summary>
        /// StatusBlock1 enable tag value change event handler
        /// </summary>
        private void StatusBlock1Enable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateStatusBlock1();
        }

        /// <summary>
        /// StatusBlock2 enable tag value change event handler
        /// </summary>
        private void StatusBlock2Enable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateStatusBlock2();
        }

        /// <summary>
        /// Step type button click event handler
        /// </summary>
        private void btStepType_Click(object sender, EventArgs e) {
            // Opens the step sub-screen created in the constructor; there is no thread guard here,
            // since the button click comes from the UI.
            stepScreen.OpenScreen();
        }

        /// <summary>
        /// Level number button click event handler
        /// </summary>

        private void btNumber_Click(object sender, EventArgs e)
        {
            // Thread Guard
            if (this.InvokeRequired)
            {
                // Re-invokes with the same sender and arguments through the generic MethodInvoker
                // so the editor opens on the UI thread.
                Invoke(new MethodInvoker<object, EventArgs>(this.btNumber_Click), sender, e);
                return;
            }
            try
            {
                // The editor's returned string is written straight to the tag; any exception from
                // the editor or the assignment is discarded without logging.
                levelNumber.ValueStr = Shell.ShowEditor(levelNumber);
            }
            catch
            {
            }
        }

        /// <summary>
        /// statusBlock1 button click event handler
        /// </summary>
        private void btStatusBlock1_Click(object sender, EventArgs e)
        {
            // Shows the bit screen that was bound to LEVEL_STATUS_BLOCK1_VALUE.
            statusBlock1BitScreen.OpenScreen();
        }
        /// <summary>
        /// statusBlock2 button click event handler
        /// </summary>
        private void btStatusBlock2_Click(object sender, EventArgs e)
        {
            statusBlock2BitScreen.OpenScreen();
        }

        /// <summary>
        /// Done button click event handler
        /// </summary>
        private void btDone_Click(object sender, EventArgs e)
        {
            // Writes APPLY to the command tag before closing, and CloseScreen then drops the tag
            // subscriptions.
            levelCmd.ValueStr = "APPLY";
            CloseScreen();
        }

        /// <summary>
        /// Touching the Enable label toggles the same tag as the checkbox, so both give one toggle
        /// per touch.
        /// </summary>
        private void lbStatusBlock1_OnTouch(object sender, EventArgs e)
        {
            ToggleStatusBlock1Enable();
        }

        /// <summary>
        /// Uses MouseDown rather than the checkbox's own state, so the displayed check mark comes
        /// only from the tag.
        /// </summary>
        private void chkStatusBlock1_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleStatusBlock1Enable();
        }

        /// <summary>
        /// Block 2 counterpart of the label touch: toggles LEVEL_STATUS_BLOCK2_ENABLE.
        /// </summary>
        private void lbStatusBlock2_OnTouch(object sender, EventArgs e)
        {
            ToggleStatusBlock2Enable();
        }

        /// <summary>
        /// Block 2 checkbox press: flips the tag, and the displayed state follows through the
        /// change handler.
        /// </summary>
        private void chkStatusBlock2_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleStatusBlock2Enable();
        }

        #endregion Methods 

    }
}
