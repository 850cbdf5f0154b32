/*
 * Shows one gas cylinder's gas name, concentration and units on three buttons, and lets the
 * operator edit each of them. SetCylGasId loads the cylinder's tags into m_CylGas, which every
 * other member reads. While Updating is on, the three tags' change events are hooked, so
 * UpdateValue redraws the buttons on the UI thread. A click passes the matching tag to editTag,
 * which opens the shell's editor, writes a changed value back and raises OnUserEditedCyl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags.CylGas;

namespace Cylavel.HMI.Controls.Widgets
{
    /// <summary>
    /// Gas cylinder row of the cylinder port screen: gas, concentration and units of cylinder n,
    /// each a button that opens the tag's editor. Raises OnUserEditedCyl after an edit.
    /// </summary>
    public class CylGasDisplayWidget : HmiWidget
    {
        /// <summary>
        /// Null until SetCylGasId runs. The button texts, the enable state and the event hooks all
        /// depend on it being loaded and valid.
        /// </summary>
        TagCylGas m_CylGas;
        bool m_Updating;

        public EventHandler OnUserEditedCyl;

        private HmiButton btnGas;
        private HmiButton btnConc;
        private HmiButton btnUnits;

        public CylGasDisplayWidget()
            : base()
        {
            InitializeComponent();

            // The delegate reads m_CylGas at click time, so a click edits whichever cylinder is
            // loaded then. With none loaded, editTag gets null and does nothing.
            this.btnGas.Click += delegate { editTag(m_CylGas == null ? null : m_CylGas.GasName); };
            this.btnConc.Click += delegate { editTag(m_CylGas == null ? null : m_CylGas.Conc); };
            this.btnUnits.Click += delegate { editTag(m_CylGas == null ? null : m_CylGas.Units); };
        }

        #region Visual properties

        /// <summary>
        /// All four gradient stops get the same colour, which gives a flat fill. The getter reads
        /// only btnGas's first stop.
        /// </summary>
        public Color ButtonColor
        {
            get { return btnGas.GradientBackground.Color1; }
            set
            {
                foreach (HmiButton b in new HmiButton[] { btnGas, btnConc, btnUnits })
                {
                    b.GradientBackground.Color1 = b.GradientBackground.Color2 = b.GradientBackground.Color3 = b.GradientBackground.Color4 = value;
                }
            }
        }

        public Color PressedColor
        {
            get { return btnGas.GradientBackgroundPressed.Color1; }
            set
            {
                foreach (HmiButton b in new HmiButton[] { btnGas, btnConc, btnUnits })
                {
                    b.GradientBackgroundPressed.Color1 = b.GradientBackgroundPressed.Color2 = b.GradientBackgroundPressed.Color3 = b.GradientBackgroundPressed.Color4 = value;
                }
            }
        }

        public Color ButtonForeColor
        {
            get { return btnGas.ForeColor; }
            set { btnGas.ForeColor = btnConc.ForeColor = btnUnits.ForeColor = value; }
        }

        #endregion

        /// <summary>
        /// Follows the cylinder's tags while true
        /// </summary>
        public bool Updating
        {
            get { return m_Updating; }
            set
            {
                // Does nothing with no valid cylinder or with no change, so handlers are never
                // added twice. A request to start following an invalid cylinder leaves m_Updating
                // false.
                if (m_CylGas == null || !m_CylGas.IsValid() || m_Updating == value)
                {
                    return;
                }
                m_Updating = value;
                foreach (ITag tag in new ITag[] { m_CylGas.GasName, m_CylGas.Conc, m_CylGas.Units })
                {
                    if (value)
                        tag.OnTagValueChange += tag_OnTagValueChange;
                    else
                        tag.OnTagValueChange -= tag_OnTagValueChange;
                }
                // Subscribing alone shows nothing until the next change, so the buttons are
                // refreshed at once.
                if (value)
                    UpdateValue();
            }
        }

        public void SetCylGasId(string id)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<string>(SetCylGasId), new object[] { id });
                return;
            }

            // Switching off first unhooks the old cylinder's tags before m_CylGas is replaced;
            // otherwise their change events would keep calling into this widget. Restoring the
            // flag afterwards hooks the new tags.
            bool wasUpdating = m_Updating;
            Updating = false;
            m_CylGas = new TagCylGas(Shell.TagsManager, id).Load();
            Updating = wasUpdating;
            // Needed even when Updating was false, because the setter refreshes only when
            // following starts.
            UpdateValue();
        }

        void UpdateValue()
        {
            // Tag change events can arrive off the UI thread, so the call is re-run on it through
            // Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(UpdateValue));
                return;
            }

            bool valid = m_CylGas != null && m_CylGas.IsValid();
            btnGas.Text = valid ? m_CylGas.GasName.HmiValueStr : "-----";
            btnConc.Text = valid ? m_CylGas.Conc.HmiValueStr : "-----";
            // Without a valid cylinder the buttons show dashes, with the units left blank, and all
            // three are disabled.
            btnUnits.Text = valid ? m_CylGas.Units.HmiValueStr : String.Empty;
            btnGas.Enabled = btnConc.Enabled = btnUnits.Enabled = valid;
        }

        void tag_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateValue();
        }

        void editTag(ITag tag)
        {
            if (tag == null)
                return;

            Shell.Access.RestartTimeout();
            string value = Shell.ShowEditor(tag);
            // The tag is written only when the editor closes with OK and the text differs, so a
            // cancelled or unchanged edit raises no OnUserEditedCyl.
            if (Shell.DialogResult == DialogResult.OK && value != tag.ValueStr)
            {
                tag.ValueStr = value;
                UpdateValue();
                EventsHelper.FireEvent(OnUserEditedCyl, this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.btnGas = new HmiButton();
            this.btnConc = new HmiButton();
            this.btnUnits = new HmiButton();
            this.SuspendLayout();
            // 
            // btnGas
            // 
            this.btnGas.Font = new Font("Tahoma", 20F, FontStyle.Regular);
            this.btnGas.Location = new Point(3, 4);
            this.btnGas.Name = "btnGas";
            this.btnGas.Size = new Size(140, 40);
            this.btnGas.TabIndex = 0;
            // 
            // btnConc
            // 
            this.btnConc.Font = new Font("Arial", 20F, FontStyle.Regular);
            this.btnConc.Location = new Point(161, 4);
            this.btnConc.Name = "btnConc";
            this.btnConc.Size = new Size(245, 40);
            this.btnConc.TabIndex = 1;
            // 
            // btnUnits
            // 
            this.btnUnits.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btnUnits.Location = new Point(424, 4);
            this.btnUnits.Name = "btnUnits";
            this.btnUnits.Size = new Size(137, 40);
            this.btnUnits.TabIndex = 2;
            // 
            // CylGasDisplayWidget
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.LightGray;
            this.Controls.Add(this.btnGas);
            this.Controls.Add(this.btnConc);
            this.Controls.Add(this.btnUnits);
            this.Name = "CylGasDisplayWidget";
            this.Size = new Size(569, 48);
            this.ResumeLayout(false);
        }
    }
}
