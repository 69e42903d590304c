namespace Rendario.Applications.SAL.Patterning
{
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;

    /// <summary>
    /// Stream file pattern.
    /// </summary>
    internal class PatternStreamFile : Pattern, IPatternStreamFile
    {
        /// <summary>
        /// Filename
        /// </summary>
        string filename;
        
        /// <summary>
        /// Position
        /// </summary>
        Point<Length> position;
        
        /// <summary>
        /// Total time
        /// </summary>
        protected Time totalTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternStreamFile"/> class.
        /// </summary>
        /// <param name="patterningApplicationManager">The patterning managment</param>
        /// <param name="beamType">The pattern beam type.</param>
        /// <param name="patterningApplication">The applicantion of the pattern</param>
        /// <param name="filename">The complete filename of the pattern to use.</param>
        /// <param name="position">The center location of the stream pattern file.</param>
        /// <param name="rotation">The rotation of the stream pattern file.</param>
        public PatternStreamFile(
            PatterningApplicationManager patterningApplicationManager,
            BeamType beamType,
            IPatterningApplication patterningApplication,
            string filename,
            Point<Length> position,
            Angle rotation)
            : base(patterningApplicationManager, beamType, patterningApplication)
        {
            this.filename = filename;
            this.position = position;
            // The rotation goes into the base-class field; the filename is stored as given and not
            // checked here.
            this.rotation = rotation;
        }

        /// <summary>
        /// Gets/sets the filename
        /// </summary>
        public string Filename
        {
            get { return this.filename; }
            set { this.filename = value; }
        }

        /// <summary>
        /// Gets/sets the CenterLocation
        /// </summary>
        public Point<Length> CenterLocation
        {
            // Same value as the constructor's position argument; it is stored in the position
            // field.
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Gets/sets the total time. This will be assigned when creating the pattern.
        /// </summary>
        public Time TotalTime
        {
            get { return this.totalTime; }
            set { this.totalTime = value; }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A valid object.</returns>
        public override object Clone()
        {
            // A shallow copy, so the clone gets its own position value.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Adds offset values to this instance.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        public override void AddOffset(Length x, Length y)
        {
            // Moves only the stored position; the file itself is not read or changed.
            position.X += x;
            position.Y += y;
        }

        /// <summary>
        /// Returns string representation of a pattern.
        /// </summary>
        /// <returns>A valid a string representation.</returns>
        public override string ToString()
        {
            // Shows the position twice: as X/Y and as a whole.
            return string.Format("StreamFile(x={0} y={1} filename={2} position={3} rotation={4})",
                position.X, position.Y, filename, position, rotation);
        }
    }
}
