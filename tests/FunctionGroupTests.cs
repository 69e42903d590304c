/*
 * Checks that the parts handed out by one offline function group from Host.CreatePatterning work
 * together. A factory-made circle goes into a list from CreatePatternList, and the engine at index
 * 1 starts with drift correction off. Pattern lists add, count, enumerate in insertion order and
 * empty. Charge control is unavailable offline, while ISPI keeps the value set on it. Each test
 * builds its own group, so no state is shared.
 */
using System.Linq;
using Rendario.Applications.SAL.Infrastructure;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Xunit;

namespace Rendario.Applications.SAL.Patterning.Tests
{
    public class FunctionGroupTests
    {
        [Fact]
        public void Start_HandsOutPartsThatWorkTogether()
        {
            IPatterning patterning = Host.CreatePatterning();
            IPatternList list = patterning.CreatePatternList();
            list.Add(patterning.PatternFactory.CreateCircle(BeamType.FIB, patterning.PatterningApplications[0], Host.At(1, 2), new Length(3), new Length(0), new Length(1)));

            Assert.Equal(1, list.Count);
            Assert.False(patterning.GetPatterningEngineByIndex(1).DriftCorrectedMilling.Enabled);
        }

        [Fact]
        public void PatternList_AddsCountsEnumeratesAndRemovesAll()
        {
            IPatterning patterning = Host.CreatePatterning();
            IPatterningApplication application = patterning.GetPatterningApplicationByName("Al");
            IPattern rectangle = patterning.PatternFactory.CreateRectangleByCenterPoint(BeamType.FIB, application, Host.At(0, 0), new Size<Length>(new Length(2), new Length(2)), new Length(1));
            IPattern line = patterning.PatternFactory.CreateLine(BeamType.FIB, application, Host.At(0, 0), Host.At(1, 1), new Length(1));
            IPatternList list = patterning.CreatePatternList();

            list.Add(rectangle);
            list.Add(line);

            Assert.Equal(2, list.Count);
            // Enumeration must return the very objects added, in the order added.
            Assert.Equal(new[] { rectangle, line }, list.Cast<IPattern>());
            list.RemoveAll();
            Assert.Equal(0, list.Count);
            // Each CreatePatternList call returns a new list object, not the one just emptied.
            Assert.NotSame(list, patterning.CreatePatternList());
        }

        [Fact]
        public void ChargeControl_IsUnavailableOffline_AndISPIKeepsItsSwitch()
        {
            IPatterning patterning = Host.CreatePatterning();

            // The offline charge control must implement IIsAvailable, or this cast throws
            // InvalidCastException.
            Assert.False(((IIsAvailable)patterning.ChargeControl).IsAvailable);
            // Even reading Enabled throws, not just setting it.
            Assert.Throws<ChargeControlNotSupportedException>(() => patterning.ChargeControl.Enabled);
            Assert.Throws<ChargeControlNotSupportedException>(() => patterning.ChargeControl.Name);
            patterning.ISPI.IsEnabled = true;
            Assert.True(patterning.ISPI.IsEnabled);
        }
    }
}
