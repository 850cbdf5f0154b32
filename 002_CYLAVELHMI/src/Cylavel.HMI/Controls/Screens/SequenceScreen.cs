/*
 * A settings sub-screen that shows and edits sequence tags: name, repeat count, and the timer,
 * input and output enable flags. Initialize localizes the labels, initializes the three child
 * editor screens and binds the tag fields by name, so it must run before OpenScreen; otherwise the
 * tag fields are null, the first Update throws, and the exception is only logged. OpenScreen
 * copies tag values into the controls and then subscribes to tag changes, and CloseScreen removes
 * those subscriptions. Toggles and editors write to tags, and the change events come back through
 * the Update methods to redraw the controls. Done writes "APPLY" to the control tag and closes the
 * screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class SequenceScreen : HmiSubScreen
    {
        /// <summary>
        /// Tag fields stay null until Initialize looks them up through Shell.TagsManager.
        /// </summary>
        private TagString seqName;
        private TagInt repeatCnt;
        private TagBool inputEnable;
        private TagBool outputEnable;
        private TagBool timerEnable;
        private TagInt timerStart;
        private TagInt timerDelta;
        private TagEnum seqCmd;
        /// <summary>
        /// Child editor screens are siblings of this screen in the parent's Controls and share its
        /// Location, so they draw over it when opened.
        /// </summary>
        SequenceIOBitScreen inputBitScreen;
        SequenceIOBitScreen outputBitScreen;
        SequenceTimerScreen timerScreen;

        private IContainer components;
        private HmiButton btDone;
        private HmiLabel lbTimerEnable;
        private HmiCheckbox chkTimer;
        private HmiButton btTimer;
        private HmiRoundPanel pnlTimer;
        private HmiRoundPanel pnlRepeat;
        private HmiButton btRepeat;
        private HmiLabel lbRepeat;
        private HmiRoundPanel pnlInput;
        private HmiButton btInput;
        private HmiLabel lbInputEnable;
        private HmiRoundPanel pnlOutput;
        private HmiButton btOutput;
        private HmiLabel lbOutputEnable;
        private HmiCheckbox chkInput;
        private HmiCheckbox chkOutput;
        private HmiLabel lbTimer;
        private HmiLabel lbInput;
        private HmiLabel lbOutput;
        private HmiRoundPanel pnlName;
        private HmiLabel lbName;
        private HmiButton btName;

        public SequenceScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();
            
             // Each child is added to the parent screen's collection, not to this control, and
             // stays hidden until its Edit button calls OpenScreen on it.
             inputBitScreen = new SequenceIOBitScreen( screen, "SEQUENCE_CCINPUT_VALUE");
             screen.Controls.Add(inputBitScreen);
             inputBitScreen.Location = this.Location;
             inputBitScreen.Hide();
             outputBitScreen = new SequenceIOBitScreen(screen, "SEQUENCE_CCOUTPUT_VALUE");
             screen.Controls.Add(outputBitScreen);
             outputBitScreen.Location = this.Location;
             outputBitScreen.Hide();
             timerScreen = new SequenceTimerScreen(screen);
             screen.Controls.Add(timerScreen);
             timerScreen.Location = this.Location;
             timerScreen.Hide();

            // Does nothing when Shell is null, so the designer-set colours remain.
            applySkin();
        }

        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }
            try
            {
                // The controls are refreshed before the handlers are attached, so the screen shows
                // current values even if no tag changes while it is open.
                UpdateName();
                UpdateRepeat();
                UpdateTimer();
                UpdateInput();
                UpdateOutput();

                // Each open adds one handler per tag and CloseScreen removes one, so opening twice
                // without closing would run each Update twice per change.
                seqName.OnTagValueChange += SeqName_OnTagValueChange;
                repeatCnt.OnTagValueChange += RepeatCnt_OnTagValueChange;
                timerEnable.OnTagValueChange += TimerEnable_OnTagValueChange;
                inputEnable.OnTagValueChange += InputEnable_OnTagValueChange;
                outputEnable.OnTagValueChange += OutputEnable_OnTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("SequenceScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                // Runs in finally, so the screen still opens when a refresh or subscription
                // throws.
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }
            try
            {
                // A failure here, such as a null tag field after a failed Initialize, is logged at
                // Info level and the base close still runs.
                seqName.OnTagValueChange -= SeqName_OnTagValueChange;
                repeatCnt.OnTagValueChange -= RepeatCnt_OnTagValueChange;
                timerEnable.OnTagValueChange -= TimerEnable_OnTagValueChange;
                inputEnable.OnTagValueChange -= InputEnable_OnTagValueChange;
                outputEnable.OnTagValueChange -= OutputEnable_OnTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("SequenceScreen.CloseScreen already called: {0}", ex.Message));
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
                // The steps run in order inside one try, so an exception stops the rest; for
                // example, a failing Localizer call leaves every tag field below it null.
                inputBitScreen.Initialize();
                outputBitScreen.Initialize();
                timerScreen.Initialize();
                lbName.Text = Localizer.GetRequiredString("Name");
                lbRepeat.Text = Localizer.GetRequiredString("RepeatCount");
                lbTimer.Text = Localizer.GetRequiredString("Timer");
                lbTimerEnable.Text = Localizer.GetRequiredString("Enable");
                btTimer.Text = Localizer.GetRequiredString("Edit");
                lbInput.Text = Localizer.GetRequiredString("InputCC");
                lbInputEnable.Text = Localizer.GetRequiredString("Enable");
                btInput.Text = Localizer.GetRequiredString("Edit");
                lbOutput.Text = Localizer.GetRequiredString("OutputCC");
                lbOutputEnable.Text = Localizer.GetRequiredString("Enable");
                btOutput.Text = Localizer.GetRequiredString("Edit");

                btDone.Text = Localizer.GetRequiredString("Done");
                // Tags are bound by fixed names; the child IO screens get their own value tag
                // names in the constructor.
                seqName = Shell.TagsManager.FindByName<TagString>("SEQUENCE_NAME");
                repeatCnt = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_REP_COUNT");
                inputEnable = Shell.TagsManager.FindByName<TagBool>("SEQUENCE_CCINPUT_ENABLE");
                outputEnable = Shell.TagsManager.FindByName<TagBool>("SEQUENCE_CCOUTPUT_ENABLE");
                timerEnable = Shell.TagsManager.FindByName<TagBool>("SEQUENCE_TIMER_ENABLE");
                timerStart = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_TIMER_START");
                timerDelta = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_TIMER_DELTA");
                seqCmd = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_CONFIG_CONTROL");
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("SequenceScreen.Initialize exception: {0}", ex.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        private void applySkin()
        {
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(btDone, SkinType.Regular);

            // The name and repeat buttons get the Editable skin, while the three Edit buttons get
            // Light.
            HmiSkinner.Apply(pnlName, SkinType.Light);
            HmiSkinner.Apply(lbName, SkinType.Light);
            HmiSkinner.Apply(btName, SkinType.Editable);

            HmiSkinner.Apply(pnlRepeat, SkinType.Light);
            HmiSkinner.Apply(lbRepeat, SkinType.Light);
            HmiSkinner.Apply(btRepeat, SkinType.Editable);

            HmiSkinner.Apply(pnlTimer, SkinType.Light);
            HmiSkinner.Apply(lbTimerEnable, SkinType.Light);
            HmiSkinner.Apply(lbTimerEnable, SkinType.Light);
            HmiSkinner.Apply(chkTimer, SkinType.Light);
            HmiSkinner.Apply(btTimer, SkinType.Light);

            HmiSkinner.Apply(pnlInput, SkinType.Light);
            HmiSkinner.Apply(lbInputEnable, SkinType.Light);
            HmiSkinner.Apply(lbInputEnable, SkinType.Light);
            HmiSkinner.Apply(chkInput, SkinType.Light);
            HmiSkinner.Apply(btInput, SkinType.Light);

            HmiSkinner.Apply(pnlOutput, SkinType.Light);
            HmiSkinner.Apply(lbOutputEnable, SkinType.Light);
            HmiSkinner.Apply(lbOutputEnable, SkinType.Light);
            HmiSkinner.Apply(chkOutput, SkinType.Light);
            HmiSkinner.Apply(btOutput, SkinType.Light);

        }
        void UpdateName()
        {
            // Every Update and Toggle method re-invokes itself on the UI thread, because tag
            // change events may arrive on another thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateName));
                return;
            }
            btName.Text = seqName.ValueStr;
        }
        void UpdateRepeat()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateRepeat));
                return;
            }
            // Shows HmiValueStr, the same property family the repeat editor writes through EU.
            btRepeat.Text = repeatCnt.HmiValueStr;
        }
        void UpdateTimer()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateTimer));
                return;
            }
            // The chained assignment drives both controls from one value: with timerEnable false,
            // chkTimer is unchecked and btTimer is disabled, so Edit works only while the feature
            // is enabled.
            btTimer.Enabled = chkTimer.Checked = timerEnable.Value;
        }
        void ToggleTimerEnable()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ToggleTimerEnable));
                return;
            }
            // Only the tag is written; the checkbox and button are redrawn through
            // TimerEnable_OnTagValueChange and UpdateTimer while the screen is subscribed.
            timerEnable.Value = !timerEnable.Value;
        }
        void UpdateInput()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateInput));
                return;
            }
            btInput.Enabled = chkInput.Checked = inputEnable.Value;
        }
        void ToggleInputEnable()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ToggleInputEnable));
                return;
            }
            inputEnable.Value =  !inputEnable.Value;
            // The checkbox is also set here directly, but btInput.Enabled still waits for the
            // change event to reach UpdateInput.
            chkInput.Checked = inputEnable.Value;
        }
        void UpdateOutput()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateOutput));
                return;
            }
            btOutput.Enabled = chkOutput.Checked= outputEnable.Value;
        }
        void ToggleOutputEnable()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ToggleOutputEnable));
                return;
            }
            outputEnable.Value = !outputEnable.Value;
        }
        /// <summary>
        /// Each change handler only forwards to its Update method, which does its own thread
        /// marshalling.
        /// </summary>
        private void SeqName_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateName();
        }
        private void RepeatCnt_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateRepeat();
        }
        private void TimerEnable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateTimer();
        }
        private void InputEnable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateInput();
        }
        private void OutputEnable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateOutput();
        }
        private void btName_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btName_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // The editor result is written back to the tag only if ShowEditor returns. Any
                // exception from it or from the write is swallowed without logging, and the tag
                // keeps its old value.
                seqName.ValueStr = Shell.ShowEditor(seqName);
            }
            catch { }
        }
        private void btRepeat_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btRepeat_Click), new object[] { sender, e });
                return;
            }
            try
            {
                // The value is written through repeatCnt.EU rather than the tag's own string
                // property; failures are swallowed as in btName_Click.
                repeatCnt.EU.HmiValueStr = Shell.ShowEditor(repeatCnt);
            }
            catch { }
        }
        private void btTimer_Click(object sender, EventArgs e)
        {
            // The child screen opens over this one, and this screen stays open underneath it.
            timerScreen.OpenScreen();
        }
        private void btInput_Click(object sender, EventArgs e)
        {
            inputBitScreen.OpenScreen();
        }
        private void btOutput_Click(object sender, EventArgs e)
        {
            outputBitScreen.OpenScreen();
        }
       private void btDone_Click(object sender, EventArgs e)
        {
            // The command tag is written before closing, so the "APPLY" write happens even though
            // CloseScreen then detaches every tag handler.
            seqCmd.ValueStr = "APPLY";
            CloseScreen();
        }

       /// <summary>
       /// Wired to the "Enable" label beside the checkbox (lbTimerEnable.OnTouch), not to the
       /// lbTimer title, so tapping that label toggles the same flag as the checkbox.
       /// </summary>
       private void lbTimer_OnTouch(object sender, EventArgs e)
       {
           ToggleTimerEnable();
       }

       /// <summary>
       /// Acts on MouseDown and never reads chkTimer.Checked; the checkbox's shown state comes from
       /// the tag in UpdateTimer.
       /// </summary>
       private void chkTimer_MouseDown(object sender, MouseEventArgs e)
       {
           ToggleTimerEnable();
       }

       /// <summary>
       /// Wired to lbInputEnable.OnTouch, and shares ToggleInputEnable with the checkbox.
       /// </summary>
       private void lbInput_OnTouch(object sender, EventArgs e)
       {
           ToggleInputEnable();
       }

       private void chkInput_MouseDown(object sender, MouseEventArgs e)
       {
           ToggleInputEnable();
       }

       private void lbOutput_OnTouch(object sender, EventArgs e)
       {
           ToggleOutputEnable();
       }

       /// <summary>
       /// As with the timer, the output checkbox's shown state follows outputEnable through
       /// UpdateOutput rather than the click itself.
       /// </summary>
       private void chkOutput_MouseDown(object sender, MouseEventArgs e)
       {
           ToggleOutputEnable();
       }

        /// <summary>
        /// Builds the fixed 582x390 layout: a name panel across the top, a 2x2 grid of timer,
        /// repeat, input and output panels, and Done at the lower right. Layout is suspended while
        /// the children are added. Design-time texts such as "99999" are replaced by Initialize and
        /// the Update methods.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SequenceScreen));
            this.btDone = new HmiButton();
            this.lbTimerEnable = new HmiLabel();
            this.chkTimer = new HmiCheckbox();
            this.btTimer = new HmiButton();
            this.pnlTimer = new HmiRoundPanel();
            this.lbTimer = new HmiLabel();
            this.pnlRepeat = new HmiRoundPanel();
            this.btRepeat = new HmiButton();
            this.lbRepeat = new HmiLabel();
            this.pnlInput = new HmiRoundPanel();
            this.lbInput = new HmiLabel();
            this.chkInput = new HmiCheckbox();
            this.btInput = new HmiButton();
            this.lbInputEnable = new HmiLabel();
            this.pnlOutput = new HmiRoundPanel();
            this.lbOutput = new HmiLabel();
            this.chkOutput = new HmiCheckbox();
            this.btOutput = new HmiButton();
            this.lbOutputEnable = new HmiLabel();
            this.pnlName = new HmiRoundPanel();
            this.lbName = new HmiLabel();
            this.btName = new HmiButton();
            this.pnlTimer.SuspendLayout();
            this.pnlRepeat.SuspendLayout();
            this.pnlInput.SuspendLayout();
            this.pnlOutput.SuspendLayout();
            this.pnlName.SuspendLayout();
            this.SuspendLayout();
            // 
            // btDone
            // 
            this.btDone.DialogResult = DialogResult.None;
            this.btDone.DisabledBackColor = Color.Empty;
            this.btDone.DisabledColor = Color.Empty;
            this.btDone.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btDone.Location = new Point(450, 337);
            this.btDone.Name = "btDone";
            this.btDone.Size = new Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new EventHandler(this.btDone_Click);
            // 
            // lbTimerEnable
            // 
            this.lbTimerEnable.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTimerEnable.BackColor = Color.Transparent;
            this.lbTimerEnable.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbTimerEnable.Location = new Point(50, 61);
            this.lbTimerEnable.Name = "lbTimerEnable";
            this.lbTimerEnable.Size = new Size(100, 43);
            this.lbTimerEnable.Text = "Enable";
            this.lbTimerEnable.TextAlignVertical = StringAlignment.Center;
            this.lbTimerEnable.OnTouch += new EventHandler(this.lbTimer_OnTouch);
            // 
            // chkTimer
            // 
            this.chkTimer.DisabledBackColor = Color.Empty;
            this.chkTimer.DisabledColor = Color.Empty;
            this.chkTimer.Font = new Font("Tahoma", 16F, FontStyle.Bold);
            this.chkTimer.ForeColor = Color.Transparent;
            this.chkTimer.ImageCheckedDesignerOnly = (Bitmap)resources.GetObject("chkTimer.ImageCheckedDesignerOnly");
            this.chkTimer.ImageFileChecked = "Icons\\checked.png";
            this.chkTimer.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkTimer.ImageUncheckedDesignerOnly = (Bitmap)resources.GetObject("chkTimer.ImageUncheckedDesignerOnly");
            this.chkTimer.Location = new Point(13, 64);
            this.chkTimer.Name = "chkTimer";
            this.chkTimer.Size = new Size(37, 37);
            this.chkTimer.TabIndex = 42;
            this.chkTimer.Text = "";
            this.chkTimer.MouseDown += new MouseEventHandler(this.chkTimer_MouseDown);
            // 
            // btTimer
            // 
            this.btTimer.DialogResult = DialogResult.None;
            this.btTimer.DisabledBackColor = Color.Empty;
            this.btTimer.DisabledColor = Color.Empty;
            this.btTimer.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btTimer.ForeColor = Color.White;
            this.btTimer.Location = new Point(155, 57);
            this.btTimer.Name = "btTimer";
            this.btTimer.Size = new Size(100, 50);
            this.btTimer.TabIndex = 49;
            this.btTimer.Text = "Edit";
            this.btTimer.Click += new EventHandler(this.btTimer_Click);
            // 
            // pnlTimer
            // 
            this.pnlTimer.BorderColor = Color.Black;
            this.pnlTimer.Controls.Add(this.lbTimer);
            this.pnlTimer.Controls.Add(this.btTimer);
            this.pnlTimer.Controls.Add(this.chkTimer);
            this.pnlTimer.Controls.Add(this.lbTimerEnable);
            this.pnlTimer.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlTimer.GradientBackground.Color4 = Color.Silver;
            this.pnlTimer.Location = new Point(10, 86);
            this.pnlTimer.Name = "pnlTimer";
            this.pnlTimer.Radius = 24;
            this.pnlTimer.Size = new Size(268, 116);
            // 
            // lbTimer
            // 
            this.lbTimer.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTimer.BackColor = Color.Transparent;
            this.lbTimer.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbTimer.Location = new Point(3, 7);
            this.lbTimer.Name = "lbTimer";
            this.lbTimer.Size = new Size(260, 43);
            this.lbTimer.Text = "Timer";
            this.lbTimer.TextAlignHorizontal = StringAlignment.Center;
            this.lbTimer.TextAlignVertical = StringAlignment.Center;
            // 
            // pnlRepeat
            // 
            this.pnlRepeat.BorderColor = Color.Black;
            this.pnlRepeat.Controls.Add(this.btRepeat);
            this.pnlRepeat.Controls.Add(this.lbRepeat);
            this.pnlRepeat.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlRepeat.GradientBackground.Color4 = Color.Silver;
            this.pnlRepeat.Location = new Point(302, 86);
            this.pnlRepeat.Name = "pnlRepeat";
            this.pnlRepeat.Radius = 24;
            this.pnlRepeat.Size = new Size(268, 116);
            // 
            // btRepeat
            // 
            this.btRepeat.DialogResult = DialogResult.None;
            this.btRepeat.DisabledBackColor = Color.Empty;
            this.btRepeat.DisabledColor = Color.Empty;
            this.btRepeat.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btRepeat.ForeColor = Color.White;
            this.btRepeat.Location = new Point(71, 57);
            this.btRepeat.Name = "btRepeat";
            this.btRepeat.Size = new Size(125, 50);
            this.btRepeat.TabIndex = 49;
            this.btRepeat.Text = "99999";
            this.btRepeat.Click += new EventHandler(this.btRepeat_Click);
            // 
            // lbRepeat
            // 
            this.lbRepeat.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbRepeat.BackColor = Color.Transparent;
            this.lbRepeat.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbRepeat.Location = new Point(3, 10);
            this.lbRepeat.Name = "lbRepeat";
            this.lbRepeat.Size = new Size(260, 43);
            this.lbRepeat.Text = "Repeat Count";
            this.lbRepeat.TextAlignHorizontal = StringAlignment.Center;
            this.lbRepeat.TextAlignVertical = StringAlignment.Center;
            // 
            // pnlInput
            // 
            this.pnlInput.BorderColor = Color.Black;
            this.pnlInput.Controls.Add(this.lbInput);
            this.pnlInput.Controls.Add(this.chkInput);
            this.pnlInput.Controls.Add(this.btInput);
            this.pnlInput.Controls.Add(this.lbInputEnable);
            this.pnlInput.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlInput.GradientBackground.Color4 = Color.Silver;
            this.pnlInput.Location = new Point(10, 211);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Radius = 24;
            this.pnlInput.Size = new Size(268, 116);
            // 
            // lbInput
            // 
            this.lbInput.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbInput.BackColor = Color.Transparent;
            this.lbInput.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbInput.Location = new Point(3, 7);
            this.lbInput.Name = "lbInput";
            this.lbInput.Size = new Size(260, 43);
            this.lbInput.Text = "Input CC";
            this.lbInput.TextAlignHorizontal = StringAlignment.Center;
            this.lbInput.TextAlignVertical = StringAlignment.Center;
            // 
            // chkInput
            // 
            this.chkInput.DisabledBackColor = Color.Empty;
            this.chkInput.DisabledColor = Color.Empty;
            this.chkInput.Font = new Font("Tahoma", 16F, FontStyle.Bold);
            this.chkInput.ForeColor = Color.Transparent;
            this.chkInput.ImageCheckedDesignerOnly = (Bitmap)resources.GetObject("chkInput.ImageCheckedDesignerOnly");
            this.chkInput.ImageFileChecked = "Icons\\checked.png";
            this.chkInput.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkInput.ImageUncheckedDesignerOnly = (Bitmap)resources.GetObject("chkInput.ImageUncheckedDesignerOnly");
            this.chkInput.Location = new Point(13, 64);
            this.chkInput.Name = "chkInput";
            this.chkInput.Size = new Size(37, 37);
            this.chkInput.TabIndex = 51;
            this.chkInput.Text = "";
            this.chkInput.MouseDown += new MouseEventHandler(this.chkInput_MouseDown);
            // 
            // btInput
            // 
            this.btInput.DialogResult = DialogResult.None;
            this.btInput.DisabledBackColor = Color.Empty;
            this.btInput.DisabledColor = Color.Empty;
            this.btInput.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btInput.ForeColor = Color.White;
            this.btInput.Location = new Point(155, 57);
            this.btInput.Name = "btInput";
            this.btInput.Size = new Size(100, 50);
            this.btInput.TabIndex = 49;
            this.btInput.Text = "Edit";
            this.btInput.Click += new EventHandler(this.btInput_Click);
            // 
            // lbInputEnable
            // 
            this.lbInputEnable.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbInputEnable.BackColor = Color.Transparent;
            this.lbInputEnable.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbInputEnable.Location = new Point(50, 61);
            this.lbInputEnable.Name = "lbInputEnable";
            this.lbInputEnable.Size = new Size(100, 43);
            this.lbInputEnable.Text = "Enable";
            this.lbInputEnable.TextAlignVertical = StringAlignment.Center;
            this.lbInputEnable.OnTouch += new EventHandler(this.lbInput_OnTouch);
            // 
            // pnlOutput
            // 
            this.pnlOutput.BorderColor = Color.Black;
            this.pnlOutput.Controls.Add(this.lbOutput);
            this.pnlOutput.Controls.Add(this.chkOutput);
            this.pnlOutput.Controls.Add(this.btOutput);
            this.pnlOutput.Controls.Add(this.lbOutputEnable);
            this.pnlOutput.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlOutput.GradientBackground.Color4 = Color.Silver;
            this.pnlOutput.Location = new Point(302, 211);
            this.pnlOutput.Name = "pnlOutput";
            this.pnlOutput.Radius = 24;
            this.pnlOutput.Size = new Size(268, 116);
            // 
            // lbOutput
            // 
            this.lbOutput.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOutput.BackColor = Color.Transparent;
            this.lbOutput.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbOutput.Location = new Point(3, 7);
            this.lbOutput.Name = "lbOutput";
            this.lbOutput.Size = new Size(260, 43);
            this.lbOutput.Text = "Output CC";
            this.lbOutput.TextAlignHorizontal = StringAlignment.Center;
            this.lbOutput.TextAlignVertical = StringAlignment.Center;
            // 
            // chkOutput
            // 
            this.chkOutput.DisabledBackColor = Color.Empty;
            this.chkOutput.DisabledColor = Color.Empty;
            this.chkOutput.Font = new Font("Tahoma", 16F, FontStyle.Bold);
            this.chkOutput.ForeColor = Color.Transparent;
            this.chkOutput.ImageCheckedDesignerOnly = (Bitmap)resources.GetObject("chkOutput.ImageCheckedDesignerOnly");
            this.chkOutput.ImageFileChecked = "Icons\\checked.png";
            this.chkOutput.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkOutput.ImageUncheckedDesignerOnly = (Bitmap)resources.GetObject("chkOutput.ImageUncheckedDesignerOnly");
            this.chkOutput.Location = new Point(13, 64);
            this.chkOutput.Name = "chkOutput";
            this.chkOutput.Size = new Size(37, 37);
            this.chkOutput.TabIndex = 51;
            this.chkOutput.Text = "";
            this.chkOutput.MouseDown += new MouseEventHandler(this.chkOutput_MouseDown);
            // 
            // btOutput
            // 
            this.btOutput.DialogResult = DialogResult.None;
            this.btOutput.DisabledBackColor = Color.Empty;
            this.btOutput.DisabledColor = Color.Empty;
            this.btOutput.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btOutput.ForeColor = Color.White;
            this.btOutput.Location = new Point(155, 57);
            this.btOutput.Name = "btOutput";
            this.btOutput.Size = new Size(100, 50);
            this.btOutput.TabIndex = 49;
            this.btOutput.Text = "Edit";
            this.btOutput.Click += new EventHandler(this.btOutput_Click);
            // 
            // lbOutputEnable
            // 
            this.lbOutputEnable.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOutputEnable.BackColor = Color.Transparent;
            this.lbOutputEnable.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbOutputEnable.Location = new Point(50, 61);
            this.lbOutputEnable.Name = "lbOutputEnable";
            this.lbOutputEnable.Size = new Size(100, 43);
            this.lbOutputEnable.Text = "Enable";
            this.lbOutputEnable.TextAlignVertical = StringAlignment.Center;
            this.lbOutputEnable.OnTouch += new EventHandler(this.lbOutput_OnTouch);
            // 
            // pnlName
            // 
            this.pnlName.BorderColor = Color.Black;
            this.pnlName.Controls.Add(this.lbName);
            this.pnlName.Controls.Add(this.btName);
            this.pnlName.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlName.GradientBackground.Color4 = Color.Silver;
            this.pnlName.Location = new Point(13, 3);
            this.pnlName.Name = "pnlName";
            this.pnlName.Radius = 24;
            this.pnlName.Size = new Size(557, 73);
            // 
            // lbName
            // 
            this.lbName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbName.BackColor = Color.Transparent;
            this.lbName.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbName.Location = new Point(10, 12);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(136, 50);
            this.lbName.Text = "Name";
            this.lbName.TextAlignHorizontal = StringAlignment.Far;
            this.lbName.TextAlignVertical = StringAlignment.Center;
            // 
            // btName
            // 
            this.btName.DialogResult = DialogResult.None;
            this.btName.DisabledBackColor = Color.Empty;
            this.btName.DisabledColor = Color.Empty;
            this.btName.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btName.ForeColor = Color.White;
            this.btName.Location = new Point(152, 12);
            this.btName.Name = "btName";
            this.btName.Size = new Size(392, 50);
            this.btName.TabIndex = 49;
            this.btName.Text = "Name";
            this.btName.Click += new EventHandler(this.btName_Click);
            // 
            // SequenceScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlName);
            this.Controls.Add(this.pnlOutput);
            this.Controls.Add(this.pnlInput);
            this.Controls.Add(this.pnlRepeat);
            this.Controls.Add(this.pnlTimer);
            this.Controls.Add(this.btDone);
            this.Name = "SequenceScreen";
            this.Size = new Size(582, 390);
            this.pnlTimer.ResumeLayout(false);
            this.pnlRepeat.ResumeLayout(false);
            this.pnlInput.ResumeLayout(false);
            this.pnlOutput.ResumeLayout(false);
            this.pnlName.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
