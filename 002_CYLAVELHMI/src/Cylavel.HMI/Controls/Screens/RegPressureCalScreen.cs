/*
 * Extends the pressure calibration screen so its 700 option is allowed when tag FO_O3_GEN or
 * FO_PERM_TUBE1 is true.
 */
using System.Windows.Forms;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public class RegPressureCalScreen : PressureCalScreen
    {
        private TagBool optO3Gen;
        private TagBool optPermTube1;

        #region =============== Constructor ===============
        

        public RegPressureCalScreen(string title, string tagPrefix) : base(title, tagPrefix)
        {

        }
        #endregion

        /// <summary>
        /// Sets both tag fields that CheckAllowed700 reads, so this must run first; a value change
        /// on either tag calls DisplayAllow_TagValueChange.
        /// </summary>
        protected override void InitCheckAllowed700()
        {
            optO3Gen     = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_O3_GEN");
            optPermTube1 = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_PERM_TUBE1");
            
            optO3Gen.OnTagValueChange     += DisplayAllow_TagValueChange;
            optPermTube1.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        protected override bool CheckAllowed700()
        {
            // Example: FO_O3_GEN false and FO_PERM_TUBE1 true gives true.
            return optO3Gen.Value || optPermTube1.Value;
        }
    }
}
