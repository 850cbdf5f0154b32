/*
 * Shows one gas concentration reading as a row: a coloured button with the gas name, the value and
 * unit labels, and a small range badge over the right end of the button. SetConc loads a
 * TagConcentration by name and chooses the primary or second range. UpdateValue then copies the
 * chosen tag's value and unit into the labels, and shows the badge only when the SV_RANGE_MODE tag
 * reads DUAL. Both methods move onto the UI thread with Invoke, so another thread may call
 * UpdateValue repeatedly. Clicks on the widget, the button, or the value or unit label raise
 * OnUserSelectedGas once a tag is loaded.
 */
using System;
using System.Drawing;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;
using Cylavel.Library;

namespace Cylavel.HMI.Controls.Widgets
{
    public partial class GasDisplayWidget : HmiWidget
    {
        #region Constants

        /// <summary>
        /// Lower and upper clamp, in pixels, for the value returned by
        /// calculateButtonGasTextMarginLeft.
        /// </summary>
        private const int MIN_LEFT_MARGIN_BUTTON_GAS_TEXT = 10;
        //Se calcula como (7*4) quedan 7 pixeles para la flecha del boton de 180 pixeles de ancho total
        private const int MAX_LEFT_MARGIN_BUTTON_GAS_TEXT = 28; 

        #endregion

        #region Fields

        /// <summary>
        /// Tag group loaded by SetConc and null until then; UpdateValue and the click handler do
        /// nothing while it is null.
        /// </summary>
        TagConcentration m_TagConc = null;
        /// <summary>
        /// When true, the getters, UpdateValue and the click handler use Concentration2/Range2
        /// instead of Concentration/Range; only SetConc changes it.
        /// </summary>
        bool useRange2 = false;
        
        #endregion

        #region Events
        
        /// <summary>
        /// A public delegate field rather than an event, so subscribers use +=; assigning with =
        /// replaces any handlers already attached.
        /// </summary>
        public EventHandler OnUserSelectedGas;

        #endregion        

        #region Constructor
        

        public GasDisplayWidget()
            : base()
        {
            // The designer creates every child control hidden, and they stay hidden until SetConc
            // shows them.
            InitializeComponent();
            useRange2 = false;

            // Adhesión del evento control_Click a los controles hijos
            this.Click += control_Click;
            // The range badge gets no handler, so a click that lands on it does not raise
            // OnUserSelectedGas.
            this.buttonGas.Click += control_Click;
            this.labelConcentration.Click += control_Click;
            this.labelUnit.Click += control_Click;
        }

        #endregion

        #region Public Properties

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

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                // Only the value and unit labels follow ForeColor; the gas name on the button is
                // coloured through GasNameColor.
                this.labelConcentration.ForeColor = this.labelUnit.ForeColor = value;
            }
        }

        public Color ButtonColor
        {
            get
            {
                return buttonGas.GradientBackground.Color1;
            }
            set
            {
                // All four gradient stops get the same colour, which gives a flat fill. The
                // pressed state, the focused state and the badge background are set to match, so
                // the badge blends into the button it overlays. The getter reads Color1 only.
                this.buttonGas.GradientBackground.Color1 = this.buttonGas.GradientBackground.Color2 = 
                        this.buttonGas.GradientBackground.Color3 = this.buttonGas.GradientBackground.Color4 = value;
                this.PressedColor = value;
                this.FocusedColor = value;
                this.labelRange.BackColor = value;
            }
        }

        public Color PressedColor
        {
            get
            {
                return buttonGas.GradientBackgroundPressed.Color1;
            }
            set
            {
                // ButtonColor overwrites these stops whenever it is set, so a different pressed
                // colour has to be set after ButtonColor.
                this.buttonGas.GradientBackgroundPressed.Color1 = this.buttonGas.GradientBackgroundPressed.Color2 = 
                        this.buttonGas.GradientBackgroundPressed.Color3 = this.buttonGas.GradientBackgroundPressed.Color4 = value;
            }
        }

        public Color FocusedColor
        {
            get
            {
                return buttonGas.GradientBackgroundFocused.Color1;
            }
            set
            {
                // Like PressedColor, this is overwritten by every ButtonColor assignment.
                this.buttonGas.GradientBackgroundFocused.Color1 = this.buttonGas.GradientBackgroundFocused.Color2 = 
                        this.buttonGas.GradientBackgroundFocused.Color3 = this.buttonGas.GradientBackgroundFocused.Color4 = value;
            }
        }

        public Color GasNameColor
        {
            get
            {
                return buttonGas.ForeColor;
            }
            set
            {
                buttonGas.ForeColor = value;
            }
        }

        /** @brief: Margen izquierdo de texto del button, en píxeles
        */
        public int ButtonGasTextMarginLeft
        {
            get 
            { 
                return this.buttonGas.TextMarginLeft; 
            }
            set 
            {
                this.buttonGas.TextMarginLeft = value;
            }
        }

        public int ButtonGasWidth
        {
            get
            {
                return this.buttonGas.Width;
            }
        }

        public string ButtonGasText
        {
            get
            {
                return this.buttonGas.Text;
            }
        }
        #endregion

        #region Public Methods
        public TagDouble Gas
        {
            // Reads through m_TagConc, so SetConc must have loaded a tag first.
            get { return useRange2 ? m_TagConc.Concentration2 : m_TagConc.Concentration; }
        }

        public TagDouble Range
        {
            get { return useRange2 ? m_TagConc.Range2 : m_TagConc.Range; }
        }

        public TagDouble GasStability
        {
            get { return m_TagConc.Stability; }
        }

        public Cylavel.Tags.TagBool Adaptive
        {
            get { return m_TagConc.Adaptive; }
        }

        public void SetConc(string conc)
        {
            SetConc(conc, false);
        }

        public void SetConc(string conc, bool useRange2)
        {
            if (this.InvokeRequired)
            {
                // Re-runs the same call synchronously on the UI thread with the captured
                // arguments, then returns so the body runs only there.
                this.Invoke(new MethodInvoker(delegate { SetConc(conc, useRange2); }));
                return;
            }
            try
            {
                // Builds and loads the concentration tag group for the given name from the shared
                // tags manager. Any exception here or further on is logged, not rethrown.
                m_TagConc = new TagConcentration(Shell.TagsManager, conc).Load();
                // The parameter shadows the field, so this. is needed to store it.
                this.useRange2 = useRange2;

                // The gas name always comes from the primary Concentration tag's label, even when
                // range 2 is selected.
                this.buttonGas.Text = Cylavel.Tags.Concentration.Conc.GasNameFromTagHmiLabel(m_TagConc.Concentration.HmiLabel);
                this.buttonGas.Visible = true;
                this.labelRange.Visible = false;
                // no tomarle el label a la propiedad porque se actualiza el tamaño
                this.labelRange.BackColorOpacity = this.buttonGas.Opacity; 
                // UpdateValue runs while the value label still has its previous visibility, which
                // matters for the adaptive toggle. The next line then makes the label visible
                // whatever the toggle decided.
                UpdateValue();
                this.labelConcentration.Visible = true;
                this.labelUnit.Visible = true;
                this.Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to set GasDisplayWidget Conc: {0}", ex.Message));
            }           
        }

        public void UpdateValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateValue));
                return;
            }

            // Until SetConc has stored a tag, nothing is updated.
            if (m_TagConc != null)
            {
                TagDouble tag = useRange2 ? m_TagConc.Concentration2 : m_TagConc.Concentration;
                if (tag != null)
                {
                    bool displayConcentrationLabel = true;
                    // When IsAdaptive() is true, the value label flips its visibility on each
                    // call, so repeated updates make it blink. The text is refreshed only on calls
                    // that show the label. Example: a visible label is hidden on this call and
                    // shown again with new text on the next.
                    if (m_TagConc.IsAdaptive())
                    {
                        displayConcentrationLabel = !this.labelConcentration.Visible;
                    }
                    
                    if (displayConcentrationLabel)
                    {
                        this.labelConcentration.Text = tag.EU.HmiValueStr;
                        this.labelConcentration.Visible = true;
                    }
                    else
                    {
                        this.labelConcentration.Visible = false;
                    }

                    // The unit is written only when it differs, which avoids a redundant
                    // assignment on every update.
                    if (this.labelUnit.Text != tag.EU.HmiUnitsStr)
                    {
                        this.labelUnit.Text = tag.EU.HmiUnitsStr;
                    }
                }

                Cylavel.Common.ITag rangeMode;
                // Looked up by name on each call; if the tag is absent, the badge is cleared and
                // hidden and the method ends.
                bool foundRangeMode = Shell.TagsManager.TryFindByName("SV_RANGE_MODE", out rangeMode);
                if (!foundRangeMode)
                {
                    this.labelRange.Text = "";
                    this.labelRange.Visible = false;
                    return;
                }

                if (rangeMode.ValueStr == "DUAL")
                {
                    // tag may be null here, hence the guard; with a null tag the badge still
                    // follows useRange2.
                    if (tag != null && tag.Group.Contains("SECGAS"))
                    {
                        // Si el tag pertenece al grupo SECGAS no indica el rango ya que podria confundir al usuario con las concentraciones "Up" y "Down" del Medicion de Cal
                        this.labelRange.Text = "";
                        this.labelRange.Visible = false;
                        return;
                    }

                    // Example: after SetConc("X", true) in DUAL mode, the badge reads "Rng 2";
                    // after SetConc("X") it reads "Rng 1".
                    if (useRange2)
                    {
                        this.labelRange.Text = "Rng 2";
                        this.labelRange.Visible = true;
                    }
                    else
                    {
                        this.labelRange.Text = "Rng 1";
                        this.labelRange.Visible = true;
                    }                    
                }
                else // SINGLE, AUTO, BLANK
                {
                    this.labelRange.Text = "";
                    this.labelRange.Visible = false;
                }
            }
        }

        #endregion

        #region Events Handlers

        void control_Click(object sender, EventArgs e)
        {                
            // A click is ignored before SetConc, or when the selected concentration tag is null.
            if (m_TagConc != null)
            {
                TagDouble tag = useRange2 ? m_TagConc.Concentration2 : m_TagConc.Concentration;
                if (tag != null)
                {
                    try
                    {
                        // Restarts the shell's access timeout on user activity. The finally block
                        // raises OnUserSelectedGas even if this call throws, and the exception
                        // still propagates afterwards.
                        Shell.Access.RestartTimeout();
                    }
                    finally
                    {
                        EventsHelper.FireEvent(OnUserSelectedGas, this, EventArgs.Empty);
                    }
                }
            }
            
         }
        #endregion

        #region Static methods
        /// <summary>
        /// Returns the left offset that centres the text, clamped to 10..28; integer division
        /// truncates both halves. At 180 wide: 4 chars gives 90-50=40, clamped to 28. 6 chars gives
        /// 90-75=15. 8 chars gives 90-100=-10, clamped to 10. 5 chars gives 125/2=62, so 90-62=28.
        /// </summary>
        public static int calculateButtonGasTextMarginLeft(int numCharsToFit, int totalWidth)
        {
            //La letra Tahoma 26 consume 25 pixeles de ancho por caracter
            int gasTextWidth = (25 * numCharsToFit);

            //Se calcula en mitad menos la mitad del texto
            int auxMarginLeft = (int)(totalWidth / 2 - gasTextWidth / 2);

            int result;
            if (auxMarginLeft < MIN_LEFT_MARGIN_BUTTON_GAS_TEXT)
            {
                result = MIN_LEFT_MARGIN_BUTTON_GAS_TEXT;
            }
            else if (auxMarginLeft > MAX_LEFT_MARGIN_BUTTON_GAS_TEXT)
            {
                result = MAX_LEFT_MARGIN_BUTTON_GAS_TEXT;
            }
            else
            {
                result = auxMarginLeft;
            }

            return result;
        }

        #endregion
    }
}
