/*
 * Uses unprefixed tags with no digital output, and overrides the base screen's 700 hooks to follow
 * the boolean tag FO_PHOTO.
 */
using Cylavel.HMI.Controls;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public class SamplePressureCalScreen : PressureCalScreen
    {
        private TagBool optPhoto;

        public SamplePressureCalScreen(string title)
            : base(title)
        {
        }

        #region Display Allowed Methods

        protected override void InitCheckAllowed700()
        {
            optPhoto = Shell.TagsManager.FindByName<TagBool>("FO_PHOTO");
            optPhoto.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        /// <summary>
        /// Returns the current FO_PHOTO value; optPhoto is assigned in InitCheckAllowed700.
        /// </summary>
        protected override bool CheckAllowed700() { return optPhoto.Value; }
		
        #endregion
    }
}
