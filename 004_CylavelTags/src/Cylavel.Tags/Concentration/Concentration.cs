/*
 * Derives gas names and range numbers from concentration tag names and HMI labels, and builds tag
 * names as gas plus suffix. TagConcentration takes a full tag name and keeps only the gas part. On
 * Load it looks up the primary concentration tag first. Only when that succeeds are the
 * second-concentration, stability, range, adaptive-filter and setpoint tags looked up, each in its
 * own try, so one missing tag leaves the others loaded. IsAdaptive treats an absent adaptive tag
 * as off.
 */
namespace Cylavel.Tags.Concentration
{
    using System;
    using System.Linq;
    using Cylavel.Common;

    public class Conc
    {
        private const char GasNameSeparator = '_';
        private const string GasLabelNameSeparator = " CONC";

        public const string CONC_SUFFIX = "_CONC";
        public const string CONC2_SUFFIX = "_CONC_2";
        public const string STABILITY_SUFFIX = "_STABILITY";
        public const string ADAPTIVE_SUFFIX = "_ADAPTIVE_FILTER_ACTIVE";
        public const string RANGE1_SUFFIX = "_CONC_RANGE_1";
        public const string RANGE2_SUFFIX = "_CONC_RANGE_2";
        public const string TARG_ZERO1_SUFFIX = "_TARGET_ZERO_CONC_1";
        public const string TARG_SPAN1_SUFFIX = "_TARGET_SPAN_CONC_1";
        public const string TARG_ZERO2_SUFFIX = "_TARGET_ZERO_CONC_2";
        public const string TARG_SPAN2_SUFFIX = "_TARGET_SPAN_CONC_2";
        public const string TARG_SPAN_SUFFIX = "_TARGET_SPAN_CONC";

        public const string RANGE_SUFFIX = "_RANGE";

        public const string STD_TEMP = "SV_GAS_STANDARD_TEMPERATURE";
        public const string STD_PRES = "SV_GAS_STANDARD_PRESSURE";

        public enum GasOption
        {
            PRIGAS = 0,
            O2,
            CO2,
            O3,
            SO2,
            HNO3
        };

        /// <summary>
        /// Takes the text before the first underscore, upper-cased: O3_CONC_2 splits to [O3, CONC,
        /// 2] and gives O3. A name with no underscore is rejected with ArgumentException.
        /// </summary>
        public static string GasNameFromTagName(string fullName)
        {
            string[] ts = fullName.Split(new char[] { Conc.GasNameSeparator });
            if (ts.Length < 2)
            {
                throw new System.ArgumentException("not a valid concentration tag name!");
            }
            return ts[0].ToUpper();
        }

		public static string GasNameFromTagHmiLabel(string fullLabel)
        {
            // The search runs on the upper-cased label, but the substring keeps the caller's
            // casing: O3 Conc ppb finds " CONC" at index 2 and returns O3. An index of 0 (the
            // label starts with the separator) or -1 (not found) is rejected.
            int i = fullLabel.ToUpper().IndexOf(Conc.GasLabelNameSeparator);
			if (i <= 0)
			{
				throw new System.ArgumentException("Cannot extract gas name from concentration tag hmilabel!");
			}
			return fullLabel.Substring(0, i);
        }

        public static int GasRangeFromTagName(string fullName)
        {
            int i = -1;

            try {
                // _CONC_2 is tested first because any name containing it also contains _CONC; in
                // the other order every range-2 name would be read as range 1.
                if (fullName.Contains(Conc.CONC2_SUFFIX))
                {
                    i = 2;
                }
                else if (fullName.Contains(Conc.CONC_SUFFIX))
                {
                    i = 1;
                }
            } catch (Exception) {
                throw new System.ArgumentException("Cannot extract gas range from concentration tag!");
            }

            // Only 1 or 2 can reach the return; -1 here means neither suffix was found.
            if (i <= 0 || i > 2)
            {
                throw new System.ArgumentException("Cannot extract gas range from concentration tag!");
            }

            return i;
        }


		/// <summary>
		/// Plain concatenation with no separator added; every suffix constant already begins with
		/// an underscore, e.g. O3 and _STABILITY give O3_STABILITY.
		/// </summary>
		public static string TagName(string gas, string function)
        {
            return gas + function;
        }
    }

	public class TagConcentration
    {
		public TagConcentration(ITagsManager tags, string name)
		{
			Tags = tags;

			Name = name;

			// Throws ArgumentException from the constructor when the name has no underscore.
			Gas = Conc.GasNameFromTagName(name);
		}

		public ITagsManager Tags { get; private set; }

        public string Name { get; private set; }
        public string Gas { get; private set; }
		public TagDouble Concentration { get; private set; }
		public TagDouble Concentration2 { get; private set; }
		public TagDouble Stability { get; private set; }
		public TagDouble Range { get; private set; }
		public TagDouble Range2 { get; private set; }
        public TagDouble Span1Setpoint { get; private set; }
        public TagDouble Zero1Setpoint { get; private set; }
        public TagDouble Span2Setpoint { get; private set; }
        public TagDouble Zero2Setpoint { get; private set; }
		public TagBool Adaptive { get; private set; }

        public TagConcentration Load()
        {
			try
			{
                // The primary _CONC tag gates the rest: if this lookup throws, the catch clears
                // the dependent tags and the block below is skipped.
                Concentration = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.CONC_SUFFIX));
			}
			catch
			{
                Concentration = null;
				Concentration2 = null;
				Stability = null;
				Range = null;
				Range2 = null;
                Span1Setpoint = null;
                Zero1Setpoint = null;
                Span2Setpoint = null;
                Zero2Setpoint = null;
            }

            if (Concentration != null)
            {
                // Each optional tag has its own try, so a gas lacking, say, a second range still
                // gets its stability and setpoints loaded.
                try
                {
                    Concentration2 = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.CONC2_SUFFIX));
                }
                catch
                {
                    Concentration2 = null;
                }

                try
                {
                    Stability = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.STABILITY_SUFFIX));
                }
                catch
                {
                    Stability = null;
                }

                try
                {
                    Range = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.RANGE1_SUFFIX));
                }
                catch
                {
                    Range = null;
                }

                try
                {
                    Range2 = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.RANGE2_SUFFIX));
                }
                catch
                {
                    Range2 = null;
                }

                try
                {
                    Adaptive = Tags.FindByName<TagBool>(Conc.TagName(Gas, Conc.ADAPTIVE_SUFFIX));
                }
                catch
                {
                    Adaptive = null;
                }

                try
                {
                    Span1Setpoint = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.TARG_SPAN1_SUFFIX));
                }
                catch
                {
                    Span1Setpoint = null;
                }

                try
                {
                    Zero1Setpoint = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.TARG_ZERO1_SUFFIX));
                }
                catch
                {
                    Zero1Setpoint = null;
                }

                try
                {
                    Span2Setpoint = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.TARG_SPAN2_SUFFIX));
                }
                catch
                {
                    Span2Setpoint = null;
                }

                try
                {
                    Zero2Setpoint = Tags.FindByName<TagDouble>(Conc.TagName(Gas, Conc.TARG_ZERO2_SUFFIX));
                }
                catch
                {
                    Zero2Setpoint = null;
                }
            }

            return this;
        }

		public bool IsAdaptive()
		{
			// A missing adaptive tag counts as not adaptive rather than as an error.
			return (Adaptive != null && Adaptive.Value);
		}
    }

}
