using System.Collections.Generic;
using Cylavel.Tags.Concentration;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// The NH3 span target of the converter-efficiency calibration, opened by the "Set NH3 Target" button of
    /// CESingleCalibrationScreen: the target of range 1, or of range 2 when range2 is set.
    /// </summary>
    public class CESingleCalibrationTargetScreen : MultiTargetScreen
    {
        public CESingleCalibrationTargetScreen(HmiScreen screen, bool range2)
            : base(screen, true, range2)
        {
            LoadGasTags(new List<TagSingularConcentration> {
                new TagSingularConcentration(Shell.TagsManager, Conc.TagName("NH3", range2 ? Conc.CONC2_SUFFIX : Conc.CONC_SUFFIX)).Load() });
        }
    }
}
