/*
 * Loads the tags for one range of one gas. It picks range-1 or range-2 tag suffixes from the range
 * number parsed out of the name passed to the constructor. Load fills the backing fields through
 * TryFindByName, and the can* properties report which operations the loaded set supports, so Load
 * must run before they are read. The stability and adaptive-filter tags use fixed suffixes shared
 * by both ranges.
 */
namespace Cylavel.Tags.Concentration
{
    using System;
    using Cylavel.Common;

    public class TagSingularConcentration
    {

        private TagDouble myConcentration;
        private TagDouble myStability;
        private TagDouble myRange;
        private TagDouble mySpanSetpoint;
        private TagDouble myZeroSetpoint;
        private TagBool myAdaptive;
        /// <summary>
        /// Set by the constructor from GasRangeFromTagName, which yields only 1 or 2, or throws.
        /// </summary>
        private int myRangeIndex = -1;

        public TagSingularConcentration(ITagsManager tags, string name)
        {
            Tags = tags;

            Gas = Conc.GasNameFromTagName(name);

            myRangeIndex = Conc.GasRangeFromTagName(name);
        }

        private ITagsManager Tags { get; set; }
        public string Gas { get; private set; }
        public TagDouble Concentration { get { return myConcentration;  } }
        public TagDouble Stability { get { return myStability;  } }
        public TagDouble Range { get { return myRange; } }
        public TagDouble SpanSetpoint { get { return mySpanSetpoint;  } }
        public TagDouble ZeroSetpoint { get { return myZeroSetpoint;  } }
        public TagBool Adaptive { get { return myAdaptive;  } }

        /// <summary>
        /// Graphing needs both concentration and stability; span, zero and multi-point each add the
        /// setpoint tags they need on top of that.
        /// </summary>
        public bool canGraph { get { return myConcentration != null && myStability != null;  } }
        public bool canSpan  { get { return canGraph && mySpanSetpoint != null;  } }
        public bool canZero { get { return canGraph && myZeroSetpoint != null;  } }
        public bool canMultiPoint { get { return canSpan && canZero;  } }

        /// <summary>
        /// Any index other than 1 selects the range-2 suffix. So O3_CONC_2 gives _CONC_2,
        /// _CONC_RANGE_2 and the _2 setpoints, while O3_CONC gives the _1 set.
        /// </summary>
        private string myConcSuffix { get { return ((myRangeIndex == 1)?("_CONC"):("_CONC_2"));  } }
        private string myRangeSuffix { get { return ((myRangeIndex == 1)?("_CONC_RANGE_1"):("_CONC_RANGE_2"));  } } 
        private string mySpanSuffix { get { return ((myRangeIndex == 1)?("_TARGET_SPAN_CONC_1"):("_TARGET_SPAN_CONC_2"));  } }
        private string myZeroSuffix { get { return ((myRangeIndex == 1)?("_TARGET_ZERO_CONC_1"):("_TARGET_ZERO_CONC_2"));  } }


        public TagSingularConcentration Load()
        {
            Tags.TryFindByName<TagDouble>(Conc.TagName(Gas, myConcSuffix), out myConcentration);
            Tags.TryFindByName<TagDouble>(Conc.TagName(Gas, Conc.STABILITY_SUFFIX), out myStability);
            Tags.TryFindByName<TagDouble>(Conc.TagName(Gas, myRangeSuffix), out myRange);
            Tags.TryFindByName<TagBool>(Conc.TagName(Gas, Conc.ADAPTIVE_SUFFIX), out myAdaptive);
            Tags.TryFindByName<TagDouble>(Conc.TagName(Gas, mySpanSuffix), out mySpanSetpoint);
            Tags.TryFindByName<TagDouble>(Conc.TagName(Gas, myZeroSuffix), out myZeroSetpoint);
            return this;
        }

        public bool IsAdaptive()
        {
            return (Adaptive != null && Adaptive.Value);
        }
    }
}
