/*
 * Describes analog and digital output channels as families of tags that share a base name and
 * differ only by suffix. AnalogOutput and DigitalOutput hold the prefixes, suffixes and state
 * strings and build names by concatenation. TagAnalogOutput and TagDigitalOutput resolve those
 * names through an ITagsManager in Load and expose the found tags as properties. An output's Map
 * tag holds the name of another tag; MappedTag resolves it and resets it to "Not Mapped" when it
 * cannot. The CloneCfg, AssignCfg/AssignCfgValues, IsEquivCfg and DisposeCfg members work on a
 * configuration subset of those tags, letting one output's configuration be copied, compared with
 * another's, or disposed.
 */
using System;
using System.Xml.Serialization;
using Cylavel.Common;

namespace Cylavel.Tags.Outputs
{
	/// <summary>
	/// Names for analog output channel tags: a channel's base name is TAG_PREFIX followed by the
	/// channel digit, and each related tag appends one of the suffixes below.
	/// </summary>
	public class AnalogOutput
	{
		//Module channel definitions (analog outputs)
		public const String TAG_PREFIX   = "AO_OUTPUT";

		// AO Tag Suffixes
		public const String MAP_SUFFIX   = "_MAP";
		/// <summary>
		/// Empty, so the value tag's name is the base name itself, e.g. "AO_OUTPUT1".
		/// </summary>
		public const String VAL_SUFFIX   = "";
		public const String SETPT_SUFFIX = "_PERCENT";
		public const String MIN_SUFFIX   = "_MIN";
		public const String MAX_SUFFIX   = "_MAX";
		public const String RANGE_SUFFIX = "_RANGE";
		public const String OFFSET_SUFFIX = "_REC_OFFSET";
		public const String OVERRANGE_SUFFIX = "_OVERRANGE";
		public const String TYPE_SUFFIX = "_CALIBRATION_TYPE";
		public const String CALIBRATED_SUFFIX = "_CALIBRATED";
		public const String DIAG_SUFFIX = "_DIAG_MODE";
		public const String DIAG_SETPT_SUFFIX = "_DIAG_PERCENT";

		/// <summary>
		/// Compared against Range.HmiValueStr; IsAuto returns false whenever the range is
		/// CURRENT_RANGE.
		/// </summary>
		public const String CURRENT_RANGE = "Current";
		public const String MV100_RANGE = "100mV";
		public const String V1_RANGE = "1V";
		public const String V5_RANGE = "5V";
		public const String V10_RANGE = "10V";

		/// <summary>
		/// Compared against CalType.HmiValueStr by IsAuto and copied or compared the same way by
		/// the configuration members.
		/// </summary>
		public const String AUTO_TYPE = "AUTO";
		public const String MAN_TYPE = "MANUAL";

		/// <summary>
		/// Written into a Map tag by MappedTag when the mapped name cannot be resolved, and treated
		/// as "no mapping" by IsEquivCfg.
		/// </summary>
		public const String NOT_MAPPED = "Not Mapped";

		/// <summary>
		/// Upper bound for TagChannel; because TagChannel reads only one character after the
		/// prefix, channel numbers must be a single digit.
		/// </summary>
		public const int NUM_AO_CHANNELS = 4;

		// Output Command Constants
		public const String CMD_NONE = "NONE";
		public const String CMD_AUTO = "AUTO";
		public const String CMD_MANUAL_1 = "AO1 MANUAL";
		public const String CMD_MANUAL_2 = "AO2 MANUAL";
		public const String CMD_MANUAL_3 = "AO3 MANUAL";
		public const String CMD_MANUAL_4 = "AO4 MANUAL";
		public const String CMD_CANCEL = "CANCEL";
		public const String CMD_ACCEPT = "ACCEPT";

		/// <summary>
		/// Joined around a channel number these reproduce the fixed commands, e.g. "AO" + 3 + "
		/// MANUAL" gives "AO3 MANUAL", equal to CMD_MANUAL_3.
		/// </summary>
		public const String CMD_MANUAL_PREFIX = "AO";
		public const String CMD_MANUAL_SUFFIX = " MANUAL";

		// State string constants
		public const String STATE_PREFIX       = "AO";
		public const String STATE_SUFFIX       = "_CAL_STATE";

		// Note:  These start with a space due to the prefix AOn on the string for the HMI.
		public const String STATE_AUTO         = " AUTO";
		public const String STATE_MAN_ZERO     = " MANUAL ZERO";
		public const String STATE_MAN_SPAN     = " MANUAL SPAN";
		public const String STATE_AUTO_FAILED  = " FAILED AUTO";
		public const String STATE_MAN_FAILED_OFFSET = " FAILED OFFSET";
		public const String STATE_MAN_FAILED_SLOPE = " FAILED SLOPE";
		public const String STATE_CANCELED     = " CANCELED";
		public const String STATE_SUCCESS      = " SUCCESS";
		public const String STATE_NEVER        = " NEVER RUN";

		/// <summary>
		/// Reads the single character right after TAG_PREFIX as the channel: "AO_OUTPUT3_MIN" gives
		/// Substring(9,1) = "3" and returns 3. A name no longer than the prefix makes Substring
		/// throw, a non-digit makes int.Parse throw FormatException, and a digit of 0 or above 4
		/// throws ArgumentException.
		/// </summary>
		public static int TagChannel(String tagName)
		{
			String channelString = tagName.Substring(TAG_PREFIX.Length,1);

			int channel = int.Parse(channelString);
			if ( (channel < 1) || (channel > NUM_AO_CHANNELS) )
			{
				throw new ArgumentException("analog output channel number out of range");
			}

			return channel;
		}

		/// <summary>
		/// Builds a name from a channel number, e.g. TagName(2, MIN_SUFFIX) gives "AO_OUTPUT2_MIN";
		/// the channel is not range-checked here.
		/// </summary>
		public static String TagName(int channel, String function)
		{
			return (TAG_PREFIX + channel.ToString() + function);
		}

		/// <summary>
		/// Plain concatenation used once a base name is known, so it also serves base names passed
		/// directly to the TagAnalogOutput constructor.
		/// </summary>
		public static String TagNameFromBase(String name, String function)
		{
			return (name + function);
		}
	}

	/// <summary>
	/// Names for digital output tags, split into the DO_OUTPUT and DO_MB_RELAY families, each with
	/// its own mappable channel count.
	/// </summary>
	public class DigitalOutput
	{
		//Module channel definitions (digital outputs)
		public const String TAG_PREFIX_DO_OUTPUT   = "DO_OUTPUT";
		public const String TAG_PREFIX_DO_MB_RELAY = "DO_MB_RELAY";

		// DO Tag Suffixes
		public const String MAP_SUFFIX     = "_MAP";
		/// <summary>
		/// Empty, so the value tag's name is the base name itself.
		/// </summary>
		public const String VAL_SUFFIX     = "";
		public const String SETPT_SUFFIX   = "_SETPT";
		public const String POL_SUFFIX     = "_POLARITY";
		public const String DIAG_SUFFIX	   = "_DIAG_MODE";
	    public const String DIAG_SETPT_SUFFIX = "_DIAG_SETPT";


		public const String NOT_MAPPED = "Not Mapped";

		public const int NUM_DO_OUTPUT_CHANNELS_MAPPABLE = 8;
		public const int NUM_DO_MB_RELAY_CHANNELS_MAPPABLE = 4;

		public static String TagNameFromBase(String name, String function)
		{
			return (name + function);
		}
	}

	/// <summary>
	/// Typed view of one analog output's tags. Properties are null until Load succeeds, and again
	/// after a failed Load or CloneCfg.
	/// </summary>
	public class TagAnalogOutput
	{
		// Properties
		public ITagsManager Tags { get; private set; }
		public String BaseName { get; private set; }
		public TagDouble Val { get; private set; }
		public TagDouble Setpt { get; private set; }
		public TagDouble Min { get; private set; }
		public TagDouble Max { get; private set; }
		public TagEnum Range { get; private set; }
		public TagDouble RecOffset { get; private set; }
		public TagEnum CalType { get; private set; }
		public TagBool Overrange { get; private set; }
		public TagBool Calibrated { get; private set; }
		public TagBool DiagMode { get; private set; }
		public TagDouble DiagSetpt { get; private set; }
		public TagString Map { get; private set; }

		/// <summary>
		/// Derives the base name from the channel, e.g. channel 1 gives "AO_OUTPUT1"; the channel
		/// is not range-checked here.
		/// </summary>
		public TagAnalogOutput(ITagsManager tags, int channel)
        {
			Tags = tags;
			BaseName = AnalogOutput.TagName(channel, AnalogOutput.VAL_SUFFIX);
	    }

        public TagAnalogOutput(ITagsManager tags, String baseName)
        {
			Tags = tags;
            BaseName = baseName;
        }

		/// <summary>
		/// Resolves every tag from BaseName plus its suffix. All lookups share one try, so if any
		/// throws, every property is reset to null. Returns this for chaining.
		/// </summary>
		public TagAnalogOutput Load()
		{
			try
			{
				Val          = Tags.FindByName<TagDouble>( AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.VAL_SUFFIX) );
				Setpt        = Tags.FindByName<TagDouble>( AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.SETPT_SUFFIX) );
				Min          = Tags.FindByName<TagDouble>( AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.MIN_SUFFIX) );
				Max          = Tags.FindByName<TagDouble>( AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.MAX_SUFFIX) );
				Range        = Tags.FindByName<TagEnum>(   AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.RANGE_SUFFIX) );
				RecOffset    = Tags.FindByName<TagDouble>( AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.OFFSET_SUFFIX) );
				CalType      = Tags.FindByName<TagEnum>(   AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.TYPE_SUFFIX) );
				Overrange    = Tags.FindByName<TagBool>(   AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.OVERRANGE_SUFFIX) );
				Calibrated   = Tags.FindByName<TagBool>(   AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.CALIBRATED_SUFFIX) );

				DiagMode     = Tags.FindByName<TagBool>(   AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.DIAG_SUFFIX) );
				DiagSetpt    = Tags.FindByName<TagDouble>( AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.DIAG_SETPT_SUFFIX) );

				Map =        Tags.FindByName<TagString>(  AnalogOutput.TagNameFromBase(BaseName, AnalogOutput.MAP_SUFFIX) );

			}
			catch
			{
				Val = null;
				Setpt = null;
				Min = null;
				Max = null;
				Range = null;
				RecOffset = null;
				Overrange = null;
				Calibrated = null;
				CalType = null;
				DiagMode = null;
				DiagSetpt = null;

				Map = null;
			}

			return this;
		}
        /// <summary>
        /// Map.Value names another TagDouble that this output follows. Returns null when there is
        /// no Map tag or it holds NOT_MAPPED. An empty name, or one the manager cannot find,
        /// overwrites Map.Value with NOT_MAPPED. The call therefore changes the tag as a side
        /// effect, and later calls return null straight away.
        /// </summary>
        public TagDouble MappedTag()
        {
            if ((Map == null) || (Map.Value == AnalogOutput.NOT_MAPPED))
            {
                return null;
            }
            TagDouble mappedTag;
            if ((Map.Value == String.Empty) || (!Tags.TryFindByName<TagDouble>(Map.Value, out mappedTag)))
            {
                Map.Value = AnalogOutput.NOT_MAPPED;
                mappedTag = null;
            }
            return mappedTag;
        }

		/// <summary>
		/// Goes through MappedTag, so asking can also reset a broken mapping to NOT_MAPPED.
		/// </summary>
		public bool IsMapped()
		{
            return (MappedTag() != null);
		}

		/// <summary>
		/// True only when both tags are loaded, the calibration type is AUTO and the range isn't
		/// Current; e.g. AUTO with "5V" gives true, and AUTO with "Current" gives false.
		/// </summary>
		public bool IsAuto()
		{
			return ((CalType != null)									  &&
			        (CalType.HmiValueStr == AnalogOutput.AUTO_TYPE)		  &&
					(Range != null)				   &&
					(Range.HmiValueStr != AnalogOutput.CURRENT_RANGE));
		}

		/// <summary>
		/// A missing Calibrated tag counts as not calibrated.
		/// </summary>
		public bool IsCalibrated()
		{
            return ((Calibrated != null) && Calibrated.Value);
		}

        /// <summary>
        /// Replaces the seven configuration properties with clones of the source's, leaving Val,
        /// Setpt, Calibrated, DiagMode and DiagSetpt as they are. If any source property is null
        /// the Clone call throws, and all seven are set to null, including those already cloned.
        /// Returns this.
        /// </summary>
        public TagAnalogOutput CloneCfg(TagAnalogOutput sourceTag)
        {
            try
            {
                Min = (TagDouble) sourceTag.Min.Clone();
                Max = (TagDouble) sourceTag.Max.Clone();
                Range = (TagEnum) sourceTag.Range.Clone();
                RecOffset = (TagDouble) sourceTag.RecOffset.Clone();
                CalType = (TagEnum) sourceTag.CalType.Clone();
                Overrange = (TagBool) sourceTag.Overrange.Clone();
                Map = (TagString) sourceTag.Map.Clone();
            }

            catch
            {
                Min = null;
                Max = null;
                Range = null;
                RecOffset = null;
                CalType = null;
                Overrange = null;
                Map = null;
            }

            return this;
        }
        /// <summary>
        /// Disposes the seven configuration tags, and the properties keep their references on
        /// success. If a dispose throws, for example on a null property, all seven are nulled,
        /// including ones already disposed.
        /// </summary>
        public void DisposeCfg()
        {
            try
            {
                Min.Dispose();
                Max.Dispose();
                Range.Dispose();
                RecOffset.Dispose();
                CalType.Dispose();
                Overrange.Dispose();
                Map.Dispose();
            }

            catch
            {
                Min = null;
                Max = null;
                Range = null;
                RecOffset = null;
                CalType = null;
                Overrange = null;
                Map = null;
            }

        }
        /// <summary>
        /// Copies values into the tags already held rather than replacing them. Range and CalType
        /// go through HmiValueStr, the rest through Value. Fields assigned before a failure stay
        /// updated.
        /// </summary>
        public void AssignCfgValues(TagAnalogOutput sourceTag)
        {
            try
            {
                Min.Value = sourceTag.Min.Value;
                Max.Value = sourceTag.Max.Value;
                Range.HmiValueStr = sourceTag.Range.HmiValueStr;
                RecOffset.Value = sourceTag.RecOffset.Value;
                CalType.HmiValueStr = sourceTag.CalType.HmiValueStr;
                Overrange.Value = sourceTag.Overrange.Value;
                Map.Value = sourceTag.Map.Value;
            }
            catch
            {
                //Swallow it - if one of the assignments fails, skip the rest
            }
        }

        /// <summary>
        /// Two configurations match when their Map strings are equal and either both are
        /// NOT_MAPPED, in which case the other fields are ignored, or all six other fields are
        /// equal, with enum fields compared by HmiValueStr. A null property on either side throws
        /// inside the try and yields false.
        /// </summary>
        public bool IsEquivCfg(TagAnalogOutput tag)
        {
            try
            {
                if (Map.ValueStr == tag.Map.ValueStr)
                {
                    if (Map.ValueStr == AnalogOutput.NOT_MAPPED)
                    {
                        return true;
                    }
                    else
                    {
                        return ((Min.Value == tag.Min.Value) &&
                                (Max.Value == tag.Max.Value) &&
                                (Range.HmiValueStr == tag.Range.HmiValueStr) &&
                                (RecOffset.Value == tag.RecOffset.Value) &&
                                (CalType.HmiValueStr == tag.CalType.HmiValueStr) &&
                                (Overrange.Value == tag.Overrange.Value));
                    }

                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Min and Max both become separate clones of the same source tag; a null source leaves
        /// both unchanged.
        /// </summary>
        public void CloneMinMax(TagDouble sourceTag)
		{
			if (sourceTag != null)
			{
				Min = (TagDouble) sourceTag.Clone();
				Max = (TagDouble) sourceTag.Clone();
			}
		}
    }

    /// <summary>
    /// Typed view of one digital output's tags, resolved from a base name in Load.
    /// </summary>
    public class TagDigitalOutput
    {
        public ITagsManager Tags { get; private set; }
        public String BaseName { get; private set; }
        public TagBool Val { get; private set; }    // This is a mapped tag or the base mapped tag
        public TagBool Setpt { get; private set; }  // This is either a mapped tag or not used
        public TagBool Polarity { get; private set; }
		public TagBool DiagMode { get; private set; }
	    public TagBool DiagSetpt { get; private set; }
        public TagString Map { get; private set; }

        public TagDigitalOutput(ITagsManager tags, String baseName)
        {
            Tags = tags;
            BaseName = baseName;
        }

        /// <summary>
        /// Val, DiagMode and DiagSetpt are required, and if one of them throws, the outer catch
        /// clears the loaded properties. Setpt, Polarity and Map are optional as a group: the inner
        /// try catches their failure and nulls just those three, keeping the required tags.
        /// </summary>
        public TagDigitalOutput Load()
        {
            try
            {
                Val = Tags.FindByName<TagBool>(DigitalOutput.TagNameFromBase(BaseName, DigitalOutput.VAL_SUFFIX ) );
                DiagMode = Tags.FindByName<TagBool>(DigitalOutput.TagNameFromBase(BaseName, DigitalOutput.DIAG_SUFFIX ) );
			    DiagSetpt = Tags.FindByName<TagBool>(DigitalOutput.TagNameFromBase(BaseName, DigitalOutput.DIAG_SETPT_SUFFIX ) );

                try
                {
                    Setpt    = Tags.FindByName<TagBool>(DigitalOutput.TagNameFromBase(BaseName, DigitalOutput.SETPT_SUFFIX ) );
                    Polarity = Tags.FindByName<TagBool>(DigitalOutput.TagNameFromBase(BaseName, DigitalOutput.POL_SUFFIX ) );
                    Map      = Tags.FindByName<TagString>(DigitalOutput.TagNameFromBase(BaseName, DigitalOutput.MAP_SUFFIX ) );
                }
                catch
                {
                    Setpt    = null;
                    Polarity = null;
                    Map      = null;
                }
            }
            catch
            {
                Val = null;
                Polarity = null;
	            DiagMode = null;
				DiagSetpt = null;
                Map = null;
            }

            return this;
        }
        /// <summary>
        /// Same rules as TagAnalogOutput.MappedTag, but resolves a TagBool and writes
        /// DigitalOutput.NOT_MAPPED on failure.
        /// </summary>
        public TagBool MappedTag()
        {
            if ((Map == null) || (Map.Value == DigitalOutput.NOT_MAPPED))
            {
                return null;
            }
            TagBool mappedTag;
            if ((Map.Value == String.Empty) || (!Tags.TryFindByName<TagBool>(Map.Value, out mappedTag)))
            {
                Map.Value = DigitalOutput.NOT_MAPPED;
                mappedTag = null;
            }
            return mappedTag;
        }
        /// <summary>
        /// Can reset a broken mapping through MappedTag.
        /// </summary>
        public bool IsMapped()
        {
            return (MappedTag() != null);
        }
        /// <summary>
        /// Null means there is no Polarity tag, which is distinct from a polarity of false.
        /// </summary>
        public bool? GetPolarity()
        {
            if (Polarity == null)
            {
                return null;
            }
            else
            {
                return Polarity.Value;
            }
        }
        /// <summary>
        /// A digital output's configuration here is only Polarity and Map; a null in the source
        /// nulls both.
        /// </summary>
        public TagDigitalOutput CloneCfg(TagDigitalOutput sourceTag)
        {
            try
            {
                Polarity = (TagBool)sourceTag.Polarity.Clone();
                Map = (TagString)sourceTag.Map.Clone();
            }
            catch
            {
                Polarity = null;
                Map = null;
            }
            return this;
        }
        /// <summary>
        /// Skips null tags, so a partly loaded output disposes only what it has.
        /// </summary>
        public void DisposeCfg()
        {
            try
            {
                if (Polarity != null)
                {
                    Polarity.Dispose();
                }
                if (Map != null)
                {
                    Map.Dispose();
                }
            }
            catch
            {
                Polarity = null;
                Map = null;
            }
        }
        /// <summary>
        /// Updates Polarity and Map in place; if the Polarity copy throws, Map is not copied.
        /// </summary>
        public void AssignCfg(TagDigitalOutput tag)
        {
            try
            {
                Polarity.Value = tag.Polarity.Value;
                Map.Value = tag.Map.Value;
            }
            catch
            {
                //Swallow it - if one of the assignments fails, skip the rest
            }
        }
        /// <summary>
        /// Map strings must be equal. When both are NOT_MAPPED polarity is ignored, otherwise the
        /// polarities must match. A null on either side gives false.
        /// </summary>
        public bool IsEquivCfg(TagDigitalOutput tag)
        {
            try
            {
                if (Map.ValueStr == tag.Map.ValueStr)
                {
                    if (Map.ValueStr == DigitalOutput.NOT_MAPPED)
                    {
                        return true;
                    }
                    else
                    {
                        return (Polarity.Value == tag.Polarity.Value);
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
