/*
 * Builds the pattern objects of the SAL patterning interface, handing each one the manager given
 * at construction, a beam type and the application it belongs to. Circle, line, polygon and
 * stream-file patterns get their position through their constructors. Rectangle, cross-section and
 * bitmap patterns are built from size, depth and rotation first, and their position is set
 * afterwards, either by top-left corner or by center. Overloads without a rotation forward to the
 * rotating overload with a zero angle. Construction and placement failures are wrapped in a
 * SALPatterningException with a shape-specific message, passed to the
 * "SalInterfaceExceptionPolicy" policy and rethrown.
 */
using System;
using System.Collections.Generic;
using Rendario.Applications.SAL;
using Rendario.Common;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Rendario.Applications.SAL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.PolicyInjection;

namespace Rendario.Applications.SAL.Patterning
{
    internal class PatternFactory : IPatternFactory
    {
        #region Fields ***************************************************

        /// <summary>
        /// Shared by every pattern this factory creates, so all of them refer to the same manager
        /// instance.
        /// </summary>
        private readonly PatterningApplicationManager patterningApplicationManager;
        private readonly ISessionInformation sessionInformation;

        #endregion Fields

        #region Constructors *********************************************

        /// <summary>
        /// No argument checks happen here; whatever is passed in is stored and later handed to each
        /// pattern as it is.
        /// </summary>
        public PatternFactory(PatterningApplicationManager patterningApplicationManager, ISessionInformation sessionInformation)
        {
            this.patterningApplicationManager = patterningApplicationManager;
            this.sessionInformation = sessionInformation;
        }

        #endregion Constructors

        #region Methods **************************************************

        #region IPatternFactory Members

        /// <summary>
        /// The Policy Injection Tag attribute marks this member so that matching rules which select
        /// the "SalInterfaceMethod" tag can apply their call handlers to it; every public interface
        /// member below carries the same tag.
        /// </summary>
        [Tag("SalInterfaceMethod")]
        public IPatternCircle CreateCircle(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Length outerDiameter, Length innerDiameter, Length depth)
        {
            try
            {
                // The circle gets its center and both diameters in one constructor call, so any
                // checks on those values run inside this try block and their exceptions are
                // wrapped.
                return  new PatternCircle(patterningApplicationManager, beamType, patterningApplication, centerLocation, outerDiameter, innerDiameter, depth);
            }
            catch (Exception ex)
            {
                // The caller gets the wrapper, with the original error as its inner exception, and
                // not the raw constructor exception.
                var exception = new SALPatterningException("Cannot create circle pattern", ex);
                // The bool returned by HandleException is ignored, so the wrapper is thrown on the
                // next line unless the policy call itself throws.
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRectangle CreateRectangleByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth)
        {
            // A zero rotation keeps the rectangle axis-aligned; the six-argument overload does the
            // work, so its error handling covers this call too.
            return CreateRectangleByCenterPoint(beamType, patterningApplication, centerLocation, size, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRectangle CreateRectangleByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth, Angle rotation)
        {
            try
            {
                // The constructor takes no location, so the rectangle is anchored afterwards;
                // which setter runs decides whether the given point is its center or its corner.
                var rect = new PatternRectangle(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation);
                // Setting the location is inside the try block, so a failure in the setter is
                // reported as the same rectangle error as a failure in the constructor.
                rect.CenterLocation = centerLocation;
                return rect;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create rectangle pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRectangle CreateRectangle(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth)
        {
            return CreateRectangle(beamType, patterningApplication, topLeft, size, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRectangle CreateRectangle(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth, Angle rotation)
        {
            try
            {
                var rect = new PatternRectangle(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation);
                // Same construction as the center-point overload; only the anchoring differs, by
                // setting TopLeftLocation instead of CenterLocation.
                rect.TopLeftLocation = topLeft;
                return rect;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create rectangle pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRegularCrossSection CreateRegularCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth)
        {
            // Forwards with a zero rotation, in the same way as the rectangle overloads.
            return CreateRegularCrossSection(beamType, patterningApplication, topLeft, size, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRegularCrossSection CreateRegularCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth, Angle rotation)
        {
            try
            {
                // A regular cross section is built with the same argument order as a rectangle and
                // anchored afterwards by its top-left corner.
                var rcs = new PatternRegularCrossSection(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation);
                rcs.TopLeftLocation = topLeft;
                return rcs;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create regular cross section pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRegularCrossSection CreateRegularCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth, Angle rotation)
        {
            try
            {
                // Identical to the top-left variant except that the given point becomes the
                // center.
                var rcs = new PatternRegularCrossSection(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation);
                rcs.CenterLocation = centerLocation;
                return rcs;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create regular cross section pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternRegularCrossSection CreateRegularCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth)
        {
            return CreateRegularCrossSectionByCenterPoint(beamType, patterningApplication, centerLocation, size, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternCleaningCrossSection CreateCleaningCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth)
        {
            // Forwards with a zero rotation to the six-argument overload.
            return CreateCleaningCrossSection(beamType, patterningApplication, topLeft, size, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternCleaningCrossSection CreateCleaningCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth, Angle rotation)
        {
            try
            {
                // The cleaning cross section follows the same construct-then-anchor order as the
                // other box-shaped patterns.
                var ccs = new PatternCleaningCrossSection(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation);
                ccs.TopLeftLocation = topLeft;
                return ccs;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create cleaning cross section pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternCleaningCrossSection CreateCleaningCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth, Angle rotation)
        {
            try
            {
                // Center-anchored counterpart of the top-left cleaning cross section; failures
                // produce the same message as that overload.
                var ccs = new PatternCleaningCrossSection(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation);
                ccs.CenterLocation = centerLocation;
                return ccs;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create cleaning cross section pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternCleaningCrossSection CreateCleaningCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth)
        {
            return CreateCleaningCrossSectionByCenterPoint(beamType, patterningApplication, centerLocation, size, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternLine CreateLine(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> startPosition, Point<Length> endPosition, Length depth)
        {
            try
            {
                // Both end points go into the constructor, so a line has no separate anchoring
                // step and no rotation overload.
                return new PatternLine(patterningApplicationManager, beamType, patterningApplication, startPosition, endPosition, depth);
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create line pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternPolygon CreatePolygon(BeamType beamType, IPatterningApplication patterningApplication, IList<Point<Length>> points, Length depth)
        {
            return CreatePolygon(beamType, patterningApplication, points, depth, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternPolygon CreatePolygon(BeamType beamType, IPatterningApplication patterningApplication, IList<Point<Length>> points, Length depth, Angle rotation)
        {
            try
            {
                // The point list is handed to the constructor as received, along with the
                // rotation.
                return new PatternPolygon(patterningApplicationManager, beamType, patterningApplication, points, depth, rotation);
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create polygon pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternStreamFile CreateStreamFile(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> position, Angle rotation)
        {
            try
            {
                // Stream files have no zero-rotation overload here, so callers always supply the
                // angle together with the file name and position.
                return new PatternStreamFile(patterningApplicationManager, beamType, patterningApplication, filename, position, rotation);
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create stream file pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternBitmap CreateBitmap(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> topLeft, Size<Length> size, Angle rotation)
        {
            try
            {
                // A bitmap needs a file name as well as a size, and is anchored by its top-left
                // corner after construction.
                var bitmap = new PatternBitmap(patterningApplicationManager, beamType, patterningApplication, filename, size, rotation);
                bitmap.TopLeftLocation = topLeft;
                return bitmap;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create bitmap pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternBitmap CreateBitmap(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> topLeft, Size<Length> size)
        {
            // Forwards with a zero rotation to the top-left bitmap overload.
            return CreateBitmap(beamType, patterningApplication, filename, topLeft, size, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternBitmap CreateBitmapByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> centerLocation, Size<Length> size, Angle rotation)
        {
            try
            {
                // Center-anchored counterpart of the top-left bitmap; the same error message is
                // used for both.
                var bitmap = new PatternBitmap(patterningApplicationManager, beamType, patterningApplication, filename, size, rotation);
                bitmap.CenterLocation = centerLocation;
                return bitmap;
            }
            catch (Exception ex)
            {
                var exception = new SALPatterningException("Cannot create bitmap pattern", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public IPatternBitmap CreateBitmapByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> centerLocation, Size<Length> size)
        {
            // Forwards with a zero rotation to the center-point bitmap overload.
            return CreateBitmapByCenterPoint(beamType, patterningApplication, filename, centerLocation, size, new Angle(0));
        }

        [Tag("SalInterfaceMethod")]
        public IPatternStream CreateStream()
        {
            // There is no try block here, so an exception from the PatternStream constructor
            // reaches the caller unwrapped and the exception policy is not applied.
            return new PatternStream(patterningApplicationManager);
        }

        [Tag("SalInterfaceMethod")]
        public bool IsPatternTypeSupported(SupportedPatternType patternType)
        {
            // Reports every SupportedPatternType value as supported, because the argument is never
            // inspected.
            return true;
        }

        #endregion IPatternFactory Members

        private double FlipRotation(double rotation)
        {
            var rotationAngle = new Rendario.Types.Angle(360, Rendario.Types.AngleUnit.Degrees) - new Rendario.Types.Angle(rotation, Rendario.Types.AngleUnit.Radians);
            return rotationAngle.GetValue(Rendario.Types.AngleUnit.Radians);
        }

        #endregion Methods
    }
}
