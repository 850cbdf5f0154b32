/*
 * Scales a compound gas reading (NOX, NOY or TNX) using its components' UGM_TO_PPB constants,
 * weighted by a live component-ratio tag. The constructor looks up tags by name through the tags
 * manager: the converted gas tag, the ratio tag and, for span or zero suffixes, an MGM target tag.
 * ToEu divides the reading by a factor built from the standard-condition scale and the current
 * ratio. ToNative only writes to the MGM tag and then throws.
 */
using System;
using System.Collections.Generic;
using Cylavel.Common;
using Cylavel.Tags.EU;
using System.Linq;
using Cylavel.Tags.Concentration;

namespace Cylavel.Tags.EU.Converters
{
    class DynamicGasPerGramConverter : DisposableBase, IEuConverter
    {
        private string myGas;
        private TagDouble ConvGas;
        private double Factor1Gas_INV_UGM_TO_PPB;
        private double Factor2Gas_INV_UGM_TO_PPB;
        private TagDouble GasRatio;
        private TagDouble MGMConv;
        private double stdTemp, stdPres;
        private IEuConverter Factor1toPPB;
        private IEuConverter Factor2toPPB;
        private IEuConverter FactorCompoundtoPPB;
        /// <summary>
        /// Maps each compound gas to its comma-separated component gases. Only the first two
        /// components are read.
        /// </summary>
        public static readonly Dictionary<string, string> GAS_TO_COMPONENTS =
            new Dictionary<string, string> { 
            { "NOX", "NO,NO2" },
            { "NOY", "NO,NOY-NO" },
            { "TNX", "NO,NO2,NH3" } };
        private double baseFactor;
        public DynamicGasPerGramConverter(double scale, string gas, string suffix, double stdTemp, double stdPres, ITagsManager tm)
        {
            this.myGas = gas;
            this.stdTemp = stdTemp;
            this.stdPres = stdPres;

            tm.TryFindByName(Conc.TagName(gas, suffix), out ConvGas);
            try
            {
                // A gas missing from the map raises KeyNotFoundException here. The empty catch
                // below swallows it, so this field and every later one inside the try keep their
                // default values.
                string[] compoundVariableNames = GAS_TO_COMPONENTS[gas].Split(',');
                String compoundGas1 = compoundVariableNames.ElementAt(0);
                String compoundGas2 = compoundVariableNames.ElementAt(1);

                Factor1Gas_INV_UGM_TO_PPB = 1 / EuConverterFactory<double>.GasConstants.UGM_TO_PPB[compoundVariableNames.ElementAt(0)];
                Factor2Gas_INV_UGM_TO_PPB = 1 / EuConverterFactory<double>.GasConstants.UGM_TO_PPB[compoundVariableNames.ElementAt(1)];

                this.Factor1toPPB = (EuConverterFactory<double>.CreateConverter("PPB", "UGM", compoundGas1, suffix, stdTemp, stdPres, tm));
                this.Factor2toPPB = (EuConverterFactory<double>.CreateConverter("PPB", "UGM", compoundGas2, suffix, stdTemp, stdPres, tm));
                FactorCompoundtoPPB = new LinearCylavelConverter(1 / scale);

                // Maps the suffix to the one that the ratio and MGM tag names use. For example,
                // NOX with _STABILITY looks up the tag NO_NO2_CONC_RATIO.
                if (suffix == "_STABILITY") suffix = "_CONC";
                else if (suffix == "_RANGE" || suffix == "_CONC_RANGE_1") suffix = "_TARGET_SPAN_CONC_1";
                else if (suffix == "_CONC_RANGE_2") suffix = "_TARGET_SPAN_CONC_2";

                var nameGasRatio = string.Format("{0}_{1}{2}_RATIO", compoundGas1, compoundGas2, suffix);
                tm.TryFindByName(nameGasRatio, out GasRatio);

                if (suffix.Contains("SPAN") || suffix.Contains("ZERO"))
                {
                    tm.TryFindByName(string.Format("{0}{1}_MGM", gas, suffix), out MGMConv);
                }
            }
            catch { }

            baseFactor = scale;
            if (stdPres != 0)
            {
                // Only the parameter is converted to kelvin. The stdTemp field keeps the value
                // that was passed in.
                stdTemp += 273.15;
                baseFactor *= (stdTemp * EuConverterFactory<double>.GasConstants.StandardPres) / (EuConverterFactory<double>.GasConstants.StandardTempK * stdPres);
            }
            else
            {
                // A zero pressure skips the division and discards scale entirely.
                baseFactor = 1;
            }
        }

        /// <summary>
        /// The value argument is unused. With a ratio of 1 the result is baseFactor times the first
        /// component's UGM_TO_PPB, and with a ratio of 0 it uses the second component's.
        /// </summary>
        private double GenerateFactor(double value) {
            var baseFactor = this.baseFactor;
            double gasRatio = 0;
            gasRatio = GasRatio.Value;
            var factor1 = Factor1Gas_INV_UGM_TO_PPB * gasRatio;
            var factor2 = Factor2Gas_INV_UGM_TO_PPB * (1 - gasRatio);
            baseFactor *= 1 / (factor1 + factor2);
            return baseFactor;
        }

        #region IEuConverter Members

        /// <summary>
        /// Never returns normally. For span or zero tags it stores v in the MGM tag's EU value and
        /// throws ConversionException. For any other tag it throws a plain Exception.
        /// </summary>
        public double ToNative(double v)
        {
            if (ConvGas.Name.Contains("SPAN") || ConvGas.Name.Contains("ZERO")) 
            {
                MGMConv.EU.Value = v;
                throw new ConversionException("Finished");
            }
            throw new Exception("Unable to convert MGM non span target gas to PPB");
        }

        public double ToEu(double v)
        {
            var factor = GenerateFactor(v);
            var toReturn = v / factor;
            return toReturn;
        }

        #endregion
    }
}
