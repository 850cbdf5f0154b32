/*
 * Checks the trigger classes by feeding them explicit times and tag value strings and reading what
 * Service returns, or what the OnEventTriggered handler receives. Periodic and specific-time
 * triggers are driven with DateTime values. Boolean, integer and double tag triggers get a
 * starting value and then a series of new values. Bad settings are expected to fail when the
 * trigger is built.
 */
using System;
using System.Collections.Generic;
using Cylavel.Common.Trigger;
using Xunit;

namespace NumaView.Tests
{
    public class TriggerTests
    {
        [Fact]
        public void PeriodicTriggerFiresEachIntervalFromItsStart()
        {
            var start = new DateTime(2100, 1, 1, 8, 0, 0);
            var fired = new List<DateTime>();
            var trig = new PeriodicTimeTriggerEvent(start, TimeSpan.FromMinutes(15));
            trig.OnEventTriggered += (s, e) => fired.Add(e.When);
            // A second trigger with the same settings is first serviced at 08:00:30, after its
            // start has passed; the expected count of 2 means it fires at 08:15 and 08:30 and does
            // not make up the missed 08:00.
            var late = new PeriodicTimeTriggerEvent(start, TimeSpan.FromMinutes(15));
            int lateCount = 0;
            // Half-minute steps from 07:59 to 08:31 inclusive put a service call exactly on 08:00,
            // 08:15 and 08:30, the three times expected below.
            for (var t = start.AddMinutes(-1); t <= start.AddMinutes(31); t = t.AddSeconds(30))
            {
                trig.Service(t);
                if (t > start && late.Service(t))               // first service in the middle of the minute
                    lateCount++;
            }
            Assert.Equal(new[] { start, start.AddMinutes(15), start.AddMinutes(30) }, fired);
            Assert.Equal(2, lateCount);
        }

        [Fact]
        public void SpecificTimeTriggerFiresAtTheTimeOfDay()
        {
            // Only the time of day of these entries counts: their dates are in 2000 while the
            // services below are in 2100.
            var trig = new SpecificTimeTriggerEvent(new List<DateTime> { new DateTime(2000, 1, 1, 6, 0, 0), new DateTime(2000, 1, 1, 18, 30, 0) });
            Assert.True(trig.Service(new DateTime(2100, 5, 5, 18, 30, 0)));
            // One second past 18:30 on the same day does not fire.
            Assert.False(trig.Service(new DateTime(2100, 5, 5, 18, 30, 1)));
            Assert.True(trig.Service(new DateTime(2100, 5, 6, 6, 0, 0)));
            // LastTriggerTime holds the service time that fired, date included.
            Assert.Equal(new DateTime(2100, 5, 6, 6, 0, 0), trig.LastTriggerTime);
        }

        /// <summary>
        /// Each expected string has one digit per value, 1 where Service fired after that value was
        /// set. The double rows count 1.50001 as at most 1.5 and 1.00001 as inside 0..1, so values
        /// that close pass as equal, and inRange includes both bounds.
        /// </summary>
        [Theory]
        [InlineData("bool", "isOn", "", "True,True,False,True", "1101")]
        [InlineData("bool", "transitionOffToOn", "", "True,True,False,True", "1001")]
        [InlineData("bool", "onToggle", "", "True,True,False,True", "1011")]
        [InlineData("int", "greaterThan", "5", "5,6,-1,9", "0101")]
        [InlineData("int", "inRange", "2,8", "1,2,8,9", "0110")]
        [InlineData("int", "onChange", "0", "3,3,4,4", "1010")]
        [InlineData("double", "lessThanOrEqual", "1.5", "1.6,1.50001,1.4,2", "0110")]
        [InlineData("double", "outOfRange", "0,1", "-0.1,0.5,1.00001,1.1", "1001")]
        public void TagTriggerFiresOnItsCondition(string type, string condition, string threshold, string values, string expected)
        {
            TagTriggerEvent trig = type == "bool" ? new BooleanTagTriggerEvent("T", condition)
                : type == "int" ? (TagTriggerEvent)new IntegerTagTriggerEvent("T", condition, threshold)
                : new DoubleTagTriggerEvent("T", condition, threshold);
            // The call with true sets the starting value that transitionOffToOn, onToggle and
            // onChange compare the first value with; for example, onChange from 0 fires on 3 but
            // not on the repeated 3.
            trig.UpdateTriggerTagValue(type == "bool" ? "False" : "0", true);
            string got = "";
            foreach (var v in values.Split(','))
            {
                trig.UpdateTriggerTagValue(v, false);
                got += trig.Service(new DateTime(2100, 1, 1)) ? "1" : "0";
            }
            Assert.Equal(expected, got);
        }

        [Fact]
        public void BadTriggerSettingsAreRefused()
        {
            // An unknown condition and a range with three bounds raise ArgumentException, and a
            // threshold that is not a number raises FormatException.
            Assert.Throws<ArgumentException>(() => new DoubleTagTriggerEvent("T", "sometimes", "1"));
            Assert.Throws<ArgumentException>(() => new DoubleTagTriggerEvent("T", "inRange", "1,2,3"));
            Assert.Throws<FormatException>(() => new IntegerTagTriggerEvent("T", "equal", "one"));
        }
    }
}
