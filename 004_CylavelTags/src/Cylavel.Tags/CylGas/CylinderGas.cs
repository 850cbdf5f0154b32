/*
 * Maps cylinder-gas tag names of the form CYL_GAS_<id><suffix> to and from an id, and groups the
 * name, concentration and units tags for one id. TagCylGas must be loaded before IsValid or
 * IsAssigned are read. Load returns the same instance for chaining, and any failed lookup clears
 * all three tags.
 */
namespace Cylavel.Tags.CylGas
{
    using System;
    using Cylavel.Common;

    public class CylGas
    {
        private const char NameSeparator = '_';
        
        public const string TAG_PREFIX = "CYL_GAS_";
        public const string NAME_SUFFIX = "_NAME";
        public const string CONC_SUFFIX = "_CONC";
		public const string UNITS_SUFFIX = "_UNITS";


        /// <summary>
        /// Same parsing as the calibration-gas version, except that the id keeps its case:
        /// CYL_GAS_a_CONC gives a. A missing prefix, no underscore after it, or null yields an
        /// empty string.
        /// </summary>
        public static string IdFromTagName(string fullName)
        {
            string id = String.Empty;
            try
            {
                if (fullName.StartsWith(CylGas.TAG_PREFIX))
                {
                    string trim = fullName.Substring(CylGas.TAG_PREFIX.Length);
                    string[] ts = trim.Split(new char[] { CylGas.NameSeparator });
                    if (ts.Length >= 2)
                    {
                        id = ts[0];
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
            return CylGas.TAG_PREFIX + id + function;
        }
    }

	public class TagCylGas
    {
        public TagCylGas(ITagsManager tags, string id)
		{
			Tags = tags;

			Id = id;
		}

		public ITagsManager Tags { get; private set; }

		public string Id { get; private set; }

		public TagEnum GasName { get; private set; }
		public TagDouble Conc { get; private set; }
		public TagEnum Units { get; private set; }

		public TagCylGas Load()
        {
            try
            {
                GasName = Tags.FindByName<TagEnum>(CylGas.TagName(Id, CylGas.NAME_SUFFIX));
                Conc = Tags.FindByName<TagDouble>(CylGas.TagName(Id, CylGas.CONC_SUFFIX));
                Units = Tags.FindByName<TagEnum>(CylGas.TagName(Id, CylGas.UNITS_SUFFIX));
            }
            catch
            {
                GasName = null;
                Conc = null;
                Units = null;
            }
            return this;
        }

        public bool IsValid()
        {
            return (GasName != null && Conc != null && Units != null
                 && !String.IsNullOrEmpty(GasName.HmiValueStr));
        }

        public bool IsAssigned()
        {
            // A valid entry whose name enum is set to NONE counts as present but unassigned;
            // IsValid runs first, so GasName is non-null here.
            return IsValid() && (GasName.ValueStr != "NONE");
        }
    }
}
