using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class FractionCalScreen : HmiScreen
    {
        private TagEnum calCmd;
        private TagEnum calState;
        private TagDouble measuredFraction;
        private bool notifyResult = false;
        private TagBool progCancel;

        /// <summary>
        /// default constructor
        /// </summary>
        public FractionCalScreen(string title) : base(title)
        {
            InitializeComponent();

            applySkin();

            HelpTitle  = Localizer.GetRequiredString("FractionCalHelpTitle");
            HelpText = Localizer.GetRequiredString("FractionCalHelp");
        }

        /// <summary>
        /// An opportunity to initialize screen specific items
        /// </summary>
        public override void OnInitialize()
        {
            // do not do this if not on the UI thread
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lbMeasuredFraction.Text = Localizer.GetRequiredString("MeasuredFraction") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";

                boxInfo.Text = Localizer.GetRequiredString("FractionCalInfo"); ;
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                calCmd = Shell.TagsManager.FindByName<TagEnum>("FRACTION_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("FRACTION_CAL_STATE");

                measuredFraction = Shell.TagsManager.FindByName<TagDouble>("SV_LOW_RANGE_FLOW_FRACTION");
                progCancel = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");

                Invalidate();
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnCloseScreen()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnCloseScreen));
                return;
            }

            base.OnCloseScreen();
        }

        // this is called when the screen is activated
        public override void OnGotFocus()
        {
            // do not do this if not on the UI thread
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            progCancel.Value = false;

            try
            {
                calState.OnTagValueChange += OnCalStateChange;

                measuredFraction.OnTagValueChange += OnMeasuredFractionChange;
                progCancel.OnTagValueChange += OnProgCancelChange;
                notifyResult = false;

                UpdateCalStatus();

                UpdateMeasuredFraction();           
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        // this is called when the screen looses its focus
        public override void OnLostFocus()
        {
            // do not do this if not on the UI thread
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                calState.OnTagValueChange -= OnCalStateChange;

                measuredFraction.OnTagValueChange -= OnMeasuredFractionChange;
                progCancel.OnTagValueChange -= OnProgCancelChange;
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }


        // Applies the skin
        private void applySkin()
        {
            // if there is not a HmiShell, then this was probably created by VS..
            if (Shell == null)
            {
                return;
            }

            // do not do this if not on the UI thread
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }
            #region Do Not Edit Skins Between The Begin and End Comments
            // ---Begin Generated Skin Code---- DO NOT EDIT
            HmiSkinner.Apply((HmiScreen)this);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(panelOffset, SkinType.Light);
            HmiSkinner.Apply(lbMeasuredFraction, SkinType.Light);
            HmiSkinner.Apply(lbMeasFractionVal, SkinType.Light);
            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);


            // ---End Generated Skin Code----
            #endregion Do Not Edit Skins Between The Begin and End Comments
            #region Do Not Edit Bounds Between The Begin and End Comments
            // ---Begin Generated Layout Code---- DO NOT EDIT
            // ---End Generated Layout Code----
            #endregion Do Not Edit Bounds Between The Begin and End Comments




        }

        private void UpdateMeasuredFraction()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateMeasuredFraction));
                return;
            }

            if (null == measuredFraction)
                return;

            lbMeasFractionVal.Text = measuredFraction.HmiValueStr;
        }


        private bool IsActive()
        {
            String state = calState.ValueStr;
            return (state != null && state.Equals("CALIBRATING"));
        }

        private void UpdateCalStatus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateCalStatus));
                return;
            }

            
            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");                 
                    break;

                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    if (calCmd.ValueStr.Equals("CALIBRATE"))
                    {
                        calCmd.ValueStr = "NONE";
                    }

                    break;

                case "CANCELED":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");

                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;


                case "FAILED":
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");

                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("DarkCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }

                    btCalibrate.Enabled = true;
                    break;

                case "SUCCESS":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");                    
                    notifyResult = false;
                    calCmd.ValueStr = "NONE";
                    break;

                
                default:
                    break;
            }
        }

        // Makes the command tag value change
        private void SetCmdWithChange(String cmd)
        {
            if (calCmd.ValueStr == cmd)
                calCmd.ValueStr = "NONE";

            calCmd.ValueStr = cmd;
        }

        private void btCalibrate_Click(object sender, EventArgs e)
        {
            // do not do this if not on the UI thread
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object,EventArgs>(btCalibrate_Click), sender, e);
                return;
            }

            DialogResult result = Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformFractionCal"), MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                notifyResult = true;
                lbMeasFractionVal.Text = String.Empty;
                calCmd.ValueStr = "CALIBRATE";
            }
        }

        // handles calibration status changes
        void OnCalStateChange(object sender, TagEventArgs e)
        {
            UpdateCalStatus();
        }

        // handles measured fraction change
        void OnMeasuredFractionChange(object sender, TagEventArgs e)
        {
            UpdateMeasuredFraction();
        }

        // handles progCancel change to report procedure completed
        void OnProgCancelChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker<object,TagEventArgs>(OnProgCancelChange), sender, e);
                return;
            }

            if (progCancel.Value)
            {
                try
                {
                    if (calState.ValueStr == "CALIBRATING")
                    {
                        SetCmdWithChange("CANCEL");
                    }

                    progCancel.Value = false;
                }
                catch
                {
                }
            }
        }

    }
}
