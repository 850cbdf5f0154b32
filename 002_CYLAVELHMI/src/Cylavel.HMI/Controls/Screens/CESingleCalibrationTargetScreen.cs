using System.Collections.Generic;
using Cylavel.Tags.Concentration;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// The NH3 span target of the converter-efficiency calibration, opened by the "Set NH3 Target" button of
    /// CESingleCalibrationScreen: the target of the range that screen calibrates (range 1, or range 2 on its range-2 version).
    /// </summary>
    public class CESingleCalibrationTargetScreen : MultiTargetScreen
    {
        /// <param name="screen">the calibration screen that opens it, whose range it takes</param>
        /// <param name="zero">false (what its caller passes): the span target, the one target of this calibration</param>
        public CESingleCalibrationTargetScreen(CESingleCalibrationScreen screen, bool zero)
            : base(screen, !zero, screen.UseRange2)
        {
            // Only the NH3 tag is listed. Its suffix follows screen.UseRange2, the same flag
            // passed to the base, so the target shown is always the one for the range being
            // calibrated.
            LoadGasTags(new List<TagSingularConcentration> {
                new TagSingularConcentration(Shell.TagsManager, Conc.TagName("NH3", screen.UseRange2 ? Conc.CONC2_SUFFIX : Conc.CONC_SUFFIX)).Load() });
        }
    }
}
