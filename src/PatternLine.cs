#pragma warning disable 1591
namespace Rendario.Applications.SAL.Patterning
{
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;

    /// <summary>
    /// Line pattern.
    /// </summary>
    internal class PatternLine : PatternShape, IPatternLine
    {
        /// <summary>
        /// The Vector.StartPosition point.
        /// </summary>
        private Point<Length> startPosition;

        /// <summary>
        /// The Vector.EndPosition point.
        /// </summary>
        private Point<Length> endPosition;

        /// <summary>
        /// The depth to patterning.
        /// </summary>
        private Length depth;

        /// <summary>
        /// The addicional lenght to patterning.
        /// </summary>
        protected Length lenght;

        /// <summary>
        /// The overlap to patterning.
        /// </summary>
        protected Percent overlap;

        /// <summary>
        /// The pitch to patterning.
        /// </summary>
        protected Length pitch;

        /// <summary>
        /// The relative interaction diameter for the pattern.
        /// </summary>
        protected Percent relativeInteractionDiameter;

        /// <summary>
        /// Gets or sets the Overlap.
        /// </summary>
        /// <remarks>
        /// The Overlap is a bitmap instruction.
        /// </remarks>
        public Percent Overlap
        {
            get { return this.overlap; }
            set { this.overlap = value; }
        }

        /// <summary>
        /// Gets or sets the Pitch.
        /// </summary>
        /// <remarks>
        /// The Pitch is a bitmap instruction.
        /// </remarks>
        public Length Pitch
        {
            get { return this.pitch; }
            set { this.pitch = value; }
        }

        /// <summary>
        /// Gets or sets the Lenght.
        /// </summary>
        public Length Lenght
        {
            get { return this.lenght; }
            set { this.lenght = value; }
        }

        /// <summary>
        /// Gets or sets the RelativeInteractionDiameter.
        /// </summary>
        public Percent RelativeInteractionDiameter
        {
            get { return this.relativeInteractionDiameter; }
            set { this.relativeInteractionDiameter = value; }
        }

        /// <summary>
        /// Gets or sets the StartPosition property.
        /// </summary>
        public Point<Length> StartPosition
        {
            get { return this.startPosition; }
            set { this.startPosition = value; }
        }

        /// <summary>
        /// Gets or sets the Vector.EndPosition point.
        /// </summary>
        public Point<Length> EndPosition
        {
            get { return this.endPosition; }
            set { this.endPosition = value; }
        }

        /// <summary>
        /// Gets or sets the patterning Depth.
        /// </summary>
        public Length Depth
        {
            get { return this.depth; }
            set { this.depth = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternLine"/> class.
        /// </summary>
        /// <param name="patterningApplication">The applicantion of the pattern</param>
        /// <param name="beamType">The pattern beam type</param>
        /// <param name="patterningApplicationManager">The patterning managment</param>
        /// <param name="startPosition"> The start vertex of this line pattern </param>
        /// <param name="endPosition"> The end vertex of this line pattern</param>
        /// <param name="depth"> The depth of this line pattern</param>
        public PatternLine(
            PatterningApplicationManager patterningApplicationManager,
            BeamType beamType,
            IPatterningApplication patterningApplication,
            Point<Length> startPosition,
            Point<Length> endPosition,
            Length depth)
            : base(patterningApplicationManager, beamType, patterningApplication)
        {
            this.startPosition = startPosition;
            this.endPosition = endPosition;
            this.depth = depth;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A valid object.</returns>
        public override object Clone()
        {
            // A shallow copy. Point and quantity members are copied with the object, but the
            // patterning application reference is shared.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Adds offset values to this instance.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        public override void AddOffset(Length x, Length y)
        {
            // Both ends move by the same amount, so the line keeps its length and direction.
            this.startPosition.X += x;
            this.startPosition.Y += y;
            this.endPosition.X += x;
            this.endPosition.Y += y;
        }

        /// <summary>
        /// Returns string representation of a pattern.
        /// </summary>
        /// <returns>A valid a string representation.</returns>
        public override string ToString()
        {
            // Only the end points and depth are printed; overlap, pitch, length and diameter are
            // left out.
            return string.Format(
                "Line(x0={0} y0={1} x1={2} y1={3} d={4})",
                this.startPosition.X,
                this.startPosition.Y,
                this.endPosition.X,
                this.endPosition.Y,
                this.depth);
        }
    }
}
