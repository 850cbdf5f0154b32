/*
 * Relates instrument model names to their families and to native build configuration names through
 * tables of string constants. GetFamily walks the family list in order and asks GetFamilyModels
 * for each family's model array until one contains the model. GetNativeBuildCfg scans the
 * model/config pairs. Unknown models and families throw. NumPrimaryGases instead reads the
 * configured model from Configuration.Instance and falls back to a default count.
 */
#region Using Directives

using System;
using System.Linq;

#endregion

namespace Cylavel.Common.Instrument
{
    public class Instrument
    {
        #region Model Strings

        public const string FAMILY_100  = "100";
        public const string FAMILY_101  = "101";
        public const string FAMILY_200  = "200";
        public const string FAMILY_201  = "201";
        public const string FAMILY_300  = "300";
        public const string FAMILY_400  = "400";
        public const string FAMILY_500  = "500";
        public const string FAMILY_640  = "640";
        public const string FAMILY_700  = "700";
        public const string FAMILY_703  = "703";
        public const string FAMILY_802  = "802";

        public const string T100_MODEL = "T100";
        public const string T100U_MODEL = "T100U";
        public const string T100H_MODEL = "T100H";
        public const string T101_MODEL = "T101";
        public const string T102_MODEL = "T102";
        public const string T108_MODEL = "T108";
        public const string T200_MODEL = "T200";
        public const string T200U_MODEL = "T200U";
        public const string T200P_MODEL = "T200P";
        public const string T200UP_MODEL = "T200UP";
        public const string T200H_MODEL = "T200H";
        public const string T200M_MODEL = "T200M";
        public const string T201_MODEL = "T201";
        public const string T300_MODEL = "T300";
        public const string T300U_MODEL = "T300U";
        public const string T300M_MODEL = "T300M";
        public const string T360_MODEL = "T360";
        public const string T360M_MODEL = "T360M";
        public const string T400_MODEL = "T400";
        public const string T500U_MODEL = "T500U";
        public const string T640_MODEL = "T640";
        public const string T640X_MODEL = "T640X";
        public const string T700_MODEL = "T700";
        public const string T700U_MODEL = "T700U";
        public const string T703_MODEL = "T703";
        public const string T703U_MODEL = "T703U";
        public const string T750_MODEL = "T750";
        public const string T750U_MODEL = "T750U";
        public const string T801_MODEL = "T801";
        public const string T802_MODEL = "T802";
        public const string T803_MODEL = "T803";

        #endregion

        #region Default Instrument Models and Helper Mechanism

        /// <summary>
        /// This order is the order in which GetFamily checks families. Each entry needs a case in
        /// GetFamilyModels, or GetFamily throws "Invalid family" on reaching it.
        /// </summary>
        public static string[] instFamily =
        {
            FAMILY_100,
            FAMILY_101,
            FAMILY_200,
            FAMILY_201,
            FAMILY_300,
            FAMILY_400,
            FAMILY_500,
            FAMILY_640,
            FAMILY_700,
            FAMILY_703,
            FAMILY_802
        };

        /// <summary>
        /// Lists all 31 model constants; instModelNativeCfg has one row for each of the same 31
        /// models.
        /// </summary>
        public static string[] instModel = 
        { 
T100_MODEL,
T100U_MODEL,
T100H_MODEL,
T101_MODEL,
T102_MODEL,
T108_MODEL,
T200_MODEL,
T200U_MODEL,
T200P_MODEL,
T200UP_MODEL,
T200H_MODEL,
T200M_MODEL,
T201_MODEL,
T300_MODEL,
T300U_MODEL,
T300M_MODEL,
T360_MODEL,
T360M_MODEL,
T400_MODEL,
T500U_MODEL,
T640_MODEL,
T640X_MODEL,
T700_MODEL,
T700U_MODEL,
T750_MODEL,
T750U_MODEL,
T703_MODEL,
T703U_MODEL,
T801_MODEL,
T802_MODEL,
T803_MODEL,
        };

        /// <summary>
        /// Each row is {model, native build config}, and GetNativeBuildCfg returns the second
        /// element. T640 and T640X map to null, so callers get null for them rather than an
        /// exception. T500U maps to its own model name.
        /// </summary>
        public static string[][] instModelNativeCfg =
        {
            new string[]{T100_MODEL , "M100E"      },
            new string[]{T100U_MODEL , "M100EU"     },
            new string[]{T100H_MODEL , "M100EH"     },
            new string[]{T101_MODEL , "M101E"     },
            new string[]{T102_MODEL , "M102E"     },
            new string[]{T108_MODEL , "M108E"      },
            new string[]{T200_MODEL , "M200E"     },
            new string[]{T200U_MODEL , "M200EU"    },
            new string[]{T200P_MODEL , "M200E_PHOTO"},
            new string[]{T200UP_MODEL , "M200EU_PHOTO"},
            new string[]{T200H_MODEL , "M200EH"    },
            new string[]{T200M_MODEL , "M200EM"    },
            new string[]{T201_MODEL , "M201E"     },
            new string[]{T300_MODEL , "M300E"     },
            new string[]{T300U_MODEL , "M300EU2"    },
            new string[]{T300M_MODEL , "M300EM"    },
            new string[]{T360_MODEL , "M360E"     },
            new string[]{T360M_MODEL , "M360EM"    },
            new string[]{T400_MODEL , "M400E"     },
            new string[]{T500U_MODEL , T500U_MODEL},
            new string[]{T640_MODEL , null},
            new string[]{T640X_MODEL , null},
            new string[]{T700_MODEL , "M700E"     },
            new string[]{T700U_MODEL , "M700EU"    },
            new string[]{T750_MODEL , "M750E_MOD"     },
            new string[]{T750U_MODEL , "M750EU_MOD"    },
            new string[]{T703_MODEL , "M703E"     },
            new string[]{T703U_MODEL , "M703EU_STB_MOD"    },
            new string[]{T801_MODEL , "M801E"     },
            new string[]{T802_MODEL , "M802E"     },
            new string[]{T803_MODEL , "M803E"     }
        };

        /// <summary>
        /// Each of the 31 models appears in exactly one of these arrays, so GetFamily's answer
        /// doesn't depend on ties. A model's prefix need not match its family: T750 is in family
        /// 700, and T801 and T803 are in family 802.
        /// </summary>
        public static string[] FAMILY_100_insts = { T100_MODEL, T100U_MODEL, T100H_MODEL };       
        public static string[] FAMILY_101_insts = { T101_MODEL, T102_MODEL, T108_MODEL };
        public static string[] FAMILY_200_insts = { T200_MODEL, T200U_MODEL, T200P_MODEL, T200UP_MODEL, T200H_MODEL, T200M_MODEL };
        public static string[] FAMILY_201_insts = { T201_MODEL };
        public static string[] FAMILY_300_insts = { T300_MODEL, T300U_MODEL, T300M_MODEL, T360_MODEL, T360M_MODEL };
        public static string[] FAMILY_400_insts = { T400_MODEL };
        public static string[] FAMILY_500_insts = { T500U_MODEL };
        public static string[] FAMILY_640_insts = { T640_MODEL, T640X_MODEL };
        public static string[] FAMILY_700_insts = { T700_MODEL, T700U_MODEL, T750_MODEL, T750U_MODEL };
        public static string[] FAMILY_703_insts = { T703_MODEL, T703U_MODEL };
        public static string[] FAMILY_802_insts = { T801_MODEL, T802_MODEL, T803_MODEL };

        /// <summary>
        /// A linear scan that returns the first row whose model matches; for example, "T200UP"
        /// gives "M200EU_PHOTO". string.Equals is case-sensitive, so "t200" throws "Invalid model",
        /// and so does a null model because no row equals null.
        /// </summary>
        public static string GetNativeBuildCfg(string instModel)
        {
            foreach (String[] pair in instModelNativeCfg)
            {
                if (pair[0].Equals(instModel))
                {
                    return pair[1];
                }
            }
            throw new Exception("Invalid model");
        }


        /// <summary>
        /// Returns the static array itself, so a caller that changes its elements changes what
        /// GetFamily later finds. A null or unknown family reaches the default case and throws.
        /// </summary>
        public static string [] GetFamilyModels(string instFamily)
        {
            switch (instFamily)
            {
                case FAMILY_100  : return FAMILY_100_insts;
                case FAMILY_101  : return FAMILY_101_insts;
                case FAMILY_200  : return FAMILY_200_insts;
                case FAMILY_201  : return FAMILY_201_insts;
                case FAMILY_300  : return FAMILY_300_insts;
                case FAMILY_400  : return FAMILY_400_insts;
                case FAMILY_500  : return FAMILY_500_insts;
                case FAMILY_640  : return FAMILY_640_insts;
                case FAMILY_700  : return FAMILY_700_insts;
                case FAMILY_703  : return FAMILY_703_insts;
                case FAMILY_802  : return FAMILY_802_insts;
     
                default: throw new Exception("Invalid family");
            }
        }

        /// <summary>
        /// For example, "T750" fails the arrays of families 100 through 640, is found in the "700"
        /// array, and "700" is returned. A model found in no family throws "Invalid model".
        /// </summary>
        public static string GetFamily(string instModel)
        {
            foreach (string family in instFamily)
            {
                // This is LINQ's Enumerable.Contains with default string equality, so the match is
                // exact and case-sensitive.
                if (GetFamilyModels(family).Contains<string>(instModel))
                {
                    return family;
                }
            }
            throw new Exception("Invalid model");
        }
        #endregion

        /// <summary>
        /// Gets the number of primary cell gasses depending on the instrument model.
        /// </summary>
        public static int NumPrimaryGases
        {
            // Reading Configuration.Instance here may load or create the configuration file on
            // first use. T201 gives 4; the T200 models and T640X give 3; every other model gives
            // 1.
            get
            {
                switch (Configuration.Instance.InstrumentModel)
                {
                    case T100_MODEL:
                    case T100U_MODEL:
                    case T100H_MODEL:
                    case T101_MODEL:
                    case T102_MODEL:
                    case T108_MODEL:
                        return 1;
                    case T200_MODEL:    
                    case T200P_MODEL:
                    case T200U_MODEL:
                    case T200UP_MODEL:
                    case T200H_MODEL:
                    case T200M_MODEL:
                        return 3;
                    case T201_MODEL:
                        return 4;
                    case T300_MODEL:    
                    case T300U_MODEL:
                    case T300M_MODEL:
                    case T360_MODEL:
                    case T360M_MODEL:
                        return 1;
                    case T400_MODEL:
                        return 1;
                    case T500U_MODEL:
                        return 1;
                    // T640 and T640X share family 640 but differ here: T640 gives 1 and T640X
                    // gives 3.
                    case T640_MODEL:
                        return 1;
                    case T640X_MODEL:
                        return 3;
                    case T700_MODEL:
                    case T700U_MODEL:
                    case T750_MODEL:
                    case T750U_MODEL:
                        return 1;
                    case T703_MODEL:
                    case T703U_MODEL:
                        return 1;
                    case T801_MODEL:
                    case T802_MODEL:
                    case T803_MODEL:
                        return 1;
                    // Unlike GetFamily, an unknown model such as the default "NullDriver" doesn't
                    // throw and gets 1.
                    default:
                        return 1;
                }
            }
        }
    }
}
