/*
 * Shows one bit of an integer tag as a checkbox with a 1-based bit-number label, and flips that
 * bit when the widget, label or checkbox is clicked. Setting Bit recomputes the mask and refreshes
 * the label and checkbox. Turning Updating on subscribes to the tag's value-change event, so each
 * change re-reads the bit through UpdateValue on the UI thread. BitTag should be assigned before
 * Updating is turned on, because Updating stays false while no tag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Widgets
{
    public class TagBitWidget : HmiWidget
    {
        #region Members
        TagInt m_BitTag;
        int m_Bit;
        /// <summary>
        /// Single-bit mask derived from m_Bit; for example, bit 3 gives 1 &lt;&lt; 3 = 8.
        /// </summary>
        int m_Mask;
        /// <summary>
        /// True only while the handler is registered on m_BitTag's change event.
        /// </summary>
        bool m_Updating;
        private System.ComponentModel.IContainer components;
        private HmiCheckbox chkBit;
        private HmiLabel lbBit;
        #endregion

        #region Constructor
        public TagBitWidget()
        {
            InitializeComponent();
            // Initialises the mask to 1 and the label to "1"; UpdateValue does nothing yet because
            // no tag is set.
            Bit = 0;
            Click += new EventHandler(Control_Click);
            lbBit.Click += new EventHandler(Control_Click);
            chkBit.Click += new EventHandler(Control_Click);
        }
        #endregion

        #region Properties
        #region Data properties
        /// <summary>
        /// Tag associated with bitfield
        /// </summary>
        public TagInt BitTag
        {
            get { return m_BitTag; }
            set
            {
                // Unsubscribes from the old tag, swaps in the new one, then restores the previous
                // Updating state so the handler moves to the new tag; assigning null leaves
                // Updating false.
                bool update = m_Updating;
                Updating = false;
                m_BitTag = value;
                Updating = update;
            }
        }

        /// <summary>
        /// Bit number
        /// </summary>
        public int Bit
        {
            get { return m_Bit; }
            set
            {
                m_Bit = value;
                // C# masks the shift count of an int to five bits, so bit 32 wraps to a mask of 1.
                m_Mask = 1 << m_Bit;
                SetLabel();
                UpdateValue();
            }
        }

        /// <summary>
        /// Bit mask
        /// </summary>
        public int Mask
        {
            get { return m_Mask; }
        }

        public bool Updating
        {
            get { return m_Updating; }
            set
            {
                if (m_BitTag != null)
                {
                    // Remove event handler if already updating
                    if (m_Updating)
                    {
                        // Removing the handler first means that setting Updating to true twice
                        // registers it only once.
                        try
                        {
                            m_BitTag.OnTagValueChange -= new EventHandler<TagEventArgs>(BitTag_OnTagValueChange);
                        }
                        catch
                        {
                        }
                    }

                    m_Updating = value;

                    // Get data and add event handler if intended to update
                    if (m_Updating)
                    {
                        try
                        {
                            // Reads the current value immediately, so the checkbox is correct
                            // before the first change event arrives.
                            UpdateValue();
                            m_BitTag.OnTagValueChange += new EventHandler<TagEventArgs>(BitTag_OnTagValueChange);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    m_Updating = false;
                }
            }
        }
        #endregion

        #region Color properties
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                // Propagates the colour to the label and checkbox as well as to the widget itself.
                base.ForeColor = lbBit.ForeColor = chkBit.ForeColor = value;
            }
        }
        #endregion
		#endregion

		#region UpdateValue	
        /// <summary>
        /// Update boolean value, called from BitTag_OnTagValueChange
        /// </summary>
        public void UpdateValue()
        {
            // Tag events may be raised on another thread; Invoke re-runs this method on the UI
            // thread and waits for it to finish.
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(UpdateValue));
                return;
            }

            if (m_BitTag != null)
            {
                // Checked when the masked bit is set; value 10 with mask 2 gives 10 & 2 = 2, so
                // the box is checked.
                chkBit.Checked = ((m_BitTag.Value & m_Mask) == 0) ? false : true;
            }
        }
        #endregion
        #region Event handlers

        private void BitTag_OnTagValueChange(object sender, TagEventArgs e)
		{
            UpdateValue();
		}

        #endregion
		
        #region Callback functions
        private void SetLabel()
        {
            if (this.InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(SetLabel));
                return;
            }
            
            // Shows the bit number counting from 1, so bit 0 is displayed as "1".
            lbBit.Text = string.Format("{0}", m_Bit + 1);
        }

        void Control_Click(object sender, EventArgs e)
        {
            try
            {
                // Every click restarts the access timeout, even when no tag is assigned.
                Shell.Access.RestartTimeout();
                // XOR flips only the masked bit and writes the result back to the tag; value 5
                // with mask 4 becomes 1.
                if (m_BitTag != null)
                    m_BitTag.Value = m_BitTag.Value ^ m_Mask;
            }
            catch
            {
            }
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagBitWidget));
            this.chkBit = new HmiCheckbox();
            this.lbBit = new HmiLabel();
            this.SuspendLayout();
            // 
            // chkBit
            // 
            this.chkBit.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkBit.DisabledColor = System.Drawing.Color.Empty;
            this.chkBit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkBit.ForeColor = System.Drawing.Color.Transparent;
            this.chkBit.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBit.ImageCheckedDesignerOnly")));
            this.chkBit.ImageFileChecked = "Icons\\checked.png";
            this.chkBit.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkBit.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBit.ImageUncheckedDesignerOnly")));
            this.chkBit.Location = new System.Drawing.Point(3, 30);
            this.chkBit.Name = "chkBit";
            this.chkBit.Size = new System.Drawing.Size(37, 37);
            this.chkBit.TabIndex = 43;
            this.chkBit.Text = "";
            // 
            // lbBit
            // 
            this.lbBit.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbBit.BackColor = System.Drawing.Color.Transparent;
            this.lbBit.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbBit.Location = new System.Drawing.Point(3, 3);
            this.lbBit.MarginLeftRight = 2;
            this.lbBit.MarginTopBottom = 2;
            this.lbBit.Name = "lbBit";
            this.lbBit.Size = new System.Drawing.Size(37, 25);
            this.lbBit.Text = "12";
            this.lbBit.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbBit.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // TagBitWidget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lbBit);
            this.Controls.Add(this.chkBit);
            this.Name = "TagBitWidget";
            this.Size = new System.Drawing.Size(43, 70);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
