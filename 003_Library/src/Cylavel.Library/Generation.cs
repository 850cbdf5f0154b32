/*
 * Declares the Generation class, whose only member is the nested Type enumeration of generation
 * kinds.
 */
using Cylavel.Tags;
using Cylavel.Common;

namespace Cylavel.Library
{
    public class Generation
    {
        public enum Type
        {
            /// <summary>
            /// No values are assigned, so each member's number is its position: Sequence is 0, NONE
            /// is 3 and LevelOnly is 17.
            /// </summary>
            Sequence,
            Direct,
            Level,
            // values the step and generate screens name
            NONE,
            MODEL_TYPE_DEFAULT,
            Disabled,
            Instant,
            Static,
            DynamicCal,
            Gas1,
            LIMA,
            LevelStudy,
            StoMo,
            CONFIG_SEQUENCE,
            GEN,
            PROC,
            Manual,
            LevelOnly
        }
    }
}
