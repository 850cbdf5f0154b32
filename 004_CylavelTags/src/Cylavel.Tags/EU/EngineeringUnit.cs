namespace Cylavel.Tags.EU
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using Cylavel.Common;
    using Cylavel.Tags.Concentration;
    using Cylavel.Tags.EU.Converters;

    /// <summary>
    /// Gets and sets values of an Engineering Unit
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Does not own memory")]
    internal class DefaultEuValue<T> : DisposableBase, IEuValue<T> where T : struct, System.IComparable<T>
    {
        private TagNumeric<T> t;
        private System.EventHandler f;

        /// <summary>
        /// Initializes a new instance of the DefaultEuValue class.
        /// </summary>
        /// <param name="numericTag">Numeric Tag</param>
        public DefaultEuValue(TagNumeric<T> numericTag)
        {
            this.t = numericTag;
        }

        /// <summary>
        /// Event that fires when units change
        /// </summary>
        public event System.EventHandler OnUnitsChanged
        {
            // Synchronized locks this instance, so concurrent add/remove calls cannot lose a
            // handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.f += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.f -= value;
            }
        }

        /// <summary>
        /// Gets the units of the numeric tag
        /// </summary>
        public string Units
        {
            get
            {
                return this.t.Units;
            }
        }

        /// <summary>
        /// Gets or sets the value of the numeric tag
        /// </summary>
        public T Value
        {
            get
            {
                return this.t.Value;
            }

            set
            {
                this.t.Value = value;
            }
        }

        /// <summary>
        /// Gets the minimum value
        /// </summary>
        public T Min
        {
            get
            {
                // Raw bounds of the tag, unconverted; this matches the identity conversion below.
                return this.t.RawMin;
            }
        }

        /// <summary>
        /// Gets the maximum value
        /// </summary>
        public T Max
        {
            get
            {
                return this.t.RawMax;
            }
        }

        /// <summary>
        /// Gets the HMI string value of the tag in the current EU
        /// </summary>
        public string HmiUnitsStr
        {
            get
            {
                return this.t.Units;
            }
        }

        public string HmiValueStr
        {
            get
            {
                return this.t.HmiValueStr;
            }

            set
            {
                this.t.ValueStr = value;
            }
        }

        public string HmiMinStr
        {
            get
            {
                return this.t.RawMin.ToString();
            }
        }

        public string HmiMaxStr
        {
            get
            {
                return this.t.RawMax.ToString();
            }
        }

        /// <summary>
        /// Convert a value from EU to native units of this particular tag
        /// </summary>
        /// <param name="v">Value in EU</param>
        /// <returns>Value in native units</returns>
        public T ConvertEuToNative(T v)
        {
            // Identity: for this EU the displayed units are the tag's own units.
            return v;
        }

        /// <summary>
        /// Converts a value from native units of this particular tag to EU
        /// </summary>
        /// <param name="v">Value in native units</param>
        /// <returns>Value in EU</returns>
        public T ConvertNativeToEu(T v)
        {
            return v;
        }

        /// <summary>
        /// Updates EU tag name
        /// </summary>
        /// <param name="euTagName">Eu Tag Name</param>
        public void UpdateEuTag(string euTagName)
        {
        }
    }

    /// <summary>
    /// The factory to create an engineering unit converter
    /// </summary>
    /// <typeparam name="T">Type of the numeric tag</typeparam>
    public class EuConverterFactory<T> where T : struct, System.IComparable<T>
    {
        /// <summary>
        /// Static per closed EuConverterFactory&lt;T&gt;, so they are shared by every tag of that
        /// T. They are cached once found; a failed lookup leaves them null and is retried on the
        /// next call.
        /// </summary>
        private static TagDouble stdTempTag;
        private static TagDouble stdPresTag;

        /// <summary>
        /// Creates a converter for a particular tag.  The tag is assumed to be in
        /// native units.
        /// </summary>
        /// <param name="gasTag">Gas Tag whose units you wish to convert</param>
        /// <param name="eu">Display unit (what you want to convert to, eg: PPB)</param>
        /// <returns>Converter object</returns>
        public static IEuConverter CreateConverter(TagNumeric<T> gasTag, string eu)
        {
            // Uses the tag's own Units as the native side.
            return EuConverterFactory<T>.CreateConverter(gasTag.Units, eu, gasTag);
        }

        /// <summary>
        /// Creates a converter for a particular tag.  The tag is assumed to be in
        /// native units.
        /// </summary>
        /// <param name="native">native units of the tag (eg: PPB)</param>
        /// <param name="gasTag">Gas Tag to convert</param>
        /// <returns>Cconverter object</returns>
        public static IEuConverter CreateConverter(string native, TagNumeric<T> gasTag)
        {
            // Uses the tag's current EU units as the target side.
            return EuConverterFactory<T>.CreateConverter(native, gasTag.EU.Units, gasTag);
        }

        /// <summary>
        /// Creates a converter for a particular tag.  The tag is assumed to be in
        /// native units.  This version is used to load a predefined EU
        /// </summary>
        /// <param name="native">native units of the tag (eg: PPB)</param>
        /// <param name="eu">Display unit (what you want to convert to, eg: UGM)</param>
        /// <param name="gasTag">Gas Tag to convert</param>
        /// <returns>Converter object</returns>
        public static IEuConverter CreateConverter(string native, string eu, TagNumeric<T> gasTag)
        {
            // Any failure here falls to the catch: a missing or non-TagDouble standard tag, or a
            // bad tag name.
            try
            {
                if (EuConverterFactory<T>.stdTempTag == null)
                {
                    EuConverterFactory<T>.stdTempTag = (TagDouble)gasTag.TagsManager.FindByName(Cylavel.Tags.Concentration.Conc.STD_TEMP);
                }
                if (EuConverterFactory<T>.stdPresTag == null)
                {
                    EuConverterFactory<T>.stdPresTag = (TagDouble)gasTag.TagsManager.FindByName(Cylavel.Tags.Concentration.Conc.STD_PRES);
                }

                string gas = Cylavel.Tags.Concentration.Conc.GasNameFromTagName(gasTag.Name);
                // stdTemp is in °C (UGMToPPB adds 273) and stdPres in the unit where StandardPres
                // is 1.
                return EuConverterFactory<T>.CreateConverter(native, eu, gas, EuConverterFactory<T>.stdTempTag.Value, EuConverterFactory<T>.stdPresTag.Value);
            }
            catch
            {
                // Fallback is 0 °C and 1, the reference conditions, so the unscaled table ratio is
                // used. A tag name without '_' throws again here and leaves the method.
                string gas = Cylavel.Tags.Concentration.Conc.GasNameFromTagName(gasTag.Name);
                return EuConverterFactory<T>.CreateConverter(native, eu, gas, EuConverterFactory<T>.GasConstants.StandardTempK - 273, EuConverterFactory<T>.GasConstants.StandardPres);
            }
        }

        /// <summary>
        /// Creates a converter for a particular tag.  The tag is assumed to be in
        /// native units.  This version is used to load a predefined EU
        /// </summary>
        /// <param name="native">native units of the tag (eg: PPB)</param>
        /// <param name="eu">Display unit (what you want to convert to, eg: UGM)</param>
        /// <param name="gas">Gas to apply conversion to</param>
        /// <param name="stdTemp">Standard Temperature coefficient</param>
        /// <param name="stdPres">Standard Pressure coefficient</param>
        /// <returns>Converter object</returns>
        public static IEuConverter CreateConverter(string native, string eu, string gas, double stdTemp, double stdPres)
        {
            IEuConverter converter = null;

            // built-in:
            //      PPB
            //      PPM
            //      UGM
            //      MGM
            //      %
            //      kPa
            //      mmHg
            string nativeToEu = string.Format("{0}:{1}", native.Trim().ToUpper(), eu.Trim().ToUpper());
            switch (nativeToEu)
            {
                case "PPB:PPM":
                    // The factor is EU per native unit: 1 ppb = 0.001 ppm.
                    converter = new LinearCylavelConverter(1 / 1000.0);
                    break;
                case "PPB:UGM":
                    // UGMToPPB gives ppb per µg/m³, so its reciprocal is µg/m³ per ppb. For O3 at
                    // 0 °C, 1/0.466975764 ≈ 2.141.
                    converter = new LinearCylavelConverter(
                                (1 / EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres)));
                    break;
                case "PPB:MGM":
                    converter = new LinearCylavelConverter(
                                            (1 / 1000.0) / EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres));
                    break;
                case "PPM:PPB":
                    converter = new LinearCylavelConverter(1000.0);
                    break;
                case "PPM:UGM":
                    converter = new LinearCylavelConverter(
                                                         1000.0 / EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres));
                    break;
                case "PPM:MGM":
                    converter = new LinearCylavelConverter((1 / EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres)));
                    break;
                case "UGM:PPB":
                    converter = new LinearCylavelConverter((EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres)));
                    break;
                case "UGM:PPM":
                    converter = new LinearCylavelConverter((1 / 1000.0) * EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres));
                    break;
                case "UGM:MGM":
                    converter = new LinearCylavelConverter(1 / 1000.0);
                    break;
                case "MGM:PPB":
                    converter = new LinearCylavelConverter(1000 * EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres));
                    break;
                case "MGM:PPM":
                    converter = new LinearCylavelConverter((EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres)));
                    break;
                case "MGM:UGM":
                    converter = new LinearCylavelConverter(1000);
                    break;
                case "%:PPB":
                    // 1 % = 10^7 ppb = 10^4 ppm.
                    converter = new LinearCylavelConverter(10000000);
                    break;
                case "%:PPM":
                    converter = new LinearCylavelConverter(10000);
                    break;
                case "%:MGM":
                    // 1 % = 10^4 ppm, then ppm to mg/m³ uses the same reciprocal ratio as ppb to
                    // µg/m³.
                    converter = new LinearCylavelConverter(10000 / EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres));
                    break;
                case "%:UGM":
                    converter = new LinearCylavelConverter(10000000 / EuConverterFactory<T>.UGMToPPB(gas, stdTemp, stdPres));
                    break;
                case "KPA:MMHG":
                    // 1 kPa ≈ 7.50061561303 mmHg. Only this direction is listed; the reverse pair
                    // falls to the identity.
                    converter = new LinearCylavelConverter(7.50061561303);
                    break;
                default:
                    converter = new DefaultConverter();
                    break;
            }

            return converter;
        }

        /// <summary>
        /// Calculate value of 1 ug/m3 in parts per billion for the gas using standard temperature and pressure.
        /// </summary>
        /// <param name="gas">Gas to apply temperature and pressure coefficient to</param>
        /// <param name="stdTemp">Standard temperature coefficient</param>
        /// <param name="stdPres">Standard pressure coefficient</param>
        /// <returns>Conversion ratio for specified gas</returns>
        private static double UGMToPPB(string gas, double stdTemp, double stdPres)
        {
            double convRatio;

            // The lookup is case-sensitive; GasNameFromTagName upper-cases, matching the keys. An
            // unknown gas uses ratio 1, so mass and volume units convert as if 1 µg/m³ = 1 ppb.
            if (EuConverterFactory<T>.GasConstants.UGM_TO_PPB.TryGetValue(gas, out convRatio))
            {
                // If either value is zero, the base ratio is returned unscaled, whatever the other
                // value is.
                if (stdPres != 0 && stdTemp != 0)
                {
                	// Converts °C to K with 273, matching StandardTempK. Gas volume scales with
                	// T/P, so at 25 °C and 1 atm O3 becomes 0.466975764 × 298/273 ≈ 0.5097 ppb per
                	// µg/m³.
                	stdTemp += 273;
                    convRatio *= (stdTemp * EuConverterFactory<T>.GasConstants.StandardPres) / (EuConverterFactory<T>.GasConstants.StandardTempK * stdPres);
                }
            }
            else
            {
                convRatio = 1;
            }

            return convRatio;
        }

        private class DefaultConverter : Cylavel.Common.DisposableBase, IEuConverter
        {
            /// <summary>
            /// Identity in both directions; used for every unrecognised unit pair.
            /// </summary>
            public double ToNative(double v)
            {
                return v;
            }

            public double ToEu(double v)
            {
                return v;
            }
        }

        private static class GasConstants
        {
            /// <summary>
            /// Keys are upper-case gas names; values are ppb per µg/m³ at 0 °C and 1 atm.
            /// </summary>
            public static readonly System.Collections.Generic.Dictionary<string, double> UGM_TO_PPB;

            /// <summary>
            /// Not readonly and nested in a generic class, so each closed
            /// EuConverterFactory&lt;T&gt; holds its own copy.
            /// </summary>
            public static double StandardTempK;              // 0 C
            public static double StandardPres;               // 1 atm

            static GasConstants()
            {
				// ugm/m3 to ppb @0 C, 1 ATM - will be scaled by temp and pressure
                UGM_TO_PPB = new System.Collections.Generic.Dictionary<string, double>();
                UGM_TO_PPB.Add("O3", 0.466975764);
                UGM_TO_PPB.Add("SO2", 0.349869913);
                UGM_TO_PPB.Add("CO", 0.800211213);
                UGM_TO_PPB.Add("CO2", 0.509299040);
                UGM_TO_PPB.Add("N2O", 0.50925854);
                UGM_TO_PPB.Add("NO", 0.746981317);
                UGM_TO_PPB.Add("NO2", 0.487202532);

                StandardTempK = 273;              // 0 C
                StandardPres = 1;               // 1 atm
            }
        }
    }
}
