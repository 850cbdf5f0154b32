/*
 * Lets the operator pick the gas, range and valve source for a multi-gas calibration, then passes
 * the choice to the owning MultiConcCalScreen and starts it. OnInitialize must run first: it looks
 * up the range-mode tag, builds the gas name list and resolves the tags each instrument family
 * needs, which CheckAllowed and GenerateGasConfig later read. CheckAllowed, reached through
 * CanConfigure or OnGotFocus, sets the CanSelectGas and CanSelectSource flags and may force widget
 * values; Configure then shows or hides the three widgets from those flags. On Start,
 * ConfigureCalibration rebuilds CalGasTags from the widget values, hands range and source to the
 * parent, runs the parent's start handler and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>The multi calibration setup screen.</summary>
    public class MultiCalSetupScreen : HmiSubScreen
    {
        //--------------------------------------------------------------
        //                              data
        //--------------------------------------------------------------
        #region data
        // relevant tags
        TagEnum RangeMode;
        /// <summary>
        /// Gas names taken from TagDouble tags in the PRIGAS or PRIGAS_NOCAL groups, appended in
        /// OnInitialize.
        /// </summary>
        List<string> PotentialGases;
        /// <summary>
        /// Set by the family-specific CheckAllowed methods and read by Configure to decide widget
        /// visibility; families other than 101 and 201 never set them.
        /// </summary>
        bool CanSelectGas, CanSelectSource;
        /// <summary>
        /// Resolved only for families 101 and 201 in InitCheckAllowed; for other families they stay
        /// null.
        /// </summary>
        TagEnum TagMeasureMode, TagCalGas;
        TagBool TagIZSOption, TagZSOption;
        /// <summary>
        /// Must be assigned before Start is pressed, since ConfigureCalibration and btDone_Click
        /// call into it.
        /// </summary>
        public MultiConcCalScreen parent { get; set; }
        /// <summary>
        /// One loaded concentration tag per gas to calibrate, cleared and rebuilt on each
        /// ConfigureCalibration.
        /// </summary>
        public List<TagSingularConcentration> CalGasTags { get; private set; }
        #endregion

        //--------------------------------------------------------------
        //                              screen
        //--------------------------------------------------------------
        #region screen
        /// <summary>Constructor.</summary>
        public MultiCalSetupScreen()
        {
            this.InitializeComponent();

            // Created here so OnInitialize and ConfigureCalibration can append without null
            // checks.
            PotentialGases = new List<string>();
            CalGasTags = new List<TagSingularConcentration>();

            // Localized text replaces the designer's fixed "Start" caption.
            btStart.Text = Localizer.GetRequiredString("Start"); 

            // Runs after InitializeComponent because the skinned controls must already exist.
            applySkin();
        }

        bool CanSelectRange
        {
            // False until OnInitialize has found SV_RANGE_MODE, and also whenever the mode is
            // "SNGL", so single-range setups never show the range widget.
            get { return RangeMode == null ? false : RangeMode.ValueStr != "SNGL"; }
        }

        /// <summary>
        /// Resets both flags so families whose CheckAllowed does not set them report no gas or
        /// source choice; the result is true when something is selectable (101/201), true for the
        /// other known families, and false for unknown families or when CheckAllowed throws.
        /// </summary>
        public bool CanConfigure()
        {
            CanSelectGas = false;
            CanSelectSource = false;
            return CheckAllowed();
        }

        /// <see cref="Cylavel.HMI.Controls.Screens.HmiSubScreen.OpenScreen"/>
        public override void OpenScreen()
        {
            // Marshals the call to the UI thread; the return stops the rest running on the
            // caller's thread.
            if (InvokeRequired)
            {
                Invoke((Cylavel.Common.MethodInvoker)OpenScreen);
                return;
            }

            try
            {
                this.BringToFront();
                // Configure runs before Show so widget visibility already matches the flags when
                // the screen appears.
                Configure();

                Show();
            }
            finally
            {
                // In finally so the base bookkeeping runs even if Configure or Show throws.
                base.OpenScreen();
            }
        }

        /// <see cref="Cylavel.HMI.Controls.Screens.HmiSubScreen.CloseScreen"/>
        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke((Cylavel.Common.MethodInvoker)CloseScreen);
                return;
            }

            try
            {
                try
                {
                    // A failing Hide is only logged, so base.CloseScreen below still runs.
                    Hide();
                }
                catch (Exception ex)
                {
                    Shell.Log.Info(string.Format("TargetScreen.CloseScreen already called: {0}", ex.Message));
                }
            }
            finally
            {
                base.CloseScreen();
            }
        }

        /// <summary>Apply skin to the controls.</summary>
        void applySkin()
        {
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelControl, SkinType.Light);
            HmiSkinner.Apply(lbTitle, SkinType.Regular);
            HmiSkinner.Apply(btStart, SkinType.Regular);
        }

        /// <summary>Configure generic tag combobox settings.</summary>
        void Configure()
        {
            try
            {
                this.SuspendLayout();

                tmw_gas.Visible = CanSelectGas;

                tmw_range.Visible = CanSelectRange;
                // With no range choice the range is forced to RANGE1, which makes
                // GenerateGasTagName pick the _CONC suffix.
                if (!CanSelectRange)
                {
                    tmw_range.myTag.ValueStr = "RANGE1";
                }

                tmw_source.Visible = CanSelectSource;
                if (!CanSelectSource)
                {
                    // A hidden source widget is forced to "Sample".
                    tmw_source.myTag.ValueStr = "Sample";
                }

                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize multi cal setup screen: {0}", ex.Message));
            }
        }

        public void ConfigureCalibration()
        {
            // Cleared first so repeated Start presses do not pile up tags from earlier runs.
            CalGasTags.Clear();
            GenerateGasConfig();

            // Stays null when the source widget has no tag, and the parent then receives null as
            // source.
            string source = null;
            if (tmw_source.myTag != null)
            {
                source = tmw_source.myTag.ValueStr;
            }

            parent.Configure(tmw_range.myTag.ValueStr, source);
        }
        #endregion

        //--------------------------------------------------------------
        //                          event handlers
        //--------------------------------------------------------------
        #region event handlers
        /// <summary>Event handler for button start click.</summary>
        void btDone_Click(object sender, EventArgs e)
        {
            // Range, source and gas tags must reach the parent before its start handler runs; the
            // screen closes afterwards.
            ConfigureCalibration(); 
            parent.btStart_Click(null,null);

            // close
            CloseScreen();
        }
        #endregion


        //--------------------------------------------------------------
        //                              losbus events
        //--------------------------------------------------------------
        #region Losbus events
        /// <summary>Called when this screen is about to be initialized/activated.</summary>
        public void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke((Cylavel.Common.MethodInvoker)OnInitialize);
                return;
            }

            try
            {
                // find tags
                RangeMode = Shell.TagsManager.FindByName<TagEnum>("SV_RANGE_MODE");
                tmw_gas.OnInitialize();
                tmw_range.OnInitialize();
                tmw_source.OnInitialize();

                // Appends without clearing, so each OnInitialize call adds the names again.
                PotentialGases.AddRange(Shell.TagsManager.Where(t =>
                {
                    return (t.Groups.Contains("PRIGAS") || t.Groups.Contains("PRIGAS_NOCAL")) && t is TagDouble;
                }).Select(t =>
                {
                    // generate name without _PRIGAS or _CONC or _CONC_2 or _CONC_3 or _NOCAL , e.g. convert NO_PRIGAS to NO
                    return Conc.GasNameFromTagName(t.Name);
                }));

                // Runs after the widgets are initialized, because CheckAllowed later writes to
                // their tags.
                InitCheckAllowed();
                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", "Cal setup", ex.Message));
            }
        }

        /// <summary>Called when this screen gets the focus.</summary>
        public void OnGotFocus()
        {
            // The result is ignored; this call only refreshes the flags and forced values. Unlike
            // CanConfigure the flags are not reset first, so earlier values stay for families that
            // do not set them.
            CheckAllowed();
            Configure();
        }

        /// <summary>Init allowed depending on instrument family.</summary>
        void InitCheckAllowed()
        {
            // Families not listed match no case and resolve no extra tags.
            switch (Configuration.Instance.InstrumentFamily)
            {
                case "100":
                    InitCheckAllowed100();
                    break;
                case "101":
                    InitCheckAllowed101();
                    break;
                case "200":
                    InitCheckAllowed200();
                    break;
                case "201":
                    InitCheckAllowed201();
                    break;
                case "300":
                    InitCheckAllowed300();
                    break;
                case "400":
                    InitCheckAllowed400();
                    break;
                case "500":
                    InitCheckAllowed500();
                    break;
            }
        }

        /// <summary>
        /// Families 100, 200, 300, 400 and 500 resolve nothing here; their CheckAllowed and
        /// GenerateGasConfig just return true without touching the flags or CalGasTags.
        /// </summary>
        void InitCheckAllowed100()
        {
        }

        void InitCheckAllowed101()
        {
            // Family 101 needs the measure mode, the configured cal gas and both valve option
            // tags.
            TagMeasureMode = Shell.TagsManager.FindByName<TagEnum>("SV_MEASURE_MODE");
            TagCalGas = Shell.TagsManager.FindByName<TagEnum>("SV_CAL_GAS");
            TagIZSOption = Shell.TagsManager.FindByName<TagBool>("FO_IZS");
            TagZSOption = Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVE");
        }

        void InitCheckAllowed200()
        {
        }

        void InitCheckAllowed201()
        {
            // Family 201 resolves only measure mode and the zero/span valve option; TagCalGas and
            // TagIZSOption stay null.
            TagMeasureMode = Shell.TagsManager.FindByName<TagEnum>("SV_MEASURE_MODE");
            TagZSOption = Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVES");
        }

        void InitCheckAllowed300()
        {
        }

        void InitCheckAllowed400()
        {
        }

        void InitCheckAllowed500()
        {
        }

        /// <summary>Check to see if calibration is allowed.
        /// 1. configure which configation is really needed (show/hide and enable/disable controls)
        /// 2. axit function if not allowed to be called
        /// </summary>
        bool CheckAllowed()
        {
            try
            {
                // Any exception, such as a null family tag, is swallowed and reported as not
                // allowed.
                switch (Configuration.Instance.InstrumentFamily)
                {
                    case "100":
                        return CheckAllowed100();
                    case "101":
                        return CheckAllowed101();
                    case "200":
                        return CheckAllowed200();
                    case "201":
                        return CheckAllowed201();
                    case "300":
                        return CheckAllowed300();
                    case "400":
                        return CheckAllowed400();
                    case "500":
                        return CheckAllowed500();
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        bool CheckAllowed100()
        {
            return true;
        }

        bool CheckAllowed101()
        {
            bool allowed = true;

            // gas options
            CanSelectGas = TagMeasureMode.ValueStr != "SO2" && TagMeasureMode.ValueStr != "H2S";
            // SO2 and H2S fix the gas to the measure mode itself; e.g. mode "SO2" with cal gas
            // "DEF" gives CanSelectGas false and gas "SO2".
            if (!CanSelectGas)
            {
                tmw_gas.myTag.ValueStr = TagMeasureMode.ValueStr;
            }

            // A cal gas other than "DEF" disables the choice and overrides the previous value;
            // e.g. mode "NO", cal gas "NO2" gives CanSelectGas false and gas "NO2".
            CanSelectGas = CanSelectGas && TagCalGas.ValueStr == "DEF";
            if (TagCalGas.ValueStr != "DEF")
            {
                tmw_gas.myTag.ValueStr = TagCalGas.ValueStr;
            }

            // source: zero/span valve or inernal zero span valve
            // internal zero span valve also used for measured mode
            CanSelectSource = (TagIZSOption.Value || TagZSOption.Value);
            // Either valve option makes the source selectable; with neither it is forced to
            // "Sample".
            if (!CanSelectSource)
            {
                tmw_source.myTag.ValueStr = "Sample";
            }

            // False when nothing is selectable, telling callers there is nothing to configure.
            allowed = (CanSelectGas || CanSelectRange || CanSelectSource);
            return allowed;
        }

        bool CheckAllowed200()
        {
            return true;
        }

        bool CheckAllowed201()
        {
            bool allowed = true;

            // gas options
            CanSelectGas = false;

            // source: zero/span valve
            CanSelectSource = TagZSOption.Value;
            if (!CanSelectSource)
            {
                tmw_source.myTag.ValueStr = "Sample";
            }

            // Gas is never selectable for 201, so the result depends only on range mode and the
            // zero/span valve.
            allowed = (CanSelectGas || CanSelectRange || CanSelectSource);
            return allowed;
        }

        bool CheckAllowed300()
        {
            return true;
        }

        bool CheckAllowed400()
        {
            return true;
        }

        bool CheckAllowed500()
        {
            return true;
        }

        /// <summary>Generate concentration tag name.</summary>
        string GenerateGasTagName(string gas, string range)
        {
            // take care of range 1
            if (range == "RANGE1")
            {
                // Only exactly "RANGE1" maps to _CONC; any other value, null included, maps to
                // _CONC_2, e.g. gas "NO" with "RANGE2" gives Conc.TagName("NO", "_CONC_2").
                return Cylavel.Tags.Concentration.Conc.TagName(gas, "_CONC");
            }

            // other ranges
            return Cylavel.Tags.Concentration.Conc.TagName(gas, "_CONC_2");
        }

        /// <summary>Generate gas configuration.</summary>
        bool GenerateGasConfig()
        {
            try
            {
                // Exceptions from tag creation or Load are swallowed and give false;
                // ConfigureCalibration ignores the result.
                switch (Configuration.Instance.InstrumentFamily)
                {
                    case "100":
                        return GenerateGasConfig100();
                    case "101":
                        return GenerateGasConfig101();
                    case "200":
                        return GenerateGasConfig200();
                    case "201":
                        return GenerateGasConfig201();
                    case "300":
                        return GenerateGasConfig300();
                    case "400":
                        return GenerateGasConfig400();
                    case "500":
                        return GenerateGasConfig500();
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        bool GenerateGasConfig100()
        {
            return true;
        }

        bool GenerateGasConfig101()
        {
            bool ok = true;
            // Adds a single tag for the gas and range shown in the widgets, loaded right away.
            CalGasTags.Add(new TagSingularConcentration(Shell.TagsManager, GenerateGasTagName(tmw_gas.myTag.ValueStr, tmw_range.myTag.ValueStr)).Load());

            return ok;
        }

        bool GenerateGasConfig200()
        {
            return true;
        }

        bool GenerateGasConfig201()
        {
            bool ok = true;

            string measuremode = TagMeasureMode.ValueStr;

            // "NOX" contains "NO", hence the exclusions: "TNX-NOX" adds NOX and TNX, "NOX" adds
            // NOX only, and any other mode containing "NO" adds NO plus whatever the later checks
            // match.
            if (measuremode.Contains("NO") && measuremode != "TNX-NOX" && measuremode != "NOX")
            {
                CalGasTags.Add(new TagSingularConcentration(Shell.TagsManager, GenerateGasTagName("NO", tmw_range.myTag.ValueStr)).Load());
            }

            if (measuremode.Contains("NOX"))
            {
                CalGasTags.Add(new TagSingularConcentration(Shell.TagsManager, GenerateGasTagName("NOX", tmw_range.myTag.ValueStr)).Load());
            }

            if (measuremode.Contains("TNX"))
            {
                CalGasTags.Add(new TagSingularConcentration(Shell.TagsManager, GenerateGasTagName("TNX", tmw_range.myTag.ValueStr)).Load());
            }

            return ok;
        }

        bool GenerateGasConfig300()
        {
            return true;
        }

        bool GenerateGasConfig400()
        {
            return true;
        }

        bool GenerateGasConfig500()
        {
            return true;
        }
        #endregion

        #region form crap
        System.ComponentModel.IContainer components;
        HmiLabel lbTitle;
        HmiButton btStart;
        HmiRoundPanel panelControl;

        /// <summary>
        /// Each widget's myTag is read and sometimes overwritten by Configure, CheckAllowed and
        /// GenerateGasConfig.
        /// </summary>
        Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_gas;
        Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_range;
        Cylavel.HMI.Controls.Widgets.TagModifyWidget tmw_source;
        /// <summary>
        /// Binds the three widgets to the CAL_GAS_OPTIONS, CAL_RANGE and CAL_VALVE_OPTIONS tags and
        /// wires the Start button to btDone_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl = new HmiRoundPanel();
            this.tmw_source = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmw_range = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmw_gas = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.btStart = new HmiButton();
            this.lbTitle = new HmiLabel();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.BorderWidth = 2F;
            this.panelControl.Controls.Add(this.tmw_source);
            this.panelControl.Controls.Add(this.tmw_range);
            this.panelControl.Controls.Add(this.tmw_gas);
            this.panelControl.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelControl.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelControl.Location = new System.Drawing.Point(17, 74);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new System.Drawing.Size(565, 236);
            // 
            // tmw_source
            // 
            this.tmw_source.Location = new System.Drawing.Point(60, 156);
            this.tmw_source.Name = "tmw_source";
            this.tmw_source.NamePercentSpace = 60D;
            this.tmw_source.ShowDark = true;
            this.tmw_source.Size = new System.Drawing.Size(350, 38);
            this.tmw_source.TabIndex = 8;
            this.tmw_source.tagName = "CAL_VALVE_OPTIONS";
            this.tmw_source.ValuePercentSpace = 40D;
            // 
            // tmw_range
            // 
            this.tmw_range.Location = new System.Drawing.Point(60, 98);
            this.tmw_range.Name = "tmw_range";
            this.tmw_range.NamePercentSpace = 60D;
            this.tmw_range.ShowDark = true;
            this.tmw_range.Size = new System.Drawing.Size(350, 38);
            this.tmw_range.TabIndex = 7;
            this.tmw_range.tagName = "CAL_RANGE";
            this.tmw_range.ValuePercentSpace = 40D;
            // 
            // tmw_gas
            // 
            this.tmw_gas.Location = new System.Drawing.Point(60, 40);
            this.tmw_gas.Name = "tmw_gas";
            this.tmw_gas.NamePercentSpace = 60D;
            this.tmw_gas.ShowDark = true;
            this.tmw_gas.Size = new System.Drawing.Size(350, 38);
            this.tmw_gas.TabIndex = 6;
            this.tmw_gas.tagName = "CAL_GAS_OPTIONS";
            this.tmw_gas.ValuePercentSpace = 40D;
            // 
            // btStart
            // 
            this.btStart.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStart.DisabledColor = System.Drawing.Color.Empty;
            this.btStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.Location = new System.Drawing.Point(237, 325);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(120, 50);
            this.btStart.TabIndex = 3;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btDone_Click);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.Enabled = false;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.Location = new System.Drawing.Point(17, 14);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(470, 54);
            this.lbTitle.Text = "Calibration Configuration Parameters:";
            this.lbTitle.WrapperMode = BeeMobile.TransparentControls.WrapperMode.Wrapped;
            // 
            // MultiCalSetupScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.btStart);
            this.Name = "MultiCalSetupScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
