/*
 * Shows one calibration gas as a row: a name button, target and actual concentration labels, and a
 * units label, all bound to a TagCalGas loaded by id. SetCalGasId loads the tag and refreshes the
 * row, and callers refresh it later through UpdateValue; both hop to the UI thread with Invoke
 * first. A tap anywhere on the row raises OnUserSelectedGas, but only once a tag with a value is
 * loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.CalGas;


namespace Cylavel.HMI.Controls.Widgets
{
    public class CalGasDisplayWidget : HmiWidget
    {
        /// <summary>
        /// The id last passed to SetCalGasId; it is reset to empty when loading fails, which also
        /// drops the "O3" fallback in GasName.
        /// </summary>
        String m_Id = String.Empty;
        TagCalGas m_CalGas;

        /// <summary>
        /// A public delegate field rather than an event; control_Click raises it with this widget
        /// as sender.
        /// </summary>
        public EventHandler OnUserSelectedGas;

        private System.ComponentModel.IContainer components;
        private HmiLabel lblTarget;
        private HmiButton btnGas;
        private HmiLabel lblUnits;
        private HmiLabel lblActual;

        public CalGasDisplayWidget()
            : base()
        {
            InitializeComponent();

            // The widget and every child share one handler, so a tap on any part of the row counts
            // as selecting the gas.
            this.Click += control_Click;
            this.btnGas.Click += control_Click;
            this.lblTarget.Click += control_Click;
            this.lblActual.Click += control_Click;
            this.lblUnits.Click += control_Click;
        }


        #region Visual properties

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
                // Applies only to the three labels; the button text colour is set separately
                // through GasNameColor.
                this.lblTarget.ForeColor = this.lblActual.ForeColor = this.lblUnits.ForeColor = base.ForeColor = value;
            }
        }

        public Color ButtonColor
        {
            get { return btnGas.GradientBackground.Color1; }
            set
            {
                btnGas.GradientBackground.Color1 = btnGas.GradientBackground.Color2 = btnGas.GradientBackground.Color3 = btnGas.GradientBackground.Color4 = value;
                // Also overwrites the pressed and focused colours, so set PressedColor or
                // FocusedColor after ButtonColor to keep different shades.
                this.PressedColor = value;
                this.FocusedColor = value;
            }
        }

        public Color PressedColor
        {
            get { return btnGas.GradientBackgroundPressed.Color1; }
            set { btnGas.GradientBackgroundPressed.Color1 = btnGas.GradientBackgroundPressed.Color2 = btnGas.GradientBackgroundPressed.Color3 = btnGas.GradientBackgroundPressed.Color4 = value; }
        }

        public Color FocusedColor
        {
            get { return btnGas.GradientBackgroundFocused.Color1; }
            set { btnGas.GradientBackgroundFocused.Color1 = btnGas.GradientBackgroundFocused.Color2 = btnGas.GradientBackgroundFocused.Color3 = btnGas.GradientBackgroundFocused.Color4 = value; }
        }

        public Color GasNameColor
        {
            get { return this.btnGas.ForeColor; }
            set { this.btnGas.ForeColor = value; }
        }

        #endregion


        #region Public properties

        public TagDouble ActualConc
        {
            get { return m_CalGas.ActualConc; }
        }
        public TagDouble TargetConc
        {
            get { return m_CalGas.TargetConc; }
        }

        public string GasName
        {
            get
            {
                // Fallback order: the tag's own name when it is valid, then the literal "O3" for
                // that id, else the localized "Gas" text.
                if (m_CalGas != null && m_CalGas.IsValid())
                    return m_CalGas.GasName.HmiValueStr;
                if (m_Id == "O3")
                    return "O3";
                return Localizer.GetRequiredString("Gas");
            }
        }

        #endregion


        public void SetCalGasId(String id)
        {
            // Invoke blocks until the UI thread has run the call, so the load has finished when
            // this returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<string>(SetCalGasId), new object[] { id });
                return;
            }

            try
            {
                m_Id = id;
                m_CalGas = (new TagCalGas(Shell.TagsManager, id)).Load();

                UpdateValue();
            }
            catch (Exception e)
            {
                // The labels keep whatever they showed before; only the id is cleared and the
                // error logged.
                m_Id = String.Empty;
                Shell.Log.Error(string.Format("Failed to set CalGasDisplayWidget Id: {0}", e.Message));
            }
        }

        public bool UpdateValue()
        {
            UpdateGas();
            // Refreshes the display first, then reports IsValid, a separate check from the
            // HasValue test that UpdateGas uses to choose what to show.
            return m_CalGas != null && m_CalGas.IsValid();
        }

        void UpdateGas()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(UpdateGas));
                return;
            }

            // Without a value, both concentrations show dashes and the units are blank, while the
            // button still shows GasName.
            if (m_CalGas != null && m_CalGas.HasValue())
            {
                //All cal gss displayed in EU value

                this.lblActual.Text = m_CalGas.ActualConc.EU.HmiValueStr;
                this.lblTarget.Text = m_CalGas.TargetConc.EU.HmiValueStr;
                this.lblUnits.Text = m_CalGas.Units.HmiValueStr;
            }
            else
            {
                this.lblActual.Text = "-----";
                this.lblTarget.Text = "-----";
                this.lblUnits.Text = String.Empty;
            }

            this.btnGas.Text = this.GasName;
        }

        void control_Click(object sender, EventArgs e)
        {
            if (m_CalGas != null && m_CalGas.HasValue() == true)
            {
                try
                {
                    // The finally raises the selection event even if restarting the access timeout
                    // throws.
                    Shell.Access.RestartTimeout();
                }
                finally
                {
                    EventsHelper.FireEvent(OnUserSelectedGas, this, EventArgs.Empty);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the row out left to right in a 569 by 48 area: button at x 5, target at 195, actual
        /// at 340, units at 486; the texts set here are placeholders that UpdateGas replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTarget = new HmiLabel();
            this.btnGas = new HmiButton();
            this.lblUnits = new HmiLabel();
            this.lblActual = new HmiLabel();
            this.SuspendLayout();
            // 
            // lblTarget
            // 
            this.lblTarget.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lblTarget.BackColor = System.Drawing.Color.Transparent;
            this.lblTarget.Font = new System.Drawing.Font("Arial", 26F, System.Drawing.FontStyle.Regular);
            this.lblTarget.ForeColor = System.Drawing.Color.Lime;
            this.lblTarget.Location = new System.Drawing.Point(195, 4);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(140, 40);
            this.lblTarget.Text = "1000.0";
            this.lblTarget.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lblTarget.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btnGas
            // 
            this.btnGas.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnGas.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnGas.DisabledColor = System.Drawing.Color.Empty;
            this.btnGas.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.btnGas.ForeColor = System.Drawing.Color.Black;
            this.btnGas.GradientBackground.Color1 = System.Drawing.Color.Lime;
            this.btnGas.GradientBackground.Color2 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackground.Color3 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackground.Color4 = System.Drawing.Color.Lime;
            this.btnGas.GradientBackgroundDisabled.Color1 = System.Drawing.Color.Lime;
            this.btnGas.GradientBackgroundDisabled.Color2 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackgroundDisabled.Color3 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackgroundDisabled.Color4 = System.Drawing.Color.Lime;
            this.btnGas.GradientBackgroundFocused.Color1 = System.Drawing.Color.Lime;
            this.btnGas.GradientBackgroundFocused.Color2 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackgroundFocused.Color3 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackgroundFocused.Color4 = System.Drawing.Color.Lime;
            this.btnGas.GradientBackgroundPressed.Color1 = System.Drawing.Color.Green;
            this.btnGas.GradientBackgroundPressed.Color2 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackgroundPressed.Color3 = System.Drawing.Color.Empty;
            this.btnGas.GradientBackgroundPressed.Color4 = System.Drawing.Color.Green;
            this.btnGas.Location = new System.Drawing.Point(5, 4);
            this.btnGas.Name = "btnGas";
            this.btnGas.Opacity = ((byte)(225));
            this.btnGas.Size = new System.Drawing.Size(180, 40);
            this.btnGas.TabIndex = 19;
            this.btnGas.Text = "GAS";
            // 
            // lblUnits
            // 
            this.lblUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblUnits.BackColor = System.Drawing.Color.Transparent;
            this.lblUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblUnits.ForeColor = System.Drawing.Color.Lime;
            this.lblUnits.Location = new System.Drawing.Point(486, 10);
            this.lblUnits.MarginLeftRight = 1;
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new System.Drawing.Size(77, 34);
            this.lblUnits.Text = "ug/m3";
            this.lblUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lblActual
            // 
            this.lblActual.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lblActual.BackColor = System.Drawing.Color.Transparent;
            this.lblActual.Font = new System.Drawing.Font("Arial", 26F, System.Drawing.FontStyle.Regular);
            this.lblActual.ForeColor = System.Drawing.Color.Lime;
            this.lblActual.Location = new System.Drawing.Point(340, 4);
            this.lblActual.Name = "lblActual";
            this.lblActual.Size = new System.Drawing.Size(140, 40);
            this.lblActual.Text = "1000.0";
            this.lblActual.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lblActual.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // CalGasDisplayWidget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.lblActual);
            this.Controls.Add(this.lblUnits);
            this.Controls.Add(this.lblTarget);
            this.Controls.Add(this.btnGas);
            this.Name = "CalGasDisplayWidget";
            this.Size = new System.Drawing.Size(569, 48);
            this.ResumeLayout(false);
        }
    }
}
