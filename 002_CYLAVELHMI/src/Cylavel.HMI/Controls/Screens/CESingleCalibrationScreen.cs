/*
 * Runs a single-point span calibration on the instrument through tags, showing live concentration
 * and stability for three primary gas tags in labels and a real-time plot. The constructor builds
 * the layout and a hidden target sub-screen. OnInitialize loads the concentration tags and looks
 * up the calibration tags, and OnGotFocus depends on those fields. OnGotFocus starts the chart and
 * subscribes to tag changes, and OnLostFocus reverses both. Buttons write command strings to
 * calCmd. Changes to calState come back through updateCalStatus, which enables buttons, sets
 * calAllowed and redraws the graph when calAllowed no longer matches calGraph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;
using Cylavel.Tags.EU;
using Cylavel.HMI.Controls.Widgets;
using static Cylavel.HMI.Controls.Widgets.RealTimePlot;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class CESingleCalibrationScreen : HmiScreen
    {
        /// <summary>
        /// Upper end, in PPB, of the stability axis: OnGotFocus converts 0 and this value to the
        /// stability tag's units to get the right axis span.
        /// </summary>
        public const double ZeroGraphRange = 20;
        /// <summary>
        /// Once calibration is allowed, the left axis spans setpoint times this fraction up to
        /// setpoint times (2 minus it); a setpoint of 400 gives 200 to 600.
        /// </summary>
        public const double SpanGraphFracRange = 0.5;
        #region Constants
        /// <summary>
        /// Fixed captions that OnInitialize writes to the span buttons in place of Localizer
        /// strings.
        /// </summary>
        private const string TO_BE_LOCALIZED_SET_NH3_TARGET = "Set NH3 Target"; 
        private const string TO_BE_LOCALIZED_CAL_NH3 = "CAL NH3";
        #endregion

        /// <summary>
        /// Concentration of the first primary tag for the selected range; it gives the single-panel
        /// text and the EU converter for the left axis minimum.
        /// </summary>
        private TagDouble concTag;
        /// <summary>
        /// Stability of the first primary tag; tryFindStab can replace it with another tag's
        /// stability.
        /// </summary>
        private TagDouble stabTag;
        /// <summary>
        /// Filled in OnInitialize in NOX, NH3, TNX order; a tag's index picks its label column and
        /// its chart colour set.
        /// </summary>
        private List<TagConcentration> _priConcTags;
        /// <summary>
        /// Command tag written by the buttons and by updateCalStatus; it holds strings such as the
        /// check type, CE_CAL, CANCEL and NONE.
        /// </summary>
        private TagEnum calCmd;
        /// <summary>
        /// State tag whose changes drive updateCalStatus and the allowed checks.
        /// </summary>
        private TagEnum calState;
        private TagEnum calSource;
        private TagEnum calRange;
        /// <summary>
        /// Assigned only in InitCheckAllowed201; read by isInRange2 and CheckAllowed201.
        /// </summary>
        private TagEnum rangeMode;
        /// <summary>
        /// Set by the Span button; when it is true, the next SUCCESS or FAILED state shows one
        /// result message box, then it is cleared.
        /// </summary>
        private bool notifyResult;
        private bool useRange2;
        /// <summary>
        /// Written to calCmd by Start and again after each SUCCESS or FAILED result.
        /// </summary>
        private string checkType;
        /// <summary>
        /// calAllowed comes from the current calibration state; calGraph records which axis layout
        /// updateGraph last applied, and a mismatch triggers a redraw.
        /// </summary>
        private bool calAllowed;
        private bool calGraph;
        /// <summary>
        /// Overlay sub-screen placed over panelMain; closing it rescales the graph.
        /// </summary>
        private CESingleCalibrationTargetScreen targetPointScreen;

        /// <summary>Whether the screen calibrates range 2 (its target sub-screen edits that range's target).</summary>
        public bool UseRange2 { get { return useRange2; } }

        /// <summary>
        /// Same as the three-argument constructor with range 1.
        /// </summary>
        public CESingleCalibrationScreen(string title, string calType)
            : this(title, calType, false)
        {
        }

        /// <summary>
        /// InitializeComponent must run before the sub-screen is positioned, because panelMain is
        /// created there.
        /// </summary>
        public CESingleCalibrationScreen(string title, string calType, bool range2)
            : base(title)
        {
            checkType = "CHECK_NH3_ALLOWED";
            calAllowed = calGraph = false;
            useRange2 = range2;
            InitializeComponent();

            // The sub-screen starts hidden and is shown only by btSpanConc_Click.
            this.targetPointScreen = new CESingleCalibrationTargetScreen(this, false);
            this.Controls.Add(this.targetPointScreen);
            this.targetPointScreen.Location = this.panelMain.Location;
            this.targetPointScreen.Hide();

			// applySkin does nothing when Shell is null.
			this.applySkin();

            this.HelpTitle = Cylavel.Common.Localizer.GetRequiredString("ConcCalHelpTitle");
            this.HelpText = Cylavel.Common.Localizer.GetRequiredString("ConcCalHelp");
        }

        /// <summary>
        /// Marshals to the UI thread, then sets captions and resolves tags. Any exception is
        /// logged, and base.OnInitialize still runs in finally, so a failure leaves the remaining
        /// tag fields null.
        /// </summary>
        public override void OnInitialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnInitialize));
                return;
            }

            try
            {

                this.lbConc.Text = Localizer.GetRequiredString("Conc").ToUpper();
				this.lbMultiConc.Text = Localizer.GetRequiredString("Conc").ToUpper();
                this.lbStab.Text = Localizer.GetRequiredString("Stab").ToUpper();
                this.lbMultiStab.Text = Localizer.GetRequiredString("Stab").ToUpper();
                // These two captions use the constants above, not localized strings.
                this.btCalB.Text = TO_BE_LOCALIZED_CAL_NH3;
                this.btTargetB.Text = TO_BE_LOCALIZED_SET_NH3_TARGET;
                this.btStart.Text = Localizer.GetRequiredString("Start");
                this.btStop.Text = Localizer.GetRequiredString("Stop");



                // The order of these names fixes index 0 as the tag that supplies concTag, stabTag
                // and the first label column; each tag is loaded before it is stored.
                string[] priGasNames = new string[] {"NOX_CONC", "NH3_CONC", "TNX_CONC"};
                this._priConcTags = new List<TagConcentration>();
                TagConcentration priConcTag;
                foreach (string ptag in priGasNames)
                {
                    priConcTag = new TagConcentration(Shell.TagsManager, ptag).Load();
                    _priConcTags.Add(priConcTag);
                }


                // Only the first primary tag feeds concTag and stabTag; range 2 selects
                // Concentration2 instead of Concentration.
                TagConcentration conc = _priConcTags[0];
                if (useRange2)
                {
                    this.concTag = conc.Concentration2;
                }
                else
                {
                    this.concTag = conc.Concentration;
                }
                this.stabTag = conc.Stability;

                // Calibration control, state, source and range tags are found by name and shared
                // by the buttons and updateCalStatus.
                this.calCmd = Shell.TagsManager.FindByName<TagEnum>("CONV_CAL_CONTROL");
                this.calState = Shell.TagsManager.FindByName<TagEnum>("CONV_CAL_STATE");
                this.calSource = Shell.TagsManager.FindByName<TagEnum>("CAL_SOURCE");
                this.calRange = Shell.TagsManager.FindByName<TagEnum>("CAL_RANGE");

                // InitCheckAllowed201 below subscribes to calState and calRange, so these lookups
                // have to come before any call into it.
                InitCheckAllowed();

                this.Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("Failed to initialize {0} screen: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Prepares the screen each time it is shown. The steps are: show the start/stop panel, set
        /// the gas labels, clear any pending result popup, sync the buttons with the current state,
        /// start the chart, fill the value labels and subscribe to tag events. Errors are logged
        /// and base.OnGotFocus still runs.
        /// </summary>
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnGotFocus));
                return;
            }

            try
            {
                this.panelControl.Show();
                this.initGasConcStab();

                notifyResult = false;
                this.updateCalStatus();

                List<RTPlotTag> plotPriConcTags = new List<RTPlotTag>();
                RTPlotTag plotTag;
                foreach (TagConcentration tag in _priConcTags)
                {
                    // Every concentration series shares one left axis from the EU value of native
                    // 0 up to 10% of the largest valid range; with a range of 500 the axis max is
                    // 50.
                    plotTag = new RTPlotTag((useRange2 ? tag.Concentration2 : tag.Concentration), concTag.EU.ConvertNativeToEu(0), 0.1 * getConcRange(), true, false);
                    plotPriConcTags.Add(plotTag);
                }
                List<RTPlotTag> plotRightTags = new List<RTPlotTag>();
                if (stabTag != null)
                {
                    // The stability axis runs from 0 to ZeroGraphRange PPB, converted to the
                    // stability tag's units; the converter is disposed once both ends are
                    // computed.
                    double stabMin = ZeroGraphRange;
                    IEuConverter stabConv = EuConverterFactory<double>.CreateConverter("PPB", stabTag);
                    double stabEuMin = stabConv.ToEu(0);
                    double stabEuMax = stabConv.ToEu(stabMin);
                    stabConv.Dispose();
                    RTPlotTag stabPlotTag = new RTPlotTag(stabTag, stabEuMin, stabEuMax, false, false);
                    plotRightTags.Add(stabPlotTag);
                }

                this.rtPlot.StartChart(plotPriConcTags, plotRightTags, Shell);
                // Resets the record of the applied layout after the chart restart. If calAllowed
                // is already true, the next updateCalStatus sees calAllowed != calGraph and runs
                // updateGraph again.
                calGraph = false;

                this.updateConcentrationValue();
                this.updateStabilityValue();

                //Toggle start and stop when confirmed
                this.calState.OnTagValueChange += new EventHandler<TagEventArgs>(this.OnCalStateChange);
                // The loop variable hides the concTag field here. The range choice must match the
                // one in OnLostFocus so that the same events are removed.
                foreach (TagConcentration concTag in _priConcTags)
                {
                    (useRange2 ? concTag.Concentration2 : concTag.Concentration).OnTagValueChange += new EventHandler<TagEventArgs>(this._conc_OnTagValueChange);
                    concTag.Stability.OnTagValueChange += new EventHandler<TagEventArgs>(this._stab_OnTagValueChange);
                }
                // Closing the target sub-screen rescales the graph, since a new span target moves
                // the axis and its reference line.
                this.targetPointScreen.OnScreenClose += new EventHandler(targetPointScreen_OnClose);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        /// <summary>
        /// Undoes OnGotFocus. Removing a new delegate instance works because delegates compare
        /// equal by target and method. A visible target sub-screen is closed before the chart
        /// stops.
        /// </summary>
        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnLostFocus));
                return;
            }

            try
            {
                this.calState.OnTagValueChange -= new EventHandler<TagEventArgs>(this.OnCalStateChange);
                if (this.targetPointScreen.Visible)
                {
                    this.targetPointScreen.CloseScreen();
                }
                foreach (TagConcentration concTag in _priConcTags)
                {
                    (useRange2 ? concTag.Concentration2 : concTag.Concentration).OnTagValueChange -= new EventHandler<TagEventArgs>(this._conc_OnTagValueChange);
                    concTag.Stability.OnTagValueChange -= new EventHandler<TagEventArgs>(this._stab_OnTagValueChange);        
                }
                this.targetPointScreen.OnScreenClose -= new EventHandler(targetPointScreen_OnClose);

                this.rtPlot.StopChart();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// Finds the first primary tag whose Gas equals the argument. stabTag changes only when
        /// that tag's stability exists and is valid; otherwise stabTag keeps its value and the
        /// method returns false.
        /// </summary>
        private bool tryFindStab(string gas)
        {
            TagConcentration cTag = _priConcTags.Find(delegate(TagConcentration tag)
                                                      {
                                                          return tag.Gas == gas;
                                                      }
            );
            if (cTag != null && cTag.Stability != null && cTag.Stability.IsValueValid)
            {
                stabTag = cTag.Stability;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skins the panels and buttons and colours each label column. Column n uses Chart.Sets and
        /// RightSets at index n-1, the same index as its tag in _priConcTags.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(this.panelMain, SkinType.Light);
            HmiSkinner.Apply(this.panelSingle, SkinType.Light);
            // Set after HmiSkinner.Apply so that these border values are the ones left in place.
            this.panelSingle.BorderWidth = 0f;
            this.panelSingle.BorderColor = Color.Transparent;

            this.lbGas.ForeColor = this.lbConc.ForeColor = Shell.SkinV2.Screen.Chart.Sets[0];
            this.lbStab.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[0];
            this.lbGas.BackColor = this.lbConc.BackColor = this.lbStab.BackColor = Color.Transparent;

			HmiSkinner.Apply(this.panelMulti, SkinType.Light);
			this.panelMulti.BorderWidth = 0f;
			this.panelMulti.BorderColor = Color.Transparent;

			this.lbMultiConc.ForeColor = Shell.SkinV2.Screen.Chart.Sets[0];
			this.lbMultiStab.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[0];
			this.lbMultiConc.BackColor = this.lbMultiStab.BackColor = Color.Transparent;
			this.lbMultiGas1.ForeColor = this.lbMultiConc1.ForeColor = Shell.SkinV2.Screen.Chart.Sets[0];
			this.lbMultiStab1.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[0];
			this.lbMultiGas1.BackColor = this.lbMultiConc1.BackColor = this.lbMultiStab1.BackColor = Color.Transparent;

			this.lbMultiGas2.ForeColor = this.lbMultiConc2.ForeColor = Shell.SkinV2.Screen.Chart.Sets[1];
			this.lbMultiStab2.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[1];
			this.lbMultiGas2.BackColor = this.lbMultiConc2.BackColor = this.lbMultiStab2.BackColor = Color.Transparent;
			this.lbMultiGas3.ForeColor = this.lbMultiConc3.ForeColor = Shell.SkinV2.Screen.Chart.Sets[2];
			this.lbMultiStab3.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[2];
			this.lbMultiGas3.BackColor = this.lbMultiConc3.BackColor = this.lbMultiStab3.BackColor = Color.Transparent;


			HmiSkinner.Apply(this.panelControl, SkinType.Light);
			HmiSkinner.Apply(this.panelSpan, SkinType.Light);
            HmiSkinner.Apply(this.btStart, SkinType.Light);
            HmiSkinner.Apply(this.btStop, SkinType.Light);
            HmiSkinner.Apply(this.btCalB, SkinType.Light);
            HmiSkinner.Apply(this.btTargetB, SkinType.Light);
        }

        /// <summary>
        /// With one tag it fills the single panel. With two or three it fills the multi panel and
        /// hides the third column when only two exist. With no tags it changes nothing.
        /// </summary>
        private void initGasConcStab()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.initGasConcStab));
                return;
            }
            int tagCnt = _priConcTags.Count;
            if (tagCnt > 0)
            {
                if (tagCnt == 1)
                {
                    this.lbGas.Text = Conc.GasNameFromTagHmiLabel(_priConcTags[0].Concentration.HmiLabel);
                    this.panelSingle.Show();
                    this.panelMulti.Hide();
                }
                else
                {
                    this.lbMultiGas1.Text = Conc.GasNameFromTagHmiLabel(_priConcTags[0].Concentration.HmiLabel);
                    this.lbMultiGas2.Text = Conc.GasNameFromTagHmiLabel(_priConcTags[1].Concentration.HmiLabel);
                    if (tagCnt > 2)
                    {
                        this.lbMultiGas3.Text = Conc.GasNameFromTagHmiLabel(_priConcTags[2].Concentration.HmiLabel);
                    }
                    else
                    {
                        this.lbMultiGas3.Hide();
                        this.lbMultiConc3.Hide();
                        this.lbMultiStab3.Hide();
                    }
                    this.panelSingle.Hide();
                    this.panelMulti.Show();
                }
            }
        }

        /// <summary>
        /// True for CALIBRATING, SUCCESS, FAILED and any state containing "_ALLOWED", such as
        /// CE_ALLOWED or NEITHER_ALLOWED; false for CANCELED, any other state, or null.
        /// </summary>
        private bool isActive()
        {
            string state = calState.ValueStr;
            return (state != null && (state.Equals("CALIBRATING")
                || state.Contains("_ALLOWED")
                || state.Equals("SUCCESS") || state.Equals("FAILED")));
        }

        /// <summary>
        /// True when the pending command starts with CHECK_, for example the checkType
        /// "CHECK_NH3_ALLOWED"; false when it is null.
        /// </summary>
        private bool isCmdCheck()
        {
            string command = calCmd.ValueStr;
            return (command != null && command.StartsWith("CHECK_"));
        }

        /// <summary>
        /// Both conditions are required: a SINGLE range mode counts as range 1 whatever calRange
        /// holds.
        /// </summary>
        private bool isInRange2()
        {
            return (rangeMode.ValueStr == "DUAL"
                && calRange.ValueStr == "RANGE2");
        }

        /// <summary>
        /// Example: a range-1 screen while the state is CALIBRATING, the mode is DUAL and calRange
        /// is RANGE2 gives isInRange2 true, which differs from useRange2, so this returns true.
        /// </summary>
        private bool isAnotherRangeActive()
        {
            return (this.isActive() && (this.useRange2 != this.isInRange2()));
        }

        private void updateGraph()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.updateGraph));
                return;
            }

            if (!calAllowed)
            {
                rtPlot.LeftYAxis.AutoScale(true, false);
                rtPlot.LeftYAxis.MinScale(concTag.EU.ConvertNativeToEu(0));
                rtPlot.LeftYAxis.MaxScale(0.1 * getConcRange());
                rtPlot.LeftYAxis.ShowLine1(false);
                rtPlot.LeftYAxis.ShowLine2(false);
            }
            else
            {
                rtPlot.LeftYAxis.AutoScale(false, false);
                rtPlot.LeftYAxis.ShowLine1(false);
                double conc = getSpanSetptForPlot();
                rtPlot.LeftYAxis.MinScale(conc * SpanGraphFracRange);
                rtPlot.LeftYAxis.MaxScale(conc * (2 - SpanGraphFracRange));
                rtPlot.LeftYAxis.ShowLine2(true);
                rtPlot.LeftYAxis.SetLine2(conc);
            }
            // Records the layout just applied so that updateCalStatus redraws only when calAllowed
            // changes.
            calGraph = calAllowed;
        }

        private void stopCheck()
        {
            // Goes through SetCmdWithChange, so CANCEL is still sent as a change when the tag
            // already holds it.
            this.SetCmdWithChange("CANCEL");
        }

        /// <summary>
        /// Returns the first primary tag's span setpoint for the selected range. It returns 400
        /// when there are no tags or when reading the setpoint throws, because the exception is
        /// swallowed.
        /// </summary>
        private double getSpanSetpt()
        {
            double result = 400;
            try
            {
                if (_priConcTags != null && _priConcTags.Count > 0)
                {
                    TagConcentration tConc = _priConcTags[0];
                    if (useRange2)
                    {
                        result = tConc.Span2Setpoint.EU.Value;
                    }
                    else
                    {
                        result = tConc.Span1Setpoint.EU.Value;
                    }
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns the largest span setpoint among primary tags with a valid concentration; range 2
        /// also needs non-null Concentration2 and Span2Setpoint. Setpoints of 400 and 200 give 400.
        /// If no tag qualifies, or every setpoint is at or below -1000, it returns 1000.
        /// </summary>
        private double getSpanSetptForPlot()
        {
            double max = -1000;
            bool foundOne = false;
            foreach (TagConcentration priTag in _priConcTags)
            {
                if (useRange2)
                {
                    if (priTag.Concentration2 != null && priTag.Concentration2.IsValueValid &&
                        priTag.Span2Setpoint != null
                      )
                    {
                        if (priTag.Span2Setpoint.EU.Value > max)
                        {
                            max = priTag.Span2Setpoint.EU.Value;
                            foundOne = true;
                        }
                    }
                }
                else
                {
                    if (priTag.Concentration.IsValueValid)
                    {
                        if (priTag.Span1Setpoint.EU.Value > max)
                        {
                            max = priTag.Span1Setpoint.EU.Value;
                            foundOne = true;
                        }
                    }
                }
            }
            if (!foundOne)
            {
                return 1000; //default value in case of no validated tag
            }
            return max;
        }

        /// <summary>
        /// Same scan as above over Range or Range2, and a tag also needs a non-null range tag.
        /// Ranges of 500 and 2000 give 2000, so the idle axis max becomes 200; if no tag qualifies
        /// it returns 1000.
        /// </summary>
        private double getConcRange()
        {
            double max = -1000;
            bool foundOne = false;
            foreach (TagConcentration priTag in _priConcTags)
            {
                if (useRange2)
                {
                    if (priTag.Concentration2.IsValueValid && priTag.Range2 != null)
                    {
                        if (priTag.Range2.EU.Value > max)
                        {
                            max = priTag.Range2.EU.Value;
                            foundOne = true;
                        }
                    }
                }
                else
                {
                    if (priTag.Concentration.IsValueValid && priTag.Range != null)
                    {
                        if (priTag.Range.EU.Value > max)
                        {
                            max = priTag.Range.EU.Value;
                            foundOne = true;
                        }
                    }
                }
            }
            if (!foundOne)
            {
                return 1000; //default value in case of no validated tag
            }
            return max;
        }

        /// <summary>
        /// The single panel shows concTag prefixed with "Conc"; the multi panel shows each tag's
        /// selected-range concentration, and the third column is written only when three tags
        /// exist.
        /// </summary>
        private void updateConcentrationValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.updateConcentrationValue));
                return;
            }

            int tagCnt = _priConcTags.Count;
            if (tagCnt > 0)
            {
                if (tagCnt == 1)
                {
                    this.lbConc.Text = "Conc " + FormatConc(this.concTag);
                }
                else
                {
                    if (useRange2)
                    {
                        this.lbMultiConc1.Text = FormatConc(_priConcTags[0].Concentration2);
                        this.lbMultiConc2.Text = FormatConc(_priConcTags[1].Concentration2);
                        if (tagCnt > 2)
                        {
                            this.lbMultiConc3.Text = FormatConc(_priConcTags[2].Concentration2);
                        }
                    }
                    else
                    {
                        this.lbMultiConc1.Text = FormatConc(_priConcTags[0].Concentration);
                        this.lbMultiConc2.Text = FormatConc(_priConcTags[1].Concentration);
                        if (tagCnt > 2)
                        {
                            this.lbMultiConc3.Text = FormatConc(_priConcTags[2].Concentration);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The single panel uses the stabTag field, which tryFindStab may have changed; the multi
        /// panel reads each tag's Stability directly.
        /// </summary>
        private void updateStabilityValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.updateStabilityValue));
                return;
            }
            int tagCnt = _priConcTags.Count;
            if (tagCnt > 0)
            {
                if (tagCnt == 1)
                {
                    this.lbStab.Text = "Stab " + FormatConc(this.stabTag);
                }
                else
                {
                    this.lbMultiStab1.Text = FormatConc(_priConcTags[0].Stability);
                    this.lbMultiStab2.Text = FormatConc(_priConcTags[1].Stability);
                    if (tagCnt > 2)
                    {
                        this.lbMultiStab3.Text = FormatConc(_priConcTags[2].Stability);
                    }
                }
            }
        }

        /// <summary>
        /// Joins the EU display value and units with a space; a null tag yields an empty string, so
        /// the label is blanked.
        /// </summary>
        private string FormatConc(TagDouble conc)
        {
            if (conc != null)
            {
                return String.Format("{0} {1}", conc.EU.HmiValueStr, conc.EU.HmiUnitsStr);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Maps the calibration state to button enables and calAllowed, and acknowledges commands
        /// by writing NONE back to calCmd. It ends by redrawing the graph if calAllowed changed.
        /// </summary>
        private void updateCalStatus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.updateCalStatus));
                return;
            }
            switch (calState.ValueStr)
            {
                // Span is possible: Start is off, and a pending CHECK_ command is cleared now that
                // the controller has answered it.
                case "CE_ALLOWED":
                    this.btStart.Enabled = false;
                    this.btStop.Enabled = true;
                    this.btCalB.Enabled = true;
                    this.btTargetB.Enabled = true;
                    calAllowed = true;

                    if (isCmdCheck())
                    {
                        this.calCmd.ValueStr = "NONE";
                    }
                    break;
                // Span is off while calibrating; a CALIBRATE command is reset to NONE.
                case "CALIBRATING":
                    this.btStart.Enabled = false;
                    this.btStop.Enabled = true;
                    this.btCalB.Enabled = false;
                    this.btTargetB.Enabled = true;

                    if (this.calCmd.ValueStr.Equals("CALIBRATE"))
                    {
                        this.calCmd.ValueStr = "NONE";
                    }
                    break;
                // Only Start is enabled. A pending CANCEL is acknowledged, and any result popup is
                // dropped.
                case "CANCELED":
                    //Start is enabled;
                    this.btStart.Enabled = true;
                    this.btStop.Enabled = false;
                    this.btCalB.Enabled = false;
                    this.btTargetB.Enabled = false;
                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        this.calCmd.ValueStr = "NONE";
                    }
                    calAllowed = false;
                    break;
                // All buttons are off. The result popup appears only after a Span press. Writing
                // NONE and then checkType makes the new check command a value change even if
                // calCmd already held checkType.
                case "SUCCESS":
                case "FAILED":
                    //Neither are enabled;
                    this.btStart.Enabled = false;
                    this.btStop.Enabled = false;
                    this.btCalB.Enabled = false;
                    this.btTargetB.Enabled = false;
                    calAllowed = false;
                    this.calCmd.ValueStr = "NONE";
                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("CalResult"),
                            this.calState.HmiValueStr,
                            MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    this.calCmd.ValueStr = checkType;
                    break;
                // Also covers any unlisted state and a null state, which a string switch sends to
                // default.
                case "NEITHER_ALLOWED":
                default:
                    this.btStart.Enabled = false;
                    this.btStop.Enabled = true;
                    this.btCalB.Enabled = false;
                    this.btTargetB.Enabled = true;
                    calAllowed = false;
                    if (isCmdCheck())
                    {
                        this.calCmd.ValueStr = "NONE";
                    }
                    break;
            }//End switch

            // Redraws only on a change, so repeated state events do not reset the axis.
            if (calAllowed != calGraph)
            {
                updateGraph();
            }
        }

        /// <summary>
        /// When the tag already holds cmd, NONE is written first, so a second identical command
        /// still changes the value; sending CANCEL while calCmd is CANCEL writes NONE and then
        /// CANCEL.
        /// </summary>
        private void SetCmdWithChange(string cmd)
        {
            if (calCmd.ValueStr == cmd)
            {
                calCmd.ValueStr = "NONE";
            }
            calCmd.ValueStr = cmd;
        }

        #region Events
        private void btStart_Click(object sender, EventArgs e)
        {
            // The range is written before the command, so calRange already shows this screen's
            // range when the check command arrives.
            calRange.ValueStr = useRange2 ? "RANGE2" : "RANGE1";
            calCmd.ValueStr = checkType;
        }

        private void btStop_Click(object sender, EventArgs e)
        {
            this.stopCheck();
        }

        private void btCalibratePoint_Click(object sender, EventArgs e)
        {
            // Arms the one-time result popup shown when the state reaches SUCCESS or FAILED.
            notifyResult = true;
            calCmd.ValueStr = "CE_CAL";
        }

        private void btSpanConc_Click(object sender, EventArgs e)
        {
            // Shows the target overlay; its close event triggers updateGraph.
            this.targetPointScreen.OpenScreen();
        }

        #endregion


        #region Event Handlers
        /// <summary>
        /// updateCalStatus and the value updaters marshal themselves to the UI thread when needed.
        /// </summary>
        private void OnCalStateChange(object sender, TagEventArgs e)
        {
            this.updateCalStatus();
        }

        private void _conc_OnTagValueChange(object sender, TagEventArgs e)
        {
            this.updateConcentrationValue();
        }

        private void _stab_OnTagValueChange(object sender, TagEventArgs e)
        {
            this.updateStabilityValue();
        }

        private void targetPointScreen_OnClose(object sender, EventArgs e)
        {
            this.updateGraph();
        }
        #endregion

        #region CheckAllowed
        /// <summary>
        /// Looks up the range mode tag and makes mode, state and range changes re-run the
        /// display-allow handler, so availability follows each of them.
        /// </summary>
        protected override void InitCheckAllowed201()
        {
            this.rangeMode = Shell.TagsManager.FindByName<TagEnum>("SV_RANGE_MODE");
            this.rangeMode.OnTagValueChange += DisplayAllow_TagValueChange;
            this.calState.OnTagValueChange += DisplayAllow_TagValueChange;
            this.calRange.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        /// <summary>
        /// A range-2 screen is unavailable unless the mode is DUAL, and either screen is
        /// unavailable while the other range is active. For example, a range-2 screen with the mode
        /// not DUAL returns false.
        /// </summary>
        protected override bool CheckAllowed201()
        {
            if (useRange2 && 
                rangeMode.ValueStr != "DUAL")
            {
                return false;
            }
            if (isAnotherRangeActive())
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
