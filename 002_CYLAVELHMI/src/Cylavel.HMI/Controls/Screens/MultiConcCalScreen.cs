/*
 * Runs a zero or span concentration check through three instrument tags: a command tag that Start
 * and Stop write, a range tag written just before Start's command, and a state tag whose changes
 * update the status label. When the screen gets focus it subscribes to the state tag. It then
 * either opens the setup sub-screen or has the setup configure the calibration directly. Configure
 * takes the setup's range and gas tags (setupScreen.CalGasTags), fills up to three gas rows and
 * hands the same gas tags to the target sub-screen. OnInitialize has to run before focus, because
 * the focus handlers use the tags it looks up.
 */
using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.HMI.Controls.Widgets;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Concentration zero or span check of the gases the calibration setup sub-screen (MultiCalSetupScreen) picks:
    /// where the instrument gives a choice of gas, range or valve the setup opens first, and its Start configures the
    /// calibration here and starts it. The configured gases' concentrations and the calibration's state (CONC_CAL_STATE)
    /// show above the buttons; Targets opens their target values (MultiTargetScreen).
    /// </summary>
    public class MultiConcCalScreen : HmiScreen
    {
        #region data
        /// <summary>
        /// Set once in the constructor; it chooses CHECK_SPAN or CHECK_ZERO on Start and the span
        /// or zero wording of the Targets button and target sub-screen.
        /// </summary>
        bool doSpan;
        /// <summary>
        /// Value written to CAL_RANGE on Start; it stays RANGE1 until Configure replaces it.
        /// </summary>
        string calRangeValue = "RANGE1";
        /// <summary>
        /// These three tags are null until OnInitialize finds them; the focus handlers and buttons
        /// read them.
        /// </summary>
        TagEnum calCmd;
        TagEnum calState;
        TagEnum calRange;
        MultiCalSetupScreen setupScreen;
        MultiTargetScreen targetScreen;
        #endregion

        #region screen
        /// <summary>Constructor: a zero check, or a span check when doSpan is set.</summary>
        public MultiConcCalScreen(string title, bool doSpan)
            : base(title)
        {
            this.doSpan = doSpan;
            InitializeComponent();

            // The setup gets this screen as its parent; both sub-screens are placed at this
            // screen's origin and stay hidden until opened.
            setupScreen = new MultiCalSetupScreen();
            setupScreen.parent = this;
            targetScreen = new MultiTargetScreen(this, doSpan);
            foreach (Control sub in new Control[] { setupScreen, targetScreen })
            {
                Controls.Add(sub);
                sub.Location = new System.Drawing.Point(0, 0);
                sub.Hide();
            }

            btStart.Text = Localizer.GetRequiredString("Start");
            btStop.Text = Localizer.GetRequiredString("Stop");
            // The localization key follows doSpan, so one class serves both the zero and the span
            // screen.
            btTargets.Text = Localizer.GetRequiredString(doSpan ? "SpanTargetValues" : "ZeroTargetValues");
            lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
            applySkin();
        }

        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                calCmd = Shell.TagsManager.FindByName<TagEnum>("CONC_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("CONC_CAL_STATE");
                calRange = Shell.TagsManager.FindByName<TagEnum>("CAL_RANGE");
                setupScreen.OnInitialize();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // In finally, so base initialization runs even when a tag lookup throws and the
                // error is only logged.
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            try
            {
                // Subscribing before the first read means a state change right after the read
                // still updates the label; OnLostFocus removes the handler, so repeated focus
                // cycles keep one subscription.
                calState.OnTagValueChange += OnCalStateChange;
                updateCalStatus();
                setupScreen.OnGotFocus();
                if (setupScreen.CanConfigure())
                {
                    setupScreen.OpenScreen();
                }
                else
                {
                    setupScreen.ConfigureCalibration();
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            // Closes whichever sub-screen is open before the state handler is removed.
            if (setupScreen.Visible) setupScreen.CloseScreen();
            if (targetScreen.Visible) targetScreen.CloseScreen();
            calState.OnTagValueChange -= OnCalStateChange;
            base.OnLostFocus();
        }

        public override void RefreshData()
        {
            foreach (GasDisplayWidget gas in gasDisplays)
            {
                // Hidden rows, the ones Configure left without a gas, are skipped.
                if (gas.Visible) gas.UpdateValue();
            }
            base.RefreshData();
        }

        /// <summary>Takes the setup's range and shows its gases and their targets; the valve is on the instrument already (CAL_VALVE_OPTIONS).</summary>
        public void Configure(string range, string source)
        {
            calRangeValue = range;
            targetScreen.LoadGasTags(setupScreen.CalGasTags);
            for (int i = 0; i < gasDisplays.Length; i++)
            {
                // Row i is shown only if the setup has an i-th gas tag with a concentration; e.g.
                // with two gas tags rows 0 and 1 show and row 2 hides, and gas tags past the third
                // get no row.
                bool shown = i < setupScreen.CalGasTags.Count && setupScreen.CalGasTags[i].Concentration != null;
                if (shown)
                {
                    string name = setupScreen.CalGasTags[i].Concentration.Name;
                    // The second argument is true when the concentration tag's name ends with
                    // CONC2_SUFFIX.
                    gasDisplays[i].SetConc(name, name.EndsWith(Cylavel.Tags.Concentration.Conc.CONC2_SUFFIX));
                }
                gasDisplays[i].Visible = shown;
            }
        }

        /// <summary>Shows the instrument's state of the calibration.</summary>
        void updateCalStatus()
        {
            // Called both from OnGotFocus and from the tag's change event; when not on the
            // control's thread it re-runs itself there through Invoke before touching the label.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateCalStatus));
                return;
            }

            switch (calState.ValueStr)
            {
                case "CHECKING_ZERO": lbStatusVal.Text = Localizer.GetRequiredString("CheckingZero"); break;
                case "CHECKING_SPAN": lbStatusVal.Text = Localizer.GetRequiredString("CheckingSpan"); break;
                case "CANCELED": lbStatusVal.Text = Localizer.GetRequiredString("Canceled"); break;
                // Any other state value, including ones not listed here, shows Idle.
                default: lbStatusVal.Text = Localizer.GetRequiredString("Idle"); break;
            }
        }

        void applySkin()
        {
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(panelControl, SkinType.Light);
            HmiSkinner.Apply(btStart, SkinType.Light);
            HmiSkinner.Apply(btStop, SkinType.Light);
            HmiSkinner.Apply(btTargets, SkinType.Light);
            foreach (GasDisplayWidget gas in gasDisplays)
            {
                HmiSkinner.Apply(gas, SkinType.Shell);
            }
        }
        #endregion

        #region event handlers
        /// <summary>Starts the check on the configured range.</summary>
        public void btStart_Click(object sender, EventArgs e)
        {
            // The range goes out before the command, so CAL_RANGE already holds it when
            // CONC_CAL_CONTROL changes.
            calRange.ValueStr = calRangeValue;
            calCmd.ValueStr = doSpan ? "CHECK_SPAN" : "CHECK_ZERO";
        }

        void btStop_Click(object sender, EventArgs e)
        {
            // Stop only writes CANCEL; the label changes once CONC_CAL_STATE reports a new value.
            calCmd.ValueStr = "CANCEL";
        }

        void btTargets_Click(object sender, EventArgs e)
        {
            targetScreen.OpenScreen();
        }

        void OnCalStateChange(object sender, TagEventArgs e)
        {
            updateCalStatus();
        }
        #endregion

        #region form crap
        HmiRoundPanel panelControl;
        HmiButton btStart;
        HmiButton btStop;
        HmiButton btTargets;
        HmiRoundPanel panelGas;
        /// <summary>
        /// Three fixed rows, placed at y = 8 + 57 × i (8, 65, 122) inside panelGas.
        /// </summary>
        GasDisplayWidget[] gasDisplays;
        HmiLabel lbStatus;
        HmiLabel lbStatusVal;

        private void InitializeComponent()
        {
            this.panelGas = new HmiRoundPanel();
            this.gasDisplays = new GasDisplayWidget[] { new GasDisplayWidget(), new GasDisplayWidget(), new GasDisplayWidget() };
            this.lbStatus = new HmiLabel();
            this.lbStatusVal = new HmiLabel();
            this.panelControl = new HmiRoundPanel();
            this.btStart = new HmiButton();
            this.btStop = new HmiButton();
            this.btTargets = new HmiButton();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGas: a row per configured gas
            // 
            for (int i = 0; i < this.gasDisplays.Length; i++)
            {
                this.gasDisplays[i].Location = new System.Drawing.Point(0, 8 + 57 * i);
                this.gasDisplays[i].Name = "gasDisplay" + (i + 1);
                this.gasDisplays[i].Size = new System.Drawing.Size(540, 49);
                this.gasDisplays[i].Visible = false;
                this.panelGas.Controls.Add(this.gasDisplays[i]);
            }
            // 
            // lbStatus, lbStatusVal: the calibration's state below the gases
            // 
            this.lbStatus.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(12, 240);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(120, 40);
            this.lbStatus.Text = "Status:";
            this.lbStatusVal.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.lbStatusVal.Location = new System.Drawing.Point(140, 240);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(400, 40);
            this.panelGas.Controls.Add(this.lbStatus);
            this.panelGas.Controls.Add(this.lbStatusVal);
            this.panelGas.BackColor = System.Drawing.Color.Black;
            this.panelGas.Location = new System.Drawing.Point(7, 3);
            this.panelGas.Name = "panelGas";
            this.panelGas.Radius = 15;
            this.panelGas.Size = new System.Drawing.Size(582, 300);
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.btStart);
            this.panelControl.Controls.Add(this.btStop);
            this.panelControl.Controls.Add(this.btTargets);
            this.panelControl.Location = new System.Drawing.Point(7, 310);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new System.Drawing.Size(582, 74);
            // 
            // btStart
            // 
            this.btStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.Location = new System.Drawing.Point(12, 12);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(120, 50);
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // btStop
            // 
            this.btStop.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStop.Location = new System.Drawing.Point(144, 12);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(120, 50);
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // btTargets
            // 
            this.btTargets.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btTargets.Location = new System.Drawing.Point(350, 12);
            this.btTargets.Name = "btTargets";
            this.btTargets.Size = new System.Drawing.Size(220, 50);
            this.btTargets.Text = "Targets";
            this.btTargets.Click += new System.EventHandler(this.btTargets_Click);
            // 
            // MultiConcCalScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelGas);
            this.Controls.Add(this.panelControl);
            this.Name = "MultiConcCalScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
