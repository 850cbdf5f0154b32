/*
 * Builds a screen with language and skin text boxes and a touch-calibration button. The
 * constructor lays out the controls, hides the configuration panel, applies skins and sets the
 * help text. OnInitialize later swaps the designer captions for localized ones on the UI thread.
 * Clicking the button hands off to the platform service.
 */
using System.Reflection;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.HMI;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class DisplayScreen : HmiScreen
    {
        public DisplayScreen(string title)
            : base(title)
        {
            InitializeComponent();
            // Hiding panelConfig also hides its children, the language and skin boxes and their
            // labels, so only the calibrate button stays visible.
            panelConfig.Hide();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("DisplayHelpTitle");
            HelpText = Localizer.GetRequiredString("DisplayHelp");
            setValues();
        }

        #region Initialize/CheckLicense

        public override void OnInitialize()
        {  
            // Re-enters itself on the thread that owns the controls and returns, so the captions
            // are only set there.
            if(this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lblSkin.Text = Localizer.GetRequiredString("Skin") + ":";
                lbPlatform.Text = Localizer.GetRequiredString("Language") + ":";
                btCalibrate.Text = Localizer.GetRequiredString("CalTouch");
            }
            catch (System.Exception err)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}",Title,err.Message));
            }
            finally
            {
                // Runs in finally so base initialization still happens when a localized string
                // lookup throws.
                base.OnInitialize();
            }
        }

        #endregion

        #region Misc

        private void applySkin()
        {
            // Without a Shell, every control keeps the colors set in the designer.
            if (Shell == null) return;
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(pnlContainer, SkinType.Light);
            HmiSkinner.Apply(panelConfig, SkinType.Sub);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
            HmiSkinner.Apply(lblSkin, SkinType.Sub);
            HmiSkinner.Apply(lbPlatform, SkinType.Sub);
            HmiSkinner.Apply(textLanguage, SkinType.Editable);
            HmiSkinner.Apply(textSkin, SkinType.Editable);
        }

        private void setValues()
        {
        }

        #endregion

        #region Button Handlers
        private void btCalibrate_Click(object sender, System.EventArgs e)
        {
            Shell.Service.Platform.CalibrateTouchInput();
        }

        private void textName_OnTouch(object sender, System.EventArgs e)
        {

        }
        #endregion

    }
}
