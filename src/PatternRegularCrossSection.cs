#pragma warning disable 1591
namespace Rendario.Applications.SAL.Patterning
{
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;

    /// <summary>
    /// Regular cross section pattern.
    /// </summary>
    internal class PatternRegularCrossSection : RectangularPattern, IPatternRegularCrossSection
    {
        /// <summary>
        /// Non-interlaced by default. Setting it to null is allowed and leaves the choice of method
        /// open.
        /// </summary>
        private RCSScanMethod? scanMethod = RCSScanMethod.NonInterlaced;
        /// <summary>
        /// Null by default to direct SAL to use a sensible value when performing automatic calculations for rcs pattern operations.
        /// The pass count for rcs pattern operations when performing multipass patterning.
        /// </summary>
        private int? multiScanPassCount = null;

        /// <summary>
        /// Null by default to direct SAL to use a sensible value when performing automatic calculations for rcs pattern operations.
        /// The ratio between scanned lines and empty lines for rcs pattern operations when performing a scan.
        /// </summary>
        private double? scanRatio = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternRegularCrossSection"/> class.
        /// </summary>
        /// <param name="patterningApplicationManager">The patterning managment</param>
        /// <param name="beamType">The pattern beam type.</param>
        /// <param name="patterningApplication">The applicantion of the pattern</param>
        /// <param name="size">The size of the RCS.</param>
        /// <param name="depth">The depth of the RCS.</param>
        /// <param name="rotation">The rotation of the RCS.</param>
        public PatternRegularCrossSection(
            PatterningApplicationManager patterningApplicationManager,
            BeamType beamType,
            IPatterningApplication patterningApplication,
            Size<Length> size,
            Length depth,
            Angle rotation)
            : base(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation)
        {
        }

        /// <summary>
        /// Gets/Sets the Pattern ScanMethod of the rectangle.
        /// </summary>
        public RCSScanMethod? ScanMethod
        {
            get { return this.scanMethod; }
            set { this.scanMethod = value; }
        }

        /// <summary>
        /// Do not set this property or set it to null to have SAL automatically determine what pass count to use.
        /// </summary>
        public int? MultiScanPassCount
        {
            get { return this.multiScanPassCount; }
            set { this.multiScanPassCount = value; }
        }

        /// <summary>
        /// It assignes the ratio used by SAL to perform bitmap scanning operations.
        /// </summary>
        public double? ScanRatio
        {
            get { return this.scanRatio; }
            set { this.scanRatio = value; }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A valid object.</returns>
        public override object Clone()
        {
            // A shallow copy; the nullable scan settings are copied by value.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Adds offset values to this instance.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        public override void AddOffset(Length x, Length y)
        {
            // Only the center moves, the same as for the rectangle pattern.
            this.centerLocation.X += x;
            this.centerLocation.Y += y;
        }

        /// <summary>
        /// Returns string representation of a pattern.
        /// </summary>
        /// <returns>A valid a string representation.</returns>
        public override string ToString()
        {
            // The text has the same layout as for a rectangle, with only the prefix changed.
            return string.Format("RegularCrossSection(x={0} y={1} w={2} h={3} d={4})",
                this.centerLocation.X, this.centerLocation.Y, this.size.Width, this.size.Height, this.depth);
        }
    }
}
