#pragma warning disable 1591
namespace Rendario.Applications.SAL.Patterning
{
    using System.Collections.Generic;
    using System.Text;
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;

    /// <summary>
    /// Polygon pattern.
    /// </summary>
    internal class PatternPolygon : PatternShape, IPatternPolygon
    {
        /// <summary>
        /// Gets/Sets the flag of enabling edge offset for the cutting process, only in the corners.
        /// </summary>
        public bool EnableCutEdgeOffsets { get; set; }
        
        /// <summary>
        /// The patterning overlap
        /// </summary>
        protected Point<Percent>? overlap = null;

        /// <summary>
        /// The patterning pitch
        /// </summary>
        protected Point<Length>? pitch = null;

        /// <summary>
        /// The type of the scan that will be performed from this pattern operation.
        /// </summary>
        private PolygonScanType? scanType = null;

        /// <summary>
        /// The directions of the scan that will be performed from this pattern operation
        /// </summary>
        private RectangularScanDirection? scanDirection = null;
        
        public PolygonScanType? ScanType
        {
            get { return this.scanType; }
            set { this.scanType = value; }
        }

        /// <summary>
        /// This defines the scan directions of the scanned lines within the pattern.
        /// </summary>
        public RectangularScanDirection? ScanDirection
        {
            get { return this.scanDirection; }
            set { this.scanDirection = value; }
        }

        /// <summary>
        /// An array of points used to delimit the region that will 
        /// be patterned and also used to inform the order in which the
        /// patterns will occur.
        /// </summary>
        private IList<Point<Length>> points;

        public IList<Point<Length>> Points
        {
            get { return this.points; }
            set { this.points = value; }
        }

        /// <summary>
        /// The depth that will be patterned 
        /// </summary>
        private Length depth;
        public Length Depth
        {
            get { return this.depth; }
            set { this.depth = value; }
        }

        /// <summary>
        /// The area to be patterned
        /// </summary>
        protected Area area;
        public Area Area
        {
            get { return this.area; }
            set { this.area = value; }
        }

        /// <summary>
        /// Overlap is a Bitmap instruction.
        /// </summary>
        public Point<Percent>? Overlap
        {
            get { return this.overlap; }
            set { this.overlap = value; }
        }

        /// <summary>
        /// Pitch is a Bitmap instruction
        /// </summary>
        public Point<Length>? Pitch
        {
            get { return this.pitch; }
            set { this.pitch = value; }
        }

        /// <summary>
        /// Defines whether the pattern should perform a cross section milling or not
        /// </summary>
        public bool? CrossSectionMill { get; set; }

        /// <summary>
        /// Gets/Sets Center location
        /// </summary>
        protected Point<Length>? centerLocation;
        public Point<Length>? CenterLocation
        {
            get { return this.centerLocation; }
            set { this.centerLocation = value; }
        }

        /// <summary>
        /// Null means no value is set, as with the other nullable settings of this pattern.
        /// </summary>
        public double? LastLineMultiplier { get; set; }

        /// <summary>
        /// The pass count when performing a multipass patterning.
        /// Leave it null to specify a non multi pass scan.
        /// </summary>
        public int? MultiScanPassCount { get; set; }

        /// <summary>
        /// The ratio between scanned lines and empty lines when performing a scan.
        /// Leave it null to use an automatically calculated ration.
        /// </summary>
        public double? ScanRatio { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternPolygon"/> class.
        /// </summary>
        /// <param name="patterningApplication">The applicantion of the pattern</param>
        /// <param name="beamType">The pattern beam type</param>
        /// <param name="patterningApplicationManager">The patterning managment</param>
        /// <param name="points">The vertices of the polygon</param>
        /// <param name="depth"> The depth of the polygon</param>
        /// <param name="rotation"> The polygon rotation</param>
        public PatternPolygon(
            PatterningApplicationManager patterningApplicationManager,
            BeamType beamType,
            IPatterningApplication patterningApplication,
            IList<Point<Length>> points,
            Length depth,
            Angle rotation)
            : base(patterningApplicationManager, beamType, patterningApplication)
        {
            // At least three vertices are required, because fewer cannot enclose an area. A null
            // list throws on Count before this check.
            if (points.Count < 3)
            {
                throw new SALPatterningException("Number of polygon points < 3");
            }

            this.depth = depth;
            // The caller's list is stored without copying, so later changes to it change this
            // polygon.
            this.points = points;
            this.rotation = rotation;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A valid object.</returns>
        public override object Clone()
        {
            // A shallow copy, so the clone and the original share the same point list.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Adds offset values to this instance.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        public override void AddOffset(Length x, Length y)
        {
            // A new list, so a clone taken before the move keeps its own points.
            List<Point<Length>> moved = new List<Point<Length>>();
            foreach (Point<Length> point in this.points)
            {
                moved.Add(new Point<Length>(point.X + x, point.Y + y));
            }

            this.points = moved;
            if (this.centerLocation.HasValue)
            {
                this.centerLocation = new Point<Length>(this.centerLocation.Value.X + x, this.centerLocation.Value.Y + y);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Polygon(");
            // Vertices are printed in list order, which is also the patterning order, each with
            // its index, e.g. "x0=… y0=… ".
            for (int i = 0; i < this.points.Count; i++)
            {
                sb.Append(string.Format("x{0}={1} y{2}={3} ", i, this.points[i].X, i, this.points[i].Y));
            }

            sb.Append(string.Format("d={0})", this.depth));

            return sb.ToString();
        }
    }
}
