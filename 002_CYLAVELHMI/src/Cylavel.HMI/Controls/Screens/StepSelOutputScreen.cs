/*
 * Shows a step that selects output A or B and edits a step duration. The constructor builds and
 * skins the controls. Initialize localizes the labels and picks the selector tag:
 * "STEP_OUTPUT_SELECT" for the Instant type, otherwise "OUTPUT_A_B_SELECT" with the duration row
 * hidden. OpenScreen syncs the checkbox and the duration button and subscribes to both tags, and
 * CloseScreen unsubscribes both. The checkbox maps checked to "OUTPUTB" and unchecked to
 * "OUTPUTA", in both directions.
 */
using System;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class StepSelOutputScreen : HmiSubScreen
    {       
       /// <summary>
       /// Set once in the constructor; it decides which selector tag is used and whether the
       /// duration row is shown.
       /// </summary>
       Cylavel.Library.Generation.Type ctlType;
       /// <summary>
       /// Enum tag holding "OUTPUTA" or "OUTPUTB"; null until Initialize assigns it.
       /// </summary>
       TagEnum stepSelOutput;
       /// <summary>
       /// Duration tag, also null until Initialize.
       /// </summary>
       TagDouble stepDuration;

       private System.ComponentModel.IContainer components;
       private HmiRoundPanel pnlStep;
       private HmiLabel lbOutput;
       private HmiLabel lbStepName;
       private HmiCheckbox cbOutput;
       private HmiButton btDuration;
       private HmiLabel lbDuration;
       private HmiLabel lbDurationUnits;


        #region Ctors
        /// <summary>
        /// Instant keeps both rows visible and binds "STEP_OUTPUT_SELECT".
        /// </summary>
        public StepSelOutputScreen(HmiScreen screen)
            : this(screen, Library.Generation.Type.Instant)
        {
        }
        public StepSelOutputScreen(HmiScreen screen, Library.Generation.Type type)
            : base(screen)
        {
            InitializeComponent();


            ctlType = type;

            // Skipped when Shell is null.
            applySkin();
        }
        #endregion

        #region Screens data flows
        public override void OpenScreen()
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker(OpenScreen)); return; }

            try
            {
                UpdateStepInfo();

                // If either tag is null, the exception is only logged; a failure on the first
                // subscription also skips the second.
                stepDuration.OnTagValueChange += new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
                stepSelOutput.OnTagValueChange += new EventHandler<TagEventArgs>(StepSelOutput_OnTagValueChange);

            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("StepSelOutputScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                // In finally, so the base screen opens whatever happened above.
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker(CloseScreen)); return; }

            try
            {
                // Fresh delegate instances still match the ones added in OpenScreen, since
                // delegate equality compares target and method.
                stepSelOutput.OnTagValueChange -= new EventHandler<TagEventArgs>(StepSelOutput_OnTagValueChange);
                stepDuration.OnTagValueChange -= new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("StepSelOutputScreen.CloseScreen already called: {0}", ex.Message));
                
            }
            finally
            {
                base.CloseScreen();
            }
        }
       #endregion

        override public void Initialize()
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker(Initialize)); return; }

            try
            {
                lbOutput.Text = Localizer.GetRequiredString("Output");
                
                lbStepName.Text = Localizer.GetRequiredString("SelOut").ToUpper();

               
                // The selector tag depends on the type, so the same controls drive two different
                // tags.
                if (ctlType == Library.Generation.Type.Instant)
                {
                     stepSelOutput= Shell.TagsManager.FindByName<TagEnum>("STEP_OUTPUT_SELECT"); 

                }
                else
                {
                    // The panel height becomes lbDuration's Y minus one: 111 - 1 = 110 of the 176
                    // pixels, which leaves only the output row visible.
                    pnlStep.Height = lbDuration.Location.Y - 1;
                    stepSelOutput = Shell.TagsManager.FindByName<TagEnum>("OUTPUT_A_B_SELECT");
                }

                // Here we do from code the LINKING of the tags to GUI elements.
                stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");

                

            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("StepOutputScreen.Initialize exception: {0}", ex.Message));
            }
            finally
            {
                base.Initialize();
            }
        }


        /// <summary>
        /// Apply the Cylavel skin to GUI
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(pnlStep, SkinType.Light);
            HmiSkinner.Apply(lbStepName, SkinType.Light);
            HmiSkinner.Apply(lbOutput, SkinType.Light);
            HmiSkinner.Apply(cbOutput, SkinType.Light);
            HmiSkinner.Apply(lbDuration, SkinType.Light);
            HmiSkinner.Apply(lbDurationUnits, SkinType.Light);
            HmiSkinner.Apply(btDuration, SkinType.Editable);
        }

        private void UpdateStepInfo()
        {
            UpdateOutput();
            UpdateDuration();
        }

        private void UpdateOutput()
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker(UpdateOutput)); return; }

            // Ordinal string equality: only exactly "OUTPUTB" checks the box, and "OUTPUTA", any
            // other value or null leaves it unchecked.
            cbOutput.Checked = (stepSelOutput.ValueStr == "OUTPUTB");
        }

        void UpdateDuration()
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker(UpdateDuration)); return; }

            btDuration.Text = stepDuration.HmiValueStr;

        }

        void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        /// <summary>
        /// Keeps the checkbox in step with changes written to the tag from elsewhere.
        /// </summary>
        void StepSelOutput_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateOutput();
        }
        
       

        /// <summary>
        /// Writes the checkbox state at mouse-up to the tag. The resulting tag change then calls
        /// UpdateOutput, which maps the value back the same way.
        /// </summary>
        private void cbOutput_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker<Object,MouseEventArgs>(cbOutput_MouseUp),new object [] { sender,e }); return; }
            
            stepSelOutput.ValueStr = (cbOutput.Checked ? "OUTPUTB" : "OUTPUTA");
        }

        private void btStepDuration_Click(object sender, System.EventArgs e)
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker<Object, EventArgs>(btStepDuration_Click), new object[] { sender, e }); return; }

            try
            {
                // Any exception from the editor or from assigning its result is swallowed, so
                // nothing reaches the user.
                stepDuration.ValueStr = Shell.ShowEditor(stepDuration);
               
            }
            catch
            {
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout: the output row sits at Y 39 with the slider at Y 48, and the duration row at Y
        /// 111, inside a 176-pixel panel. The slider images come from the "Icons" folder at run
        /// time, and from resources in the designer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepSelOutputScreen));
            this.pnlStep = new HmiRoundPanel();
            this.cbOutput = new HmiCheckbox();
            this.lbStepName = new HmiLabel();
            this.lbOutput = new HmiLabel();
            this.btDuration = new HmiButton();
            this.lbDuration = new HmiLabel();
            this.lbDurationUnits = new HmiLabel();
            this.pnlStep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.cbOutput);
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.lbOutput);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 176);
            // 
            // cbOutput
            // 
            this.cbOutput.DisabledBackColor = System.Drawing.Color.Empty;
            this.cbOutput.DisabledColor = System.Drawing.Color.Empty;
            this.cbOutput.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)resources.GetObject("cbOutput.ImageCheckedDesignerOnly"));
            this.cbOutput.ImageFileChecked = "Icons\\B_slider.png";
            this.cbOutput.ImageFileUnchecked = "Icons\\A_slider.png";
            this.cbOutput.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)resources.GetObject("cbOutput.ImageUncheckedDesignerOnly"));
            this.cbOutput.Location = new System.Drawing.Point(229, 48);
            this.cbOutput.Name = "cbOutput";
            this.cbOutput.Size = new System.Drawing.Size(114, 33);
            this.cbOutput.StretchImage = true;
            this.cbOutput.TabIndex = 62;
            this.cbOutput.Text = "";
            this.cbOutput.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbOutput_MouseUp);
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = System.Drawing.Color.Transparent;
            this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStepName.Location = new System.Drawing.Point(6, 3);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new System.Drawing.Size(93, 30);
            this.lbStepName.Text = "SEL OUT";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbOutput
            // 
            this.lbOutput.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOutput.BackColor = System.Drawing.Color.Transparent;
            this.lbOutput.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbOutput.Location = new System.Drawing.Point(57, 39);
            this.lbOutput.MarginLeftRight = 2;
            this.lbOutput.Name = "lbOutput";
            this.lbOutput.Size = new System.Drawing.Size(162, 50);
            this.lbOutput.Text = "Output";
            this.lbOutput.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbOutput.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDuration
            // 
            this.btDuration.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDuration.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDuration.DisabledColor = System.Drawing.Color.Empty;
            this.btDuration.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDuration.ForeColor = System.Drawing.Color.White;
            this.btDuration.Location = new System.Drawing.Point(226, 111);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new System.Drawing.Size(125, 50);
            this.btDuration.TabIndex = 136;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new System.EventHandler(this.btStepDuration_Click);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = System.Drawing.Color.Transparent;
            this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDuration.Location = new System.Drawing.Point(57, 111);
            this.lbDuration.MarginLeftRight = 2;
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new System.Drawing.Size(162, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDurationUnits.Location = new System.Drawing.Point(355, 111);
            this.lbDurationUnits.MarginLeftRight = 2;
            this.lbDurationUnits.Name = "lbDurationUnits";
            this.lbDurationUnits.Size = new System.Drawing.Size(170, 50);
            this.lbDurationUnits.Text = "Minutes";
            this.lbDurationUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // StepSelOutputScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepSelOutputScreen";
            this.Size = new System.Drawing.Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

       

       
    }
}
