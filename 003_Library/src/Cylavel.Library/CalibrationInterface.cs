/*
 * Turns four boolean calibration request tags (zero and span, each on range 1 or 2) into settings
 * on the CAL_SOURCE, CAL_RANGE and CONC_CAL_CONTROL enum tags. Initalize must run first: it looks
 * up the tags and subscribes onCalTagChange to the four booleans. On each change the handler
 * compares the tags with the last snapshot in CalState, then applies the first state that has at
 * most one flag set: the full current set, otherwise only the flags that just changed, otherwise
 * all off. The chosen state is written back to the boolean tags and re-snapshotted, so only one
 * calibration request stays set.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Library.Service;

namespace Cylavel.Library
{
	public class CalibrationInterface
	{
        /// <summary>
        /// Indexes into every bool[] calibration state; CALTYPES is the array length.
        /// </summary>
        private const int ZeroRange1 = 0;
        private const int ZeroRange2 = 1;
        private const int SpanRange1 = 2;
        private const int SpanRange2 = 3;
        private const int CALTYPES   = 4;

        /// <summary>
        /// Snapshot of the four tag values as last seen or written; GetDiffCalState compares
        /// against it.
        /// </summary>
        private bool[] CalState = new bool[CALTYPES];
        /// <summary>
        /// Never written, so it stays all false and is the cancel state.
        /// </summary>
        private bool[] CalStateOff = new bool[CALTYPES];
        private TagBool   mbZerocal;
        private TagBool   mbSpancal;
        private TagBool   mbZerocalrange2;
        private TagBool   mbSpancalrange2;
        private TagEnum   rangemode;
        private TagEnum   calsource;
        private TagEnum   calcontrol;
        private TagEnum   calrange;

        /// <summary>
        /// Initalizes any variables, provisions and callbacks.
        /// </summary>
        public void Initalize()
        {
            // connect to tag universe variables
			mbZerocal = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("MB_ZERO_CAL_RANGE1");
			mbSpancal = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("MB_SPAN_CAL_RANGE1");
			mbZerocalrange2 = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("MB_ZERO_CAL_RANGE2");
			mbSpancalrange2 = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("MB_SPAN_CAL_RANGE2");
			rangemode = CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("SV_RANGE_MODE");
			calsource = CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("CAL_SOURCE");
			calcontrol = CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("CONC_CAL_CONTROL");
			calrange = CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("CAL_RANGE");

            // Starting from all false means the first change is diffed against "nothing
            // requested".
            for (int n = 0; n < CALTYPES; ++n)
                CalState[n] = false;

            // subscribe events
            mbZerocal.OnTagValueChange += new EventHandler<TagEventArgs>(onCalTagChange);
            mbSpancal.OnTagValueChange += new EventHandler<TagEventArgs>(onCalTagChange);
            mbZerocalrange2.OnTagValueChange += new EventHandler<TagEventArgs>(onCalTagChange);
            mbSpancalrange2.OnTagValueChange += new EventHandler<TagEventArgs>(onCalTagChange);
        }

        /// <summary>
        /// Save the current caltags to the calinited array
        /// </summary>
        private void SaveCalState()
        {
            // Snapshot the tags into CalState for the next diff.
            CalState[ZeroRange1] = mbZerocal.Value;
            CalState[SpanRange1] = mbSpancal.Value;
            CalState[ZeroRange2] = mbZerocalrange2.Value;
            CalState[SpanRange2] = mbSpancalrange2.Value;
        }

        /// <summary>
        /// Set all the caltags to the passed values
        /// </summary>
        /// <param name="newCalState"></param>
        private void SetCalState(bool[] newCalState)
        {
            // Only tags whose value differs are written; tags that already match are left
            // untouched.
            if (mbZerocal.Value != newCalState[ZeroRange1])
                mbZerocal.Value = newCalState[ZeroRange1];

            if (mbSpancal.Value != newCalState[SpanRange1])
                mbSpancal.Value = newCalState[SpanRange1];

            if (mbZerocalrange2.Value != newCalState[ZeroRange2])
                mbZerocalrange2.Value = newCalState[ZeroRange2];

            if (mbSpancalrange2.Value != newCalState[SpanRange2])
                mbSpancalrange2.Value = newCalState[SpanRange2];

            // Re-snapshot so CalState matches what was just written.
            SaveCalState();
        }

        /// <summary>
        /// Find what calstate was changed
        /// </summary>
        /// <returns></returns>
        private bool[] GetDiffCalState()
        {
            bool[] checkStates = new bool[CALTYPES];

            // An entry is true when the tag differs from the snapshot; with snapshot {F,F,F,F} and
            // ZeroRange1 turned on, the result is {T,F,F,F}.
            checkStates[ZeroRange1] = CalState[ZeroRange1] == mbZerocal.Value ? false : true;
            checkStates[SpanRange1] = CalState[SpanRange1] == mbSpancal.Value ? false : true;
            checkStates[ZeroRange2] = CalState[ZeroRange2] == mbZerocalrange2.Value ? false : true;
            checkStates[SpanRange2] = CalState[SpanRange2] == mbSpancalrange2.Value ? false : true;

            return checkStates;
        }

        private bool IsCalActive(bool[] calState)
        {
            // True when any entry is set; an all-false array gives false.
            bool calActive = false;
            foreach (bool value in calState)
                calActive |= value;

            return calActive;
        }

        /// <summary>
        /// Checks for two calibrations being chosen
        /// </summary>
        /// <param name="calState"></param>
        /// <returns></returns>
        private bool isCalValid(bool[] calState)
        {
            // The loop returns false at the second true entry, so a state is valid with zero or
            // one flag set; {T,F,T,F} fails at index 2 and {F,F,F,F} passes.
            bool isActive = false;

            foreach (bool value in calState)
            {
                if (isActive == value && value == true)
                    return false;

                isActive |= value;
            }

            return true;
        }

        /// <summary>
        /// Determines which calibration should run
        /// </summary>
        /// <param name="calState"></param>
        /// <returns></returns>
        private string GetCalType(bool[] calState)
        {
            // Span is checked before zero; the handler only passes valid states here, and an
            // all-false state yields "CANCEL".
            if (calState[SpanRange1] || calState[SpanRange2])
                return "CHECK_SPAN";

            if (calState[ZeroRange1] || calState[ZeroRange2])
                return "CHECK_ZERO";

            return "CANCEL";
        }

        /// <summary>
        /// Determines which range the calibration should run on.
        /// </summary>
        /// <param name="calState"></param>
        /// <returns></returns>
        private string GetCalRange(bool[] calState)
        {
            // An all-false state falls through to "RANGE1".
            if (calState[SpanRange1] || calState[ZeroRange1])
                return "RANGE1";

            if (calState[SpanRange2] || calState[ZeroRange2])
                return "RANGE2";

            return "RANGE1";
        }

        /// <summary>
        /// Sets the calibration source, range and type from the given state
        /// and applies that state to the caltags.
        /// </summary>
        /// <param name="calState"></param>
        private void ConfigureCalControl(bool[] calState)
        {
            // Source, range and control are set before the flags are written back through
            // SetCalState.
            if (IsCalActive(calState))
                calsource.ValueStr = "REMOTE";
            else
                calsource.ValueStr = "NONE";

            calrange.ValueStr = GetCalRange(calState);
            calcontrol.ValueStr = GetCalType(calState);
            SetCalState(calState);
        }

        /// <summary>
        /// Calibration tag change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onCalTagChange(Object sender, TagEventArgs e)
        {
            // The diff must be taken before SaveCalState overwrites the snapshot it compares
            // against.
            bool[] diffCalState = GetDiffCalState();

            SaveCalState();

            // Example: zero range 1 is set ({T,F,F,F}) and span range 2 is then turned on, giving
            // {T,F,F,T}, which is invalid; the diff {F,F,F,T} is valid, so span on RANGE2 is
            // applied and the zero range 1 tag is cleared. If several flags change at once and
            // both checks fail, everything is turned off and CANCEL is sent.
            if (isCalValid(CalState))
                ConfigureCalControl(CalState);
            else if (isCalValid(diffCalState))
                ConfigureCalControl(diffCalState);
            else
                ConfigureCalControl(CalStateOff);
        }
    }
}
