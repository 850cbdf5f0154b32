/*
 * Shows one tag as a dashboard tile: its value on top, its label below, and a graph icon only when
 * the tag can be plotted. The constructor stores the tag, builds the child controls, applies
 * colours, then fills in the text. Later refreshes come from Update, or from the tag's
 * value-change event once enableTagChangeEvent(true) subscribes. Both paths go through
 * updateTagInfo, which moves itself onto the UI thread. A click on any child control restarts the
 * shell timeout and then raises OnUserSelect.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Library;
using Cylavel.HMI.Controls.Widgets;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    internal class DashWidget : HmiWidget
    {
        private DashboardScreen screen;

        private HmiLabel lbValue;
        private HmiLabel lbName;
        private HmiPictureBox picGraph;


        private ITag tag;

        public EventHandler OnUserSelect;

        public DashWidget(DashboardScreen screen, ITag tag)
        {
            this.screen = screen;
            this.tag = tag;
            // Set before InitializeComponent and applySkin because applySkin reads it to show or
            // hide picGraph.
            IsTagPlottable = tag != null && Shell.IsTagPlottable(tag);

            InitializeComponent();
            applySkin();

            if (tag != null)
                updateTagInfo();
        }

        /// <summary>
        /// With a null tag updateTagInfo is skipped, so the labels keep the designer defaults.
        /// </summary>
        public DashWidget() : this(null, null) { }

        public ITag CylavelTag { get { return tag; } }

        public bool IsTagPlottable { get; private set; }

        public void enableTagChangeEvent(bool enable)
        {
            if (enable)
            {
                tag.OnTagValueChange += new EventHandler<TagEventArgs>(tag_OnTagValueChange);
            }
            else
            {
                // disconnecting the event can cause an exception
                try
                {
                    // Unsubscribing works because a new delegate for the same method and instance
                    // compares equal to the one added.
                    tag.OnTagValueChange -= new EventHandler<TagEventArgs>(tag_OnTagValueChange);
                }
                catch { }
            }
        }

        public void Update()
        {
            updateTagInfo();
        }

        //----- private ---------------------------
        private void applySkin()
        {
            picGraph.Visible = IsTagPlottable;
            picGraph.BackColor = Color.White;

            BackColor = Color.White;

            lbValue.ForeColor = Color.Black;
            lbValue.BackColor = Color.White;

            lbName.ForeColor = Color.White;
            lbName.BackColor = DefaultHmiSkinV2.ZenritroBlue;
        }

        //----- events ---------------------------
        private void tag_OnTagValueChange(object sender, TagEventArgs e)
        {
            updateTagInfo();
        }

        #region Designer Code
        private void updateTagInfo()
        {
            if (InvokeRequired)
            {
                // Runs this method again on the UI thread; the return stops the caller's thread
                // from touching the labels.
                Invoke(new MethodInvoker(updateTagInfo));
                return;
            }

            lbName.Text = tag.HmiLabel;
            // For example, a tag without units shows HmiValueStr alone, while a TagDouble with
            // units shows its EU value and EU units joined by one space.
            if (String.IsNullOrEmpty(tag.Units))
            {
                lbValue.Text = tag.HmiValueStr;
            }
            else
            {
                // the EU (HmiValueStr contains value plus abbreviated units so that is used instead of tag.Units which is just a units string)
                if (tag is TagDouble)
                {
                    lbValue.Text = String.Format("{0} {1}", ((TagDouble)tag).EU.HmiValueStr, ((TagDouble)tag).EU.HmiUnitsStr);
                }
                else if (tag is TagInt)
                {
                    lbValue.Text = String.Format("{0} {1}", ((TagInt)tag).EU.HmiValueStr, ((TagInt)tag).EU.HmiUnitsStr);
                }
                else
                    lbValue.Text = String.Format("{0} {1}", tag.HmiValueStr, tag.Units);
            }
        }

        private void ctl_Click(object sender, EventArgs e)
        {
            try
            {
                Shell.Access.RestartTimeout();
            }
            finally
            {
                // Raised in finally, so the selection still reaches listeners even if
                // RestartTimeout throws.
                EventsHelper.FireEvent(OnUserSelect, this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            var _resources = new System.ComponentModel.ComponentResourceManager(typeof(DashWidget));
            this.lbValue = new Cylavel.HMI.Controls.HmiLabel();
            this.lbName = new Cylavel.HMI.Controls.HmiLabel();
            this.picGraph = new Cylavel.HMI.Controls.HmiPictureBox();
            this.SuspendLayout();
            // 
            // lbValue
            // 
            this.lbValue.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbValue.BackColor = System.Drawing.Color.White;
            this.lbValue.BackColorOpacity = ((byte)(255));
            this.lbValue.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbValue.Location = new System.Drawing.Point(2, 2);
            this.lbValue.Name = "lbValue";
            this.lbValue.Size = new System.Drawing.Size(186, 38);
            this.lbValue.Text = "0";
            this.lbValue.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbValue.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbValue.Click += new System.EventHandler(this.ctl_Click);
            // 
            // lbName
            // 
            this.lbName.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbName.BackColor = System.Drawing.Color.Black;
            this.lbName.BackColorOpacity = ((byte)(255));
            this.lbName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbName.ForeColor = System.Drawing.Color.White;
            this.lbName.Location = new System.Drawing.Point(2, 40);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(186, 38);
            this.lbName.Text = "Concentration";
            this.lbName.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbName.Click += new System.EventHandler(this.ctl_Click);
            // 
            // picGraph
            // 
            this.picGraph.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.picGraph.ImageFile = @"Icons\graph-2x.png";
            this.picGraph.ImageInDesignTimeOnly = ((System.Drawing.Bitmap)(_resources.GetObject("picGraph.ImageInDesignTimeOnly")));
            this.picGraph.Location = new System.Drawing.Point(168, 2);
            this.picGraph.Name = "picGraph";
            this.picGraph.Size = new System.Drawing.Size(20, 20);
            this.picGraph.TabIndex = 4;
            this.picGraph.Text = "";
            this.picGraph.Click += new System.EventHandler(this.ctl_Click);
            // 
            // DashWidget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picGraph);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbValue);
            this.Name = "DashWidget";
            this.Size = new System.Drawing.Size(190, 80);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
