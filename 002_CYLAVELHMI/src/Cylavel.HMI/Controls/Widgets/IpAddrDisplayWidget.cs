/*
 * Shows a four-part dotted address as a right-aligned name label and four buttons, one per byte,
 * with dot labels between them, and lets the user edit each byte. Setting Addr stores a working
 * copy and a baseline copy, then redraws the buttons. A click on a button, once Init has hooked
 * the clicks, opens the shell editor for that byte, writes back a result in 0..255, redraws and
 * raises OnUserEditedAddr. Changed compares the working copy with the baseline until AddrSaved
 * makes the current value the new baseline. Methods that touch child controls re-invoke themselves
 * on the control's thread when called from another thread.
 */
using System;
using System.Drawing;
using Cylavel.Common;
using Cylavel.HMI.Skin;

namespace Cylavel.HMI.Controls.Widgets
{
    public class IpAddrDisplayWidget : HmiWidget
    {
        // Private Data
        private byte[] m_Addr = null;
        /// <summary>
        /// Baseline for Changed; replaced only by the Addr setter and AddrSaved, never by user
        /// edits.
        /// </summary>
        private byte[] m_InitialAddr = null;
        private string m_Name = null;
        /// <summary>
        /// Also rewritten by UpdateValue on every Addr assignment, so an EnableAddr value set
        /// earlier is overridden.
        /// </summary>
        private bool m_EnableAddr;

        // Events
        public EventHandler OnUserEditedAddr;

        // Designer
        private System.ComponentModel.IContainer components = null;
        private HmiLabel lbName;
        private HmiLabel lbDot1;
        private HmiLabel lbDot2;
        private HmiButton btAddr4;
        private HmiButton btAddr1;
        private HmiLabel lbDot3;
        private HmiButton btAddr2;
        private HmiButton btAddr3;

        /// <summary>
        /// Constructor
        /// </summary>
        public IpAddrDisplayWidget()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the address display.
        /// Hooks up the events. 
        /// </summary>
        /// <param name="name">name of the display</param>
        public void Init(string name)
        {
            // Re-runs Init on the control's thread with the same name, and skips the rest here so
            // the handlers are hooked only once per call.
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<string>(Init), new object[] { name });
                return;
            }

            AddrName = name;
            try
            {
                // Each call adds one handler per button; Close removes one, so Init and Close are
                // meant to be paired.
                btAddr1.Click += new EventHandler(Addr1_Click);
                btAddr2.Click += new EventHandler(Addr2_Click);
                btAddr3.Click += new EventHandler(Addr3_Click);
                btAddr4.Click += new EventHandler(Addr4_Click);
            }
            catch { }
        }

        /// <summary>
        /// Closes the address display.
        /// Un-hooks the events. 
        /// </summary>
        public void Close()
        {
            try
            {
                // A new delegate with the same method and target matches the one added in Init, so
                // -= removes it.
                btAddr1.Click -= new EventHandler(Addr1_Click);
                btAddr2.Click -= new EventHandler(Addr2_Click);
                btAddr3.Click -= new EventHandler(Addr3_Click);
                btAddr4.Click -= new EventHandler(Addr4_Click);
            }
            catch { }
        }

        /// <summary>
        /// BackColor property
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// ForeColor property
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                // Pushes the colour to every child button and label, so the whole widget recolours
                // at once.
                this.btAddr1.ForeColor = this.btAddr2.ForeColor = this.btAddr3.ForeColor = this.btAddr4.ForeColor = value;
                base.ForeColor = lbName.ForeColor = lbDot1.ForeColor = lbDot2.ForeColor = lbDot3.ForeColor = value;
            }
        }

        /// <summary>
        /// Checks if the IP address was changed
        /// </summary>
        public bool Changed
        {
            get
            {
                if (m_Addr == null)
                {
                    return false;
                }
                bool changed = false;
                // Both arrays were cloned from the same source, so they have equal length and
                // indexing the baseline with i stays in range.
                int i = m_Addr.Length;
                // Walks from the last byte down and stops at the first difference, e.g. baseline
                // {192,168,1,10} against {192,168,1,20} returns true at i = 3.
                while (!changed && i-- > 0)
                {
                    changed = m_Addr[i] != m_InitialAddr[i];
                }

                return changed;
            }
        }

        /// <summary>
        /// Gets or sets the IP Address
        /// </summary>
        public byte[] Addr
        {
            get
            {
                // Returns the working array itself, so edits made through the buttons are visible
                // to the holder of this reference.
                return m_Addr;
            }
            set
            {
                // Two separate clones keep the caller's array, the working copy and the baseline
                // independent; the edit buttons change only m_Addr.
                m_Addr = value.Clone() as byte[];
                m_InitialAddr = value.Clone() as byte[];
                UpdateValue();
            }
        }

        /// <summary>
        /// Gets or sets the IP Address display name
        /// </summary>
        public string AddrName
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                UpdateName();
            }
        }

        /// <summary>
        /// Gets or sets if address can be edited
        /// </summary>
        public bool EnableAddr
        {
            get
            {
                return m_EnableAddr;
            }
            set
            {
                m_EnableAddr = value;
                EnableAddrEdit();
            }
        }

        /// <summary>
        /// Called after the address has been saved.
        /// Resets the value to be the saved value
        /// </summary>
        public void AddrSaved()
        {
            // After this, Changed returns false until the user edits a byte again.
            m_InitialAddr = m_Addr.Clone() as byte[];
        }

        /// <summary>
        /// Applies the skin to the widget.
        /// </summary>
        /// <param name="type">Skin to apply</param>
        public void applySkin(SkinType type)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<SkinType>(applySkin), new object[] { type });
                return;
            }
            HmiSkinner.Apply(this, type);
            HmiSkinner.Apply(lbName, type);
            HmiSkinner.Apply(lbDot1, type);
            HmiSkinner.Apply(lbDot2, type);
            HmiSkinner.Apply(lbDot3, type);

            // The address buttons always get the Editable skin, whatever type is passed for the
            // rest of the widget.
            HmiSkinner.Apply(btAddr1, SkinType.Editable);
            HmiSkinner.Apply(btAddr2, SkinType.Editable);
            HmiSkinner.Apply(btAddr3, SkinType.Editable);
            HmiSkinner.Apply(btAddr4, SkinType.Editable);
        }

        /// <summary>
        /// Updates the name of the display.
        /// Shows name.
        /// </summary>
        private void UpdateName()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateName));
                return;
            }

            if (m_Name != null)
            {
                lbName.Text = m_Name;
            }
            else
            {
                lbName.Text = string.Empty;
            }
        }

        /// <summary>
        /// Updates the IP Address displayed.
        /// Shows the values.
        /// </summary>
        private void UpdateValue()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateValue));
                return;
            }

            // Only the first four bytes are shown; a longer array such as a 16-byte one displays
            // bytes 0 to 3, while a null or shorter array blanks and disables all four buttons.
            if (m_Addr != null && m_Addr.Length >= 4)
            {
                btAddr1.Text = m_Addr[0].ToString();
                btAddr2.Text = m_Addr[1].ToString();
                btAddr3.Text = m_Addr[2].ToString();
                btAddr4.Text = m_Addr[3].ToString();
                // Going through the property also updates the buttons' Enabled state via
                // EnableAddrEdit.
                EnableAddr = true;
            }
            else
            {
                btAddr1.Text = string.Empty;
                btAddr2.Text = string.Empty;
                btAddr3.Text = string.Empty;
                btAddr4.Text = string.Empty;
                EnableAddr = false;
            }

            // Forces a repaint so the new button texts appear.
            this.Invalidate();
        }

        /// <summary>
        /// Enable IP address edit.
        /// </summary>
        private void EnableAddrEdit()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(EnableAddrEdit));
                return;
            }

            btAddr1.Enabled = m_EnableAddr;
            btAddr2.Enabled = m_EnableAddr;
            btAddr3.Enabled = m_EnableAddr;
            btAddr4.Enabled = m_EnableAddr;
        }

        //--------------------------------------------------
        // private methods
        //--------------------------------------------------
        private void Addr1_Click(object sender, EventArgs e)
        {
            EditAddr(0);
        }

        private void Addr2_Click(object sender, EventArgs e)
        {
            EditAddr(1);
        }

        private void Addr3_Click(object sender, EventArgs e)
        {
            EditAddr(2);
        }

        private void Addr4_Click(object sender, EventArgs e)
        {
            EditAddr(3);
        }

        /// <summary>
        /// Index is the byte position 0..3 chosen by the click handlers.
        /// </summary>
        private void EditAddr(int index)
        {
            try
            {
                if (index < 4)
                {
                    // The editor is seeded with the current byte and returns an int; any exception
                    // here or below is swallowed and the value is left as it was.
                    int userVal = HmiWidget.Shell.ShowEditor(m_Addr[index]);
                    // A result outside 0..255, for example -1, leaves the byte untouched and
                    // raises no event.
                    if (userVal >= 0 && userVal <= 255)
                    {
                        m_Addr[index] = (byte) userVal;
                        // Refreshes the button text before listeners are told, so handlers of
                        // OnUserEditedAddr see the updated display and array.
                        UpdateValue();
                        // Write event
                        EventsHelper.FireEvent(OnUserEditedAddr, this, EventArgs.Empty);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; child controls go through the base
            // Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 510x52 row: the name label spans x 10 to 240, then 50x50 buttons at x 246,
        /// 314, 383 and 450 with 14-wide dot labels between them; "255" is placeholder text until
        /// UpdateValue runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbName = new HmiLabel();
            this.lbDot1 = new HmiLabel();
            this.lbDot2 = new HmiLabel();
            this.btAddr4 = new HmiButton();
            this.btAddr1 = new HmiButton();
            this.lbDot3 = new HmiLabel();
            this.btAddr2 = new HmiButton();
            this.btAddr3 = new HmiButton();
            this.SuspendLayout();
            // 
            // lbName
            // 
            this.lbName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbName.BackColor = Color.Transparent;
            this.lbName.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbName.ForeColor = Color.White;
            this.lbName.Location = new Point(10, 1);
            this.lbName.MarginLeftRight = 0;
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(230, 50);
            this.lbName.Text = "IP Addr:";
            this.lbName.TextAlignHorizontal = StringAlignment.Far;
            this.lbName.TextAlignVertical = StringAlignment.Center;
            // 
            // lbDot1
            // 
            this.lbDot1.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDot1.BackColor = Color.Transparent;
            this.lbDot1.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbDot1.ForeColor = Color.White;
            this.lbDot1.Location = new Point(298, 1);
            this.lbDot1.MarginLeftRight = 0;
            this.lbDot1.Name = "lbDot1";
            this.lbDot1.Size = new Size(14, 50);
            this.lbDot1.Text = ".";
            this.lbDot1.TextAlignHorizontal = StringAlignment.Center;
            this.lbDot1.TextAlignVertical = StringAlignment.Center;
            // 
            // lbDot2
            // 
            this.lbDot2.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDot2.BackColor = Color.Transparent;
            this.lbDot2.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbDot2.ForeColor = Color.White;
            this.lbDot2.Location = new Point(367, 1);
            this.lbDot2.MarginLeftRight = 0;
            this.lbDot2.Name = "lbDot2";
            this.lbDot2.Size = new Size(14, 50);
            this.lbDot2.Text = ".";
            this.lbDot2.TextAlignHorizontal = StringAlignment.Center;
            this.lbDot2.TextAlignVertical = StringAlignment.Center;
            // 
            // btAddr4
            // 
            this.btAddr4.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btAddr4.DisabledBackColor = Color.Empty;
            this.btAddr4.DisabledColor = Color.Empty;
            this.btAddr4.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btAddr4.ForeColor = Color.White;
            this.btAddr4.Location = new Point(450, 1);
            this.btAddr4.Name = "btAddr4";
            this.btAddr4.Size = new Size(50, 50);
            this.btAddr4.TabIndex = 20;
            this.btAddr4.Text = "255";
            this.btAddr4.TextMarginLeft = 0;
            this.btAddr4.TextMarginRight = 0;
            // 
            // btAddr1
            // 
            this.btAddr1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btAddr1.DisabledBackColor = Color.Empty;
            this.btAddr1.DisabledColor = Color.Empty;
            this.btAddr1.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btAddr1.ForeColor = Color.White;
            this.btAddr1.Location = new Point(246, 1);
            this.btAddr1.Name = "btAddr1";
            this.btAddr1.Size = new Size(50, 50);
            this.btAddr1.TabIndex = 17;
            this.btAddr1.Text = "255";
            this.btAddr1.TextMarginLeft = 0;
            this.btAddr1.TextMarginRight = 0;
            // 
            // lbDot3
            // 
            this.lbDot3.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDot3.BackColor = Color.Transparent;
            this.lbDot3.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbDot3.ForeColor = Color.White;
            this.lbDot3.Location = new Point(435, 0);
            this.lbDot3.MarginLeftRight = 0;
            this.lbDot3.Name = "lbDot3";
            this.lbDot3.Size = new Size(14, 50);
            this.lbDot3.Text = ".";
            this.lbDot3.TextAlignHorizontal = StringAlignment.Center;
            this.lbDot3.TextAlignVertical = StringAlignment.Center;
            // 
            // btAddr2
            // 
            this.btAddr2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btAddr2.DisabledBackColor = Color.Empty;
            this.btAddr2.DisabledColor = Color.Empty;
            this.btAddr2.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btAddr2.ForeColor = Color.White;
            this.btAddr2.Location = new Point(314, 1);
            this.btAddr2.Name = "btAddr2";
            this.btAddr2.Size = new Size(50, 50);
            this.btAddr2.TabIndex = 18;
            this.btAddr2.Text = "255";
            this.btAddr2.TextMarginLeft = 0;
            this.btAddr2.TextMarginRight = 0;
            // 
            // btAddr3
            // 
            this.btAddr3.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btAddr3.DisabledBackColor = Color.Empty;
            this.btAddr3.DisabledColor = Color.Empty;
            this.btAddr3.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btAddr3.ForeColor = Color.White;
            this.btAddr3.Location = new Point(383, 1);
            this.btAddr3.Name = "btAddr3";
            this.btAddr3.Size = new Size(50, 50);
            this.btAddr3.TabIndex = 19;
            this.btAddr3.Text = "255";
            this.btAddr3.TextMarginLeft = 0;
            this.btAddr3.TextMarginRight = 0;
            // 
            // IpAddrDisplayWidget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lbDot1);
            this.Controls.Add(this.lbDot2);
            this.Controls.Add(this.btAddr4);
            this.Controls.Add(this.btAddr1);
            this.Controls.Add(this.lbDot3);
            this.Controls.Add(this.btAddr2);
            this.Controls.Add(this.btAddr3);
            this.Controls.Add(this.lbName);
            this.Name = "IpAddrDisplayWidget";
            this.Size = new Size(510, 52);
            this.ResumeLayout(false);
        }
    }
}
