/*
 * Maps calibration-gas tag names of the form CAL_GAS_<id><suffix> to and from an id, and groups
 * the four tags for one id. TagCalGas is built with a tags manager and an id. Load must be called
 * before IsValid or HasValue, because those read the tag properties that Load fills. Load returns
 * the same instance, so construction and loading can be chained.
 */
namespace Cylavel.Tags.CalGas
{
    using System;
    using Cylavel.Common;

    public class CalGas
    {
        private const char NameSeparator = '_';
        
        public const string TAG_PREFIX = "CAL_GAS_";
        public const string NAME_SUFFIX = "_NAME";
        public const string ACTUAL_CONC_SUFFIX = "_ACTUAL";
		public const string TARGET_CONC_SUFFIX = "_TARGET";
		public const string UNITS_SUFFIX = "_UNITS";


        /// <summary>
        /// Returns the upper-cased text between the prefix and the first underscore after it. For
        /// example, CAL_GAS_a_NAME trims to a_NAME, splits to [a, NAME] and gives A. A name without
        /// the prefix, one with no underscore after it, or null yields an empty string; for null,
        /// StartsWith throws and the catch swallows it.
        /// </summary>
        public static string IdFromTagName(string fullName)
        {
            string id = String.Empty;
            try
            {
                if (fullName.StartsWith(CalGas.TAG_PREFIX))
                {
                    string trim = fullName.Substring(CalGas.TAG_PREFIX.Length);
                    string[] ts = trim.Split(new char[] { CalGas.NameSeparator });
                    if (ts.Length >= 2)
                    {
                        id = ts[0].ToUpper();
                    }
                }
            }
            catch
            {
                // do nothing
            }
            return id;
        }

		public static string TagName(string id, string function)
        {
            return CalGas.TAG_PREFIX + id + function;
        }
    }

	public class TagCalGas
    {
        public const string NO_VALUE = "NO_VALUE";

        public TagCalGas(ITagsManager tags, string id)
		{
			Tags = tags;

			Id = id;
		}

		public ITagsManager Tags { get; private set; }

		public string Id { get; private set; }

		public TagString GasName { get; private set; }
		public TagDouble TargetConc { get; private set; }
		public TagDouble ActualConc { get; private set; }
        public TagString Units { get; private set; }

        public TagCalGas Load()
        {
            try
            {
                GasName = Tags.FindByName<TagString>(CalGas.TagName(Id, CalGas.NAME_SUFFIX));
                ActualConc = Tags.FindByName<TagDouble>(CalGas.TagName(Id, CalGas.ACTUAL_CONC_SUFFIX));
                TargetConc = Tags.FindByName<TagDouble>(CalGas.TagName(Id, CalGas.TARGET_CONC_SUFFIX));
                Units = Tags.FindByName<TagString>(CalGas.TagName(Id, CalGas.UNITS_SUFFIX));
            }
            catch
            {
                // One failed lookup clears all four tags, so a partly loaded gas never passes
                // IsValid.
                GasName = null;
                ActualConc = null;
                TargetConc = null;
                Units = null;
            }
            return this;
        }

        public bool IsValid()
        {
            return (GasName != null && ActualConc != null && TargetConc != null && Units != null
                 && !String.IsNullOrEmpty(GasName.HmiValueStr));
        }


		public bool HasValue()
        {
            // IsValid runs first so that Units is known to be non-null before its ValueStr is
            // read; the && short-circuits otherwise.
            return IsValid() && !String.IsNullOrEmpty(Units.ValueStr) && Units.ValueStr != TagCalGas.NO_VALUE;
        }
    }
}
