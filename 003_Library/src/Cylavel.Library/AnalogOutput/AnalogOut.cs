/*
 * Names and builds the string vocabulary for analog output channels: tag-name fragments, commands
 * exchanged with the TCC, and calibration state strings. State strings have the form "AO" +
 * channel digit + a state suffix. The static helpers build these strings and take them back apart,
 * so StateSuffix and StateChannel rely on the channel being one digit between 1 and
 * NUM_AO_CHANNELS.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.Library.AnalogOutput
{
    public class AnalogOut
    {
        // Tag name fragments
        public const string TAG_PREFIX = "AO_OUTPUT";
        public const string MIN_SUFFIX = "_MIN";
        public const string MAX_SUFFIX = "_MAX";
        public const string RANGE_SUFFIX = "_RANGE";
        public const string OFFSET_SUFFIX = "_REC_OFFSET";
        public const string OVERRANGE_SUFFIX = "_OVERRANGE";
        public const string TYPE_SUFFIX = "_CALIBRATION_TYPE";
        public static string CURRENT_RANGE = "Current";
        public const string AUTO_TYPE = "AUTO";
        public const string NOT_MAPPED = "Not Mapped";

        // Command to the TCC for an AO channel
        public const string CMD_NONE = "NONE";          // TCC->CYLAVEL, start out that way
        public const string CMD_AUTO = "AUTO";          // CYLAVEL->TCC, GUI->CYLAVEL
        public const string CMD_MANUAL_1 = "AO1 MANUAL"; // CYLAVEL->TCC, GUI->CYLAVEL
        public const string CMD_MANUAL_2 = "AO2 MANUAL"; // CYLAVEL->TCC, GUI->CYLAVEL
        public const string CMD_MANUAL_3 = "AO3 MANUAL"; // CYLAVEL->TCC, GUI->CYLAVEL
        public const string CMD_MANUAL_4 = "AO4 MANUAL"; // CYLAVEL->TCC, GUI->CYLAVEL
        public const string CMD_CANCEL = "CANCEL";      // CYLAVEL->TCC, GUI->CYLAVEL
        public const string CMD_ACCEPT = "ACCEPT";      // CYLAVEL->TCC, GUI->CYLAVEL

        /// <summary>
        /// A manual command for channel n is CMD_MANUAL_PREFIX + n + CMD_MANUAL_SUFFIX, so channel
        /// 3 gives "AO3 MANUAL", the same text as CMD_MANUAL_3.
        /// </summary>
        public const string CMD_MANUAL_PREFIX = "AO";
        public const string CMD_MANUAL_SUFFIX = " MANUAL";


        /// <summary>
        /// Each state suffix below starts with a space, so MakeState(2, STATE_SUCCESS) gives "AO2
        /// SUCCESS". The state tag name from MakeStateTagName instead uses STATE_SUFFIX with no
        /// space, for example "AO2_CAL_STATE".
        /// </summary>
        public const string STATE_PREFIX = "AO";
        public const string STATE_SUFFIX = "_CAL_STATE";
        public const string STATE_AUTO = " AUTO";
        public const string STATE_MAN_ZERO = " MANUAL ZERO";
        public const string STATE_MAN_SPAN = " MANUAL SPAN";
        public const string STATE_AUTO_FAILED = " FAILED AUTO";
        public const string STATE_MAN_FAILED_OFFSET = " FAILED OFFSET";
        public const string STATE_MAN_FAILED_SLOPE = " FAILED SLOPE";
        public const string STATE_CANCELED = " CANCELED";
        public const string STATE_SUCCESS = " SUCCESS";
        public const string STATE_NEVER = " NEVER RUN";

        public static string MakeStateTagName(int chan)
        {
            return STATE_PREFIX + chan.ToString() + STATE_SUFFIX;
        }

        public static string MakeState(int chan, string suffix)
        {
            return STATE_PREFIX + chan.ToString() + suffix;
        }

        /// <summary>
        /// Drops the prefix and exactly one channel character but keeps the leading space, so "AO2
        /// SUCCESS" yields " SUCCESS", which compares equal to STATE_SUCCESS. The state must carry
        /// a single-digit channel.
        /// </summary>
        public static string StateSuffix(string state)
        {
            return state.Substring(STATE_PREFIX.Length + 1);
        }

        /// <summary>
        /// Reads only the one character after the prefix, so "AO3 MANUAL SPAN" gives 3. A non-digit
        /// makes Int32.Parse throw FormatException, and a digit outside 1 to NUM_AO_CHANNELS, such
        /// as 0 or 5, throws ArgumentException.
        /// </summary>
        public static int StateChannel(string state)
        {
            string chan_str = state.Substring(STATE_PREFIX.Length, 1);

            int chan = Int32.Parse(chan_str);

            if (chan < 1 || chan > NUM_AO_CHANNELS)
                throw new ArgumentException("analog output channel number out of range");

            return chan;
        }

        public const int NUM_AO_CHANNELS = 4;

    }
}
