/*
 * Checks drift-corrected milling on the offline engine through the offsets its DcmOffsetApplied
 * event reports. xUnit makes a new instance for every test, so each test gets its own function
 * group and OffLineMicroscope. The handler that records every offset into shifts is attached in
 * the constructor, before any test enables correction. Tests enable correction in one of three
 * ways: plain grab settings, predictive DcmSettings, or a caller's rescan delegate. Each then runs
 * an empty list and compares what was recorded. With the default rescan path, ten shifts along the
 * diagonal are expected.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rendario.Applications.SAL.Imaging;
using Rendario.Applications.SAL.Infrastructure;
using Rendario.Common.Metadata;
using Xunit;

namespace Rendario.Applications.SAL.Patterning.Tests
{
    public class DriftCorrectionTests
    {
        /// <summary>
        /// Kept as a field so a test can read the live scan settings back from the same microscope
        /// the group uses.
        /// </summary>
        private readonly OffLineMicroscope microscope = new OffLineMicroscope();
        private readonly IPatterning patterning;
        private readonly IPatterningEngine engine;
        private readonly List<System.Windows.Point> shifts = new List<System.Windows.Point>();

        public DriftCorrectionTests()
        {
            this.patterning = new PatterningFunctionGroup(OffLineSalConfigurationSingleton.GetConfiguration(), null, this.microscope);
            this.engine = this.patterning.PatterningEngine;
            this.engine.DriftCorrectedMilling.DcmOffsetApplied += (sender, e) => this.shifts.Add(e.Offset);
        }

        private static ImageGrabSettingsDcm GrabSettings()
        {
            return new ImageGrabSettingsDcm { ScanResolution = new Size(1024, 884), ReducedAreaRegion = new Rectangle(100, 100, 64, 64) };
        }

        private void Execute()
        {
            // The list is empty, yet the tests still expect ten rescans' worth of offsets from
            // this run.
            this.engine.Execute(this.patterning.CreatePatternList(), default(PatterningMode));
        }

        private static IEnumerable<System.Windows.Point> Diagonal()
        {
            // Yields (0,0), (1,1) … (9,9), with n running 0 to 9.
            return Enumerable.Range(0, 10).Select(n => new System.Windows.Point(n, n));
        }

        [Fact]
        public void EnabledRun_ReportsTheMeasuredShiftOfEachRescan()
        {
            this.engine.DriftCorrectedMilling.EnableDriftCorrection(GrabSettings());

            this.Execute();

            // Sequence equality compares element by element, so both the count and the order of
            // the shifts must match.
            Assert.Equal(Diagonal(), this.shifts);
            ScanSettings live = this.microscope.Imaging.ImageDataSourceManager.GetImageDataSource(BeamType.FIB, DataSourceType.LiveImaging).ReadFullFrameScanSettings();
            Assert.Equal(new Size(1024, 884), live.ScanResolution);
        }

        [Fact]
        public void PredictiveRun_HandsTheMeasuredShiftsToTheCoefficientUpdate()
        {
            var drifts = new List<System.Windows.Point>();
            // With Predictive set, each measured drift arrives as AbsoluteDriftX/Y in the
            // coefficient update. The returned coefficients are all zero and are not inspected.
            this.engine.DriftCorrectedMilling.EnableDriftCorrection(new DcmSettings
            {
                ImageGrabSettings = GrabSettings(),
                Predictive = true,
                DriftCoefficientsUpdate = parameters =>
                {
                    drifts.Add(new System.Windows.Point(parameters.AbsoluteDriftX, parameters.AbsoluteDriftY));
                    return new DcmDriftCoefficientsData();
                },
            });

            this.Execute();

            Assert.Equal(Diagonal(), drifts);
        }

        [Fact]
        public void CallersRescanUpdate_ReplacesTheDefault()
        {
            var images = new List<Rendario.Imaging.RawImage>();
            this.engine.DriftCorrectedMilling.EnableDriftCorrection(GrabSettings(), data =>
            {
                images.Add(data.Image);
                return new System.Windows.Point(7, -3);
            });

            this.Execute();

            // The delegate's fixed return value is reported unchanged as the offset, once for each
            // of the ten rescans.
            Assert.Equal(Enumerable.Repeat(new System.Windows.Point(7, -3), 10), this.shifts);
            // Every image handed to the delegate must be the 64-pixel-wide reduced area from
            // GrabSettings.
            Assert.All(images, image => Assert.Equal(64, image.Width));
        }

        [Fact]
        public void DisabledRun_RaisesNoOffset()
        {
            this.engine.DriftCorrectedMilling.EnableDriftCorrection(GrabSettings());
            // Disable after an enable must switch correction off fully, so the run raises no
            // offset at all.
            this.engine.DriftCorrectedMilling.Disable();

            this.Execute();

            Assert.Empty(this.shifts);
        }
    }
}
