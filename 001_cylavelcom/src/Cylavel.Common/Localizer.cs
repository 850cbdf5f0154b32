using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

namespace Cylavel.Common
{
	/// <summary>
	/// manages retrieval of strings 
	/// </summary>
	/// <remarks>
	/// <para>provides management of assemblies and their resource strings</para>
	/// </remarks>
	public static class Localizer
	{
	    public static string CommonFolder;
	    public static string InstrumentFolder;

		static CylavelResourceManager common;
		static CylavelResourceManager instrument;
		
		/// <summary>
		/// Loads both resource assemblies on first use of Localizer. If either DLL cannot be
		/// loaded, the type initializer fails, and every later call throws
		/// TypeInitializationException.
		/// </summary>
		static  Localizer()
		{
            CommonFolder = Configuration.LocalizationFolder;
            InstrumentFolder = Configuration.LocalizationFolder;
            common     = new CylavelResourceManager("Cylavel.Local.Common", CommonFolder);
            // The assembly name embeds InstrumentFamily. For example, family 3 loads
            // "Cylavel.Local.Family3.dll" from InstrumentFolder.
            instrument = new CylavelResourceManager(string.Format("Cylavel.Local.Family{0}", Configuration.Instance.InstrumentFamily),InstrumentFolder);
        }

        /// <summary>
        /// gets a culture-specific generic string by its key
        /// </summary>
			public static string GetGenericString(string key)
			{
                string s = null;
                // Instrument strings take precedence over common ones. Any lookup exception is
                // swallowed so the search falls through to the common assembly.
                try
                {
                    s = instrument.Generic.GetString(key);
                    if (null != s) return s;
                }
                catch { }
                try
                {
                    s = common.Generic.GetString(key);
                    if (null != s) return s;
                }
                catch { }
                // null when neither assembly holds the key.
                return s;
            }



		public static string GetString(string key)
		{
            string s = null;
		    try
		    {
                s = GetGenericString(key);
		    }
		    catch{}
            return s;
        }
        /// <summary>
        /// Unlike GetString, a missing key is an error here rather than null.
        /// </summary>
        public static string GetRequiredString(string key)
        {
            string s = GetString(key);
            if (null != s) return s;
            throw new Exception(string.Format("Missing required string: {0}",key));
        }

        /// <summary>
        /// Gets an array of CultureInfo objects that represent the cultures supportred by RC500Service
        /// </summary>
        /// <returns>an array of CultureInfo objects</returns>
        public static CultureInfo[] GetListOfSupportedCultures()
        {
            // "en" is always first. A folder named "en" would add it a second time.
            List<CultureInfo> cultures = new List<CultureInfo>();
            // add the neutral culture
            cultures.Add(new CultureInfo("en"));
            // Only CommonFolder is scanned, and each subfolder name is taken as a culture name.
            foreach (string folder in Directory.GetDirectories(CommonFolder))
            {
                try
                {
                    DirectoryInfo info = new DirectoryInfo(folder);
                    cultures.Add(new CultureInfo(info.Name));
                }
                catch { }// suitably paranoid
            }
            return cultures.ToArray();
        }
	}

    /// <summary>
    /// reads the language resources of a particular assembly
    /// </summary>
    public class CylavelResourceManager
    {
        System.Resources.ResourceManager gen;

        public CylavelResourceManager(string nameSpace, string libPath)  
        {
            // Expects "<nameSpace>.dll" in libPath, with resources under the base name
            // "<nameSpace>.Resources".
            System.Reflection.Assembly assy = System.Reflection.Assembly.LoadFrom(Path.Combine(libPath, string.Format("{0}.dll", nameSpace))); 
            gen = new System.Resources.ResourceManager(string.Format("{0}.Resources",nameSpace), assy);
        }
        /// <summary>
        /// the resource manager for this assembly
        /// </summary>
        public System.Resources.ResourceManager Generic
        {
            get
            {
                return gen;
            }
        }
    }
}
