/*
 * Checks the offline configuration's patterning applications: their six names in order, lookup by
 * name, and the per-application deposition correction factor. A factor written with
 * SetApplicationFileDepoRate must be visible through both lookup paths. Lookup, set and get all
 * throw SALPatterningException for an unknown name.
 */
using System.Linq;
using Xunit;

namespace Rendario.Applications.SAL.Patterning.Tests
{
    public class PatterningApplicationTests
    {
        [Fact]
        public void Applications_AreTheConfiguredOnesInOrder_AndLookUpByName()
        {
            IPatterning patterning = Host.CreatePatterning();

            Assert.Equal(new[] { "Si", "Si-ccs", "Al", "Pt dep", "C dep", "W dep" }, patterning.PatterningApplications.Select(a => a.ApplicationName));
            Assert.Equal("Pt dep", patterning.GetPatterningApplicationByName("Pt dep").ApplicationName);
            Assert.Throws<SALPatterningException>(() => patterning.GetPatterningApplicationByName("Unobtainium"));
        }

        [Fact]
        public void DepositionCorrectionFactor_IsStoredPerApplication()
        {
            IPatterning patterning = Host.CreatePatterning();

            // The returned dictionary maps application names to factors and holds the new value
            // under "Pt dep".
            var factors = patterning.SetApplicationFileDepoRate("Pt dep", 1.25);

            Assert.Equal(1.25, factors["Pt dep"]);
            Assert.Equal(1.25, patterning.GetApplicationFileDepoRate("Pt dep"));
            // An untouched application keeps factor 1.0, so setting one factor leaves the others
            // alone.
            Assert.Equal(1.0, patterning.GetApplicationFileDepoRate("W dep"));
            Assert.Equal(1.25, patterning.GetPatterningApplicationByName("Pt dep").CorrectionFactor);
            // The list entry and the by-name lookup must both see 1.25.
            Assert.Equal(1.25, patterning.PatterningApplications.Single(a => a.ApplicationName == "Pt dep").CorrectionFactor);
        }

        [Fact]
        public void DepositionCorrectionFactor_OfAnUnknownApplication_IsRefused()
        {
            IPatterning patterning = Host.CreatePatterning();

            Assert.Throws<SALPatterningException>(() => patterning.SetApplicationFileDepoRate("Unobtainium", 2.0));
            Assert.Throws<SALPatterningException>(() => patterning.GetApplicationFileDepoRate("Unobtainium"));
        }
    }
}
