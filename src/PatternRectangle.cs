#pragma warning disable 1591
namespace Rendario.Applications.SAL.Patterning
{
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;

    /// <summary>
    /// Rectangle pattern.
    /// </summary>
    internal class PatternRectangle :RectangularPattern, IPatternRectangle
    {
        /// <summary>
        /// Gets/Sets the filling style of the rectangle.
        /// </summary>
        PatternFillStyle fillStyle = PatternFillStyle.OneWayLines;
        /// <summary>
        /// One-way lines by default.
        /// </summary>
        public PatternFillStyle FillStyle
        {
            get { return this.fillStyle; }
            set { this.fillStyle = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternRectangle"/> class.
        /// </summary>
        /// <param name="patterningApplicationManager">The patterning managment</param>
        /// <param name="beamType">The pattern beam type</param>
        /// <param name="patterningApplication">The applicantion of the pattern</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="depth">The depth of the rectangle.</param>
        /// <param name="rotation">The rotation of the rectangle.</param>
        public PatternRectangle(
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
        /// Clones this instance.
        /// </summary>
        /// <returns>A valid object.</returns>
        public override object Clone()
        {
            // A shallow copy; reference members are shared with the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Adds offset values to this instance.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        public override void AddOffset(Length x, Length y)
        {
            // Only the center moves; size, depth and rotation are unchanged.
            this.centerLocation.X += x;
            this.centerLocation.Y += y;
        }

        /// <summary>
        /// Returns string representation of a pattern.
        /// </summary>
        /// <returns>A valid a string representation.</returns>
        public override string ToString()
        {
            // The position printed is the center, not a corner.
            return string.Format("Rectangle(x={0} y={1} w={2} h={3} d={4})",
                this.centerLocation.X, this.centerLocation.Y, this.size.Width, this.size.Height, this.depth);
        }
    }
}
