/*
 * Shows the low eight bits of a single integer tag, whose name the constructor supplies, as eight
 * bit widgets under a title taken from the tag's HmiLabel. Initialize looks up the tag and binds
 * widget n to bit n-1. OpenScreen turns widget updating on and CloseScreen turns it off, and the
 * Done button closes the screen. As in the other screens, each lifecycle method first marshals to
 * the UI thread, and the base call runs in finally.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public class LevelIOBitScreen : HmiSubScreen
    {
        /// <summary>
        /// Only the name is stored here; the tag lookup waits until Initialize.
        /// </summary>
        public LevelIOBitScreen(HmiScreen screen, string ioTagName)
            : base(screen)
        {
            m_ioTagName = ioTagName;

            InitializeComponent();
            applySkin();
        }

        /// <summary>
        /// Widgets refresh from the tag only while Updating is true, from open until close.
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
                tagBitWidget1.Updating = true;

                tagBitWidget1.Updating = true;
                tagBitWidget2.Updating = true;
                tagBitWidget3.Updating = true;
                tagBitWidget4.Updating = true;
                tagBitWidget5.Updating = true;
                tagBitWidget6.Updating = true;
                tagBitWidget7.Updating = true;
                tagBitWidget8.Updating = true;
            }
            catch (Exception e)
            {
                Shell.Log.Info(string.Format("LevelIOBitScreen.OpenScreen exception: {0}", e.Message));
            }
            finally
            {
                base.OpenScreen();
            }
        }

        /// <summary>
        /// An exception is logged at Info level, and base.CloseScreen still runs.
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
                tagBitWidget1.Updating = false;
                tagBitWidget2.Updating = false;
                tagBitWidget3.Updating = false;
                tagBitWidget4.Updating = false;
                tagBitWidget5.Updating = false;
                tagBitWidget6.Updating = false;
                tagBitWidget7.Updating = false;
                tagBitWidget8.Updating = false;
            }
            catch (Exception e)
            {
                Shell.Log.Info(string.Format("IOBitScreen.CloseScreen already called: {0}", e.Message));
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
                btDone.Text = Localizer.GetRequiredString("Done");

                // If the lookup yields null, reading HmiLabel throws, and all eight widgets stay
                // unbound; the exception is logged at Error level.
                ioTag = Shell.TagsManager.FindByName<TagInt>(m_ioTagName);

                lbTitle.Text = ioTag.HmiLabel;

                // The widgets sit at x 19, 119, 219 and 319, with 1 to 4 at y 60 and 5 to 8 at y
                // 183. Bit 0 is therefore top left and bit 7 bottom right.
                tagBitWidget1.BitTag = ioTag;
                tagBitWidget1.Bit = 0;

                tagBitWidget2.BitTag = ioTag;
                tagBitWidget2.Bit = 1;

                tagBitWidget3.BitTag = ioTag;
                tagBitWidget3.Bit = 2;

                tagBitWidget4.BitTag = ioTag;
                tagBitWidget4.Bit = 3;

                tagBitWidget5.BitTag = ioTag;
                tagBitWidget5.Bit = 4;

                tagBitWidget6.BitTag = ioTag;
                tagBitWidget6.Bit = 5;

                tagBitWidget7.BitTag = ioTag;
                tagBitWidget7.Bit = 6;

                tagBitWidget8.BitTag = ioTag;
                tagBitWidget8.Bit = 7;
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("IOBitScreen.Initialize exception: {0}", e.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(lbTitle, SkinType.Regular);

            HmiSkinner.Apply(btDone, SkinType.Regular);

            HmiSkinner.Apply(tagBitWidget1, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget2, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget3, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget4, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget5, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget6, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget7, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget8, SkinType.Regular);
        }

        /// <summary>
        /// Done only calls CloseScreen, which stops widget updating before the base close.
        /// </summary>
        private void btDone_Click(object sender, EventArgs e)
        {
            CloseScreen();
        }

        #region Technical

        /// <summary>
        /// All eight widgets share this one tag instance.
        /// </summary>
        TagInt ioTag;
        string m_ioTagName;

        #endregion
        #region Initialize Component

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btDone = new Cylavel.HMI.Controls.HmiButton();
            this.lbTitle = new Cylavel.HMI.Controls.HmiLabel();
            this.tagBitWidget1 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget2 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget3 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget4 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget5 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget6 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget7 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget8 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.SuspendLayout();
            // 
            // btDone
            // 
            this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(450, 337);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbTitle.Location = new System.Drawing.Point(10, 3);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(560, 43);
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
            this.tagBitWidget5.Location = new System.Drawing.Point(19, 183);
            this.tagBitWidget5.Name = "tagBitWidget5";
            this.tagBitWidget5.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget5.TabIndex = 119;
            // 
            // tagBitWidget6
            // 
            this.tagBitWidget6.Location = new System.Drawing.Point(119, 183);
            this.tagBitWidget6.Name = "tagBitWidget6";
            this.tagBitWidget6.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget6.TabIndex = 120;
            // 
            // tagBitWidget7
            // 
            this.tagBitWidget7.Location = new System.Drawing.Point(219, 183);
            this.tagBitWidget7.Name = "tagBitWidget7";
            this.tagBitWidget7.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget7.TabIndex = 121;
            // 
            // tagBitWidget8
            // 
            this.tagBitWidget8.Location = new System.Drawing.Point(319, 183);
            this.tagBitWidget8.Name = "tagBitWidget8";
            this.tagBitWidget8.Size = new System.Drawing.Size(43, 89);
            this.tagBitWidget8.TabIndex = 122;
            // 
            // LevelIOBitScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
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
            this.Name = "LevelIOBitScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Cylavel.HMI.Controls.HmiButton btDone;
        private Cylavel.HMI.Controls.HmiLabel lbTitle;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget1;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget2;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget3;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget4;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget5;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget6;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget7;
        private Cylavel.HMI.Controls.Widgets.TagBitWidget tagBitWidget8;

        #endregion

        #endregion
    }
}
