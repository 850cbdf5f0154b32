/*
 * Shows the low twelve bits of one integer tag, picked by name, as twelve bit widgets laid out in
 * two rows of six under a title and above a Done button. The constructor only stores the tag name,
 * builds the controls and skins them; Initialize later resolves the name through the shell's tag
 * manager, puts the tag's label in the title and binds every widget to that tag with its own bit
 * index. OpenScreen switches all widgets to updating and CloseScreen switches them off, and the
 * Done button simply calls CloseScreen. Each public override first hops onto the UI thread, and
 * each one calls its base method in a finally block so the base step runs even when widget work
 * throws.
 */
namespace Cylavel.HMI.Controls.Screens {
    using System;
    using System.Windows.Forms;
    using Cylavel.HMI.Controls.Widgets;
    using Cylavel.Tags;

    public class SequenceIOBitScreen: HmiSubScreen {
        /// <summary>
        /// Integer tag shared by all twelve widgets; it is assigned only in Initialize, so it stays
        /// null until that lookup succeeds.
        /// </summary>
        private TagInt ioTag;

        #region Screen Accessors
        /// <summary>
        /// Parameter being displayed when opening a screen this way
        /// </summary>
        private string m_ioTagName;
        #endregion

        #region constructors
        /// <summary>
        /// The tag is not looked up here, only its name is kept; the lookup waits for Initialize.
        /// applySkin must run after InitializeComponent because it styles the controls created
        /// there.
        /// </summary>
        public SequenceIOBitScreen (HmiScreen screen, string ioTagName) : base(screen) {
            m_ioTagName = ioTagName;

            InitializeComponent();

            this.applySkin();
        }
        #endregion

        #region public base methods
        /// <summary>
        /// Starts live updating on every bit widget, then lets the base screen finish opening.
        /// </summary>
        public override void OpenScreen () {
            if (this.InvokeRequired) {
                // Invoke runs this same method on the UI thread and blocks the caller until it
                // finishes; the return stops the body from also running on the calling thread.
                this.Invoke(new Cylavel.Common.MethodInvoker(this.OpenScreen));
                return;
            }

            try {
                this.tagBitWidget1.Updating = true;
                this.tagBitWidget1.Updating = true;
                this.tagBitWidget2.Updating = true;
                this.tagBitWidget3.Updating = true;
                this.tagBitWidget4.Updating = true;
                this.tagBitWidget5.Updating = true;
                this.tagBitWidget6.Updating = true;
                this.tagBitWidget7.Updating = true;
                this.tagBitWidget8.Updating = true;
                this.tagBitWidget9.Updating = true;
                this.tagBitWidget10.Updating = true;
                this.tagBitWidget11.Updating = true;
                this.tagBitWidget12.Updating = true;
            }
            catch (Exception err) {
                // A failure here is only logged at Info level; the finally block still opens the
                // base screen, so the screen can appear with some widgets not updating.
                HmiSubScreen.Shell.Log.Info(String.Format("IOBitScreen.OpenScreen exception: {0}", err.Message));
            }
            finally {
                // Runs whether or not setting Updating threw, so the base class always sees the
                // open request.
                base.OpenScreen();
            }
        }

        /// <summary>
        /// Mirror of OpenScreen: stops updating on every widget before the base screen closes, and
        /// is reached both from the shell and from the Done button.
        /// </summary>
        public override void CloseScreen () {
            if (this.InvokeRequired) {
                // Same thread marshalling as OpenScreen; without it the widgets' Updating flags
                // would be changed off the UI thread.
                this.Invoke(new Cylavel.Common.MethodInvoker(this.CloseScreen));
                return;
            }

            try {
                this.tagBitWidget1.Updating = false;
                this.tagBitWidget2.Updating = false;
                this.tagBitWidget3.Updating = false;
                this.tagBitWidget4.Updating = false;
                this.tagBitWidget5.Updating = false;
                this.tagBitWidget6.Updating = false;
                this.tagBitWidget7.Updating = false;
                this.tagBitWidget8.Updating = false;
                this.tagBitWidget9.Updating = false;
                this.tagBitWidget10.Updating = false;
                this.tagBitWidget11.Updating = false;
                this.tagBitWidget12.Updating = false;
            }
            catch (Exception err) {
                // Any exception from the widgets is logged and swallowed, and the message treats
                // it as a repeated close.
                HmiSubScreen.Shell.Log.Info(String.Format("IOBitScreen.CloseScreen already called: {0}", err.Message));
            }
            finally {
                // The base close still runs after a failure, so the screen is closed even if some
                // widgets kept updating.
                base.CloseScreen();
            }
        }

        /// <summary>
        /// Resolves the tag by the stored name and binds the widgets; the title and bit bindings
        /// are only valid after this has run.
        /// </summary>
        public override void Initialize () {
            if (this.InvokeRequired) {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.Initialize));
                return;
            }

            try {
                // Replaces the literal "Done" set in InitializeComponent with the localized text;
                // it comes before the tag lookup, so it is applied even if the lookup fails.
                btDone.Text = Cylavel.Common.Localizer.GetRequiredString("Done");

                // If the lookup throws, or returns null so that reading HmiLabel on the next line
                // throws, control jumps to the catch: the title keeps its "Title" text and none of
                // the widgets are bound, yet base.Initialize still runs.
                ioTag = HmiSubScreen.Shell.TagsManager.FindByName<TagInt>(m_ioTagName);
                lbTitle.Text = ioTag.HmiLabel;

                // Widget N shows bit N-1 of the same tag, so bits 0 to 11 are covered. For
                // example, tagBitWidget7, the first widget of the second row at (19, 183), shows
                // bit 6, and tagBitWidget12 at (519, 183) shows bit 11.
                this.tagBitWidget1.BitTag = ioTag;
                this.tagBitWidget1.Bit = 0;
                this.tagBitWidget2.BitTag = ioTag;
                this.tagBitWidget2.Bit = 1;
                this.tagBitWidget3.BitTag = ioTag;
                this.tagBitWidget3.Bit = 2;
                this.tagBitWidget4.BitTag = ioTag;
                this.tagBitWidget4.Bit = 3;
                this.tagBitWidget5.BitTag = ioTag;
                this.tagBitWidget5.Bit = 4;
                this.tagBitWidget6.BitTag = ioTag;
                this.tagBitWidget6.Bit = 5;
                this.tagBitWidget7.BitTag = ioTag;
                this.tagBitWidget7.Bit = 6;
                this.tagBitWidget8.BitTag = ioTag;
                this.tagBitWidget8.Bit = 7;
                this.tagBitWidget9.BitTag = ioTag;
                this.tagBitWidget9.Bit = 8;
                this.tagBitWidget10.BitTag = ioTag;
                this.tagBitWidget10.Bit = 9;
                this.tagBitWidget11.BitTag = ioTag;
                this.tagBitWidget11.Bit = 10;
                this.tagBitWidget12.BitTag = ioTag;
                this.tagBitWidget12.Bit = 11;
            }
            catch (Exception err) {
                // Logged at Error level, unlike the Info logs in Open and Close, because a failure
                // here leaves the screen without its tag.
                HmiSubScreen.Shell.Log.Error(String.Format("IOBitScreen.Initialize exception: {0}", err.Message));
            }
            finally {
                // Lets the base screen finish initializing even when the tag could not be bound.
                base.Initialize();
            }
        }
        #endregion

        #region private methods
// NOTE: Controls initialized in InitializeComponent() run before the screen overriden Initialize().    
// So, use this method (or others) to initialize texts and tags
        void applySkin () {
            // When no shell is set, skinning is skipped and the controls keep the fonts and
            // colours given in InitializeComponent.
            if (HmiSubScreen.Shell == null) {
                return;
            }

            // The screen itself is skinned first, then the title, the button and each of the
            // twelve widgets with the Regular skin type.
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(lbTitle, SkinType.Regular);
            HmiSkinner.Apply(btDone, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget1, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget2, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget3, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget4, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget5, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget6, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget7, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget8, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget9, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget10, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget11, SkinType.Regular);
            HmiSkinner.Apply(this.tagBitWidget12, SkinType.Regular);
        }
        #endregion

        #region events
        /// <summary>
        /// Handler wired in InitializeComponent; it runs on the UI thread, so CloseScreen's Invoke
        /// branch is not taken here.
        /// </summary>
        private void btDone_Click (object sender, System.EventArgs e) {
            CloseScreen();
        }
        #endregion

        /// <summary>
        /// Builds the layout: a title across the top, two rows of six 43x89 bit widgets spaced 100
        /// pixels apart at y 60 and y 183, and the Done button at the bottom right. No widget is
        /// bound to a tag here; Initialize does that.
        /// </summary>
        private void InitializeComponent () {
            this.btDone = new HmiButton();
            this.lbTitle = new HmiLabel();
            this.tagBitWidget1 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget2 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget3 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget4 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget5 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget6 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget7 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget8 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget9 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget10 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget11 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget12 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            // Layout is suspended while the controls are set up and added, and then resumed at the
            // end.
            this.SuspendLayout();
            // 
            // btDone
            // 
            this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            // The button font is fixed here, and applySkin may change it afterwards when a shell
            // is present.
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(450, 337);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            // Hooks the only user action on this screen, which closes it through CloseScreen.
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbTitle.Location = new System.Drawing.Point(10, 3);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(560, 43);
            // Placeholder text that Initialize replaces with the tag's HmiLabel once the lookup
            // succeeds.
            this.lbTitle.Text = "Title";
            this.lbTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // tagBitWidget1
            // 
            this.tagBitWidget1.Location = new System.Drawing.Point(19, 60);
            this.tagBitWidget1.Name = "tagBitWidget1";
            this.tagBitWidget1.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget1.TabIndex = 89;
            // 
            // tagBitWidget2
            // 
            this.tagBitWidget2.Location = new System.Drawing.Point(119, 60);
            this.tagBitWidget2.Name = "tagBitWidget2";
            this.tagBitWidget2.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget2.TabIndex = 103;
            // 
            // tagBitWidget3
            // 
            this.tagBitWidget3.Location = new System.Drawing.Point(219, 60);
            this.tagBitWidget3.Name = "tagBitWidget3";
            this.tagBitWidget3.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget3.TabIndex = 117;
            // 
            // tagBitWidget4
            // 
            this.tagBitWidget4.Location = new System.Drawing.Point(319, 60);
            this.tagBitWidget4.Name = "tagBitWidget4";
            this.tagBitWidget4.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget4.TabIndex = 118;
            // 
            // tagBitWidget5
            // 
            this.tagBitWidget5.Location = new System.Drawing.Point(419, 60);
            this.tagBitWidget5.Name = "tagBitWidget5";
            this.tagBitWidget5.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget5.TabIndex = 119;
            // 
            // tagBitWidget6
            // 
            this.tagBitWidget6.Location = new System.Drawing.Point(519, 60);
            this.tagBitWidget6.Name = "tagBitWidget6";
            this.tagBitWidget6.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget6.TabIndex = 120;
            // 
            // tagBitWidget7
            // 
            this.tagBitWidget7.Location = new System.Drawing.Point(19, 183);
            this.tagBitWidget7.Name = "tagBitWidget7";
            this.tagBitWidget7.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget7.TabIndex = 121;
            // 
            // tagBitWidget8
            // 
            this.tagBitWidget8.Location = new System.Drawing.Point(119, 183);
            this.tagBitWidget8.Name = "tagBitWidget8";
            this.tagBitWidget8.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget8.TabIndex = 122;
            // 
            // tagBitWidget9
            // 
            this.tagBitWidget9.Location = new System.Drawing.Point(221, 183);
            this.tagBitWidget9.Name = "tagBitWidget9";
            this.tagBitWidget9.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget9.TabIndex = 123;
            // 
            // tagBitWidget10
            // 
            this.tagBitWidget10.Location = new System.Drawing.Point(319, 183);
            this.tagBitWidget10.Name = "tagBitWidget10";
            this.tagBitWidget10.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget10.TabIndex = 124;
            // 
            // tagBitWidget11
            // 
            this.tagBitWidget11.Location = new System.Drawing.Point(419, 183);
            this.tagBitWidget11.Name = "tagBitWidget11";
            this.tagBitWidget11.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget11.TabIndex = 125;
            // 
            // tagBitWidget12
            // 
            this.tagBitWidget12.Location = new System.Drawing.Point(519, 183);
            this.tagBitWidget12.Name = "tagBitWidget12";
            this.tagBitWidget12.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget12.TabIndex = 126;
            // 
            // SequenceIOBitScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // Controls are added from widget 12 down to the button, so the button ends up last in
            // the collection.
            this.Controls.Add(this.tagBitWidget12);
            this.Controls.Add(this.tagBitWidget11);
            this.Controls.Add(this.tagBitWidget10);
            this.Controls.Add(this.tagBitWidget9);
            this.Controls.Add(this.tagBitWidget8);
            this.Controls.Add(this.tagBitWidget7);
            this.Controls.Add(this.tagBitWidget6);
            this.Controls.Add(this.tagBitWidget5);
            this.Controls.Add(this.tagBitWidget4);
            this.Controls.Add(this.tagBitWidget3);
            this.Controls.Add(this.tagBitWidget2);
            this.Controls.Add(this.tagBitWidget1);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.btDone);
            this.Name = "SequenceIOBitScreen";
            // The screen is sized 582 by 390 so the Done button, ending at 570 by 387, fits inside
            // it.
            this.Size = new System.Drawing.Size(582, 390);
            // Passing false resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private HmiButton btDone;
        private HmiLabel lbTitle;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget1;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget2;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget3;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget4;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget5;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget6;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget7;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget8;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget9;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget10;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget11;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget12;
    }
}
