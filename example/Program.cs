/*
 * Sets up offline patterning on a function group built from the offline configuration and an
 * OffLineMicroscope, then prints the configured patterning applications. It then fills a new
 * pattern list with an FIB rectangle and an FIB circle for the Si application and prints each one.
 * Last, it enables drift-corrected milling on the engine and attaches the offset and state
 * handlers, all before Execute runs the list. A handler attached after Execute would miss that
 * run's events.
 */
using System;
using System.Drawing;
using Rendario.Applications.SAL.Imaging;
using Rendario.Applications.SAL.Infrastructure;
using Rendario.Applications.SAL.Patterning;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;

namespace PatterningExample
{
    /// <summary>
    /// Does the host's part offline, then patterns through IPatterning.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // Offline there is no session: the microscope is the offline stand-in.
            IPatterning patterning = new PatterningFunctionGroup(OffLineSalConfigurationSingleton.GetConfiguration(), null, new OffLineMicroscope());

            Console.WriteLine("Patterning applications:");
            foreach (IPatterningApplication application in patterning.PatterningApplications)
            {
                Console.WriteLine("  {0} (correction factor {1})", application.ApplicationName, application.CorrectionFactor);
            }

            // The name must match a configured application exactly. An unknown name throws
            // SALPatterningException, as PatterningApplicationTests expects.
            IPatterningApplication silicon = patterning.GetPatterningApplicationByName("Si");
            IPatternList patterns = patterning.CreatePatternList();
            // Lengths are in metres. Per PatternFactoryTests, the centre is (left + width/2, top −
            // height/2), so this 4×2 µm rectangle with top-left (−6, 2) µm is centred at (−4, 1)
            // µm. It is 1 µm deep.
            patterns.Add(patterning.PatternFactory.CreateRectangle(BeamType.FIB, silicon, new Point<Length>(new Length(-6e-6), new Length(2e-6)), new Size<Length>(new Length(4e-6), new Length(2e-6)), new Length(1e-6)));
            // The arguments are centre, outer diameter, inner diameter and depth: a circle 2 µm
            // across at (3, 0) µm, with inner diameter 0, 0.5 µm deep.
            patterns.Add(patterning.PatternFactory.CreateCircle(BeamType.FIB, silicon, new Point<Length>(new Length(3e-6), new Length(0)), new Length(2e-6), new Length(0), new Length(5e-7)));
            Console.WriteLine("Patterns:");
            foreach (IPattern pattern in patterns)
            {
                Console.WriteLine("  {0}", pattern);
            }

            IPatterningEngine engine = patterning.PatterningEngine;
            // The full frame is 1024×884 pixels and the grabbed region is 64×64 at (100, 100). The
            // tests expect the live FIB source to report this resolution after a run, and each
            // rescan image to be 64 pixels wide.
            engine.DriftCorrectedMilling.EnableDriftCorrection(new ImageGrabSettingsDcm { ScanResolution = new Size(1024, 884), ReducedAreaRegion = new Rectangle(100, 100, 64, 64) });
            // In the offline tests one Execute raised this ten times, with shifts (0,0) up to
            // (9,9).
            engine.DriftCorrectedMilling.DcmOffsetApplied += (sender, e) => Console.WriteLine("Drift correction shift: {0}/{1} pixels", e.Offset.X, e.Offset.Y);
            engine.StateChanged += (sender, e) => Console.WriteLine("Engine state: {0}", e.Value);
            // default(PatterningMode) is the enum's zero value. This overload has no
            // preservePatternList flag.
            engine.Execute(patterns, default(PatterningMode));
            Console.WriteLine("Run finished.");
        }
    }
}
