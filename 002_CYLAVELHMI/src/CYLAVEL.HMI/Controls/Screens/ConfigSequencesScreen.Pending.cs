using System.Collections.Generic;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Stands for ConfigSequencesScreen.cs (beside this file) until the sequence configuration screens are in the build:
    /// StepExecSeqScreen and ExecLevScreen read its name lists when they edit a step of a sequence.
    /// Delete this file when ConfigSequencesScreen.cs comes in.
    /// </summary>
    public class ConfigSequencesScreen : HmiScreen
    {
        public readonly List<string> seqNameList = new List<string>();

        public readonly List<string> levNameList = new List<string>();
    }
}
