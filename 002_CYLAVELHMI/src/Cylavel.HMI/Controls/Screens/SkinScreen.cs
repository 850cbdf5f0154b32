/*
 * Shows skin styling on a sample screen: a description label, a close button and a rounded panel
 * holding labels, a checkbox, a button and a nested rounded panel. The constructor copies colours
 * straight from the shell's skin, while ApplySkin passes each control to the shell's skinner with
 * a level that matches its nesting.
 */
using System.Windows.Forms;

using Cylavel.HMI.Skin;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class SkinScreen : HmiScreen 
    {
        #region Methods - Constructors
        public SkinScreen() : base("Demo Screen")
        {
            // Must run before applySkin, which reads the controls created here.
            InitializeComponent();
            applySkin();
        }
        #endregion
        #region Methods - Public
        public override void ApplySkin()
        {
            try
            {
                // Direct children of the screen use Screen, contents of panelContent (subPanel
                // included) use Box, and contents of subPanel use SubBox; the two highlight labels
                // add the Highlight style.
                Cylavel.HMI.Skin.HmiSkinner skinner = HmiScreen.Shell.Skinner;
                skinner.Apply(this.screenDescription, HmiComponentType.Screen);
                skinner.Apply(this.btClose, HmiComponentType.Screen);
                skinner.Apply(this.panelContent, HmiComponentType.Screen);
                skinner.Apply(this.pnlTitle, HmiComponentType.Box);
                skinner.Apply(this.pnlText, HmiComponentType.Box);
                skinner.Apply(this.pnlHighlight, HmiComponentType.Box, HmiSkinStyle.Highlight);
                skinner.Apply(this.chkBox, HmiComponentType.Box);
                skinner.Apply(this.boxButton, HmiComponentType.Box);
                skinner.Apply(this.subPanel, HmiComponentType.Box);
                skinner.Apply(this.subTitle, HmiComponentType.SubBox);
                skinner.Apply(this.subText, HmiComponentType.SubBox);
                skinner.Apply(this.subHighlight, HmiComponentType.SubBox, HmiSkinStyle.Highlight);
                skinner.Apply(this.subButton, HmiComponentType.SubBox);
            }
            finally
            {
                // In finally, so the base skinning still runs if a skinner call throws.
                base.ApplySkin();
            }
        }
        #endregion
        #region Methods - Private
        private void applySkin()
        {
            // With no shell there is no skin to read, so the colours set in the designer stay.
            if (HmiScreen.Shell == null)
            {
                return;
            }
            // The chained assignment gives the screen and its description the same background.
            this.BackColor =
            this.screenDescription.BackColor = HmiScreen.Shell.Skin.ScreenBackground;
            this.screenDescription.ForeColor = HmiScreen.Shell.Skin.ScreenTitle;

            this.panelCanvas.BackColor = HmiScreen.Shell.Skin.ScreenPanelBackground;
        }
        #endregion
    }
}
