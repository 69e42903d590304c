namespace Rendario.Applications.SAL.Patterning
{
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Pattern stream.
    /// </summary>
    internal class PatternStream : Pattern, IPatternStream
    {
        /// <summary>
        /// One micro seconds in seconds
        /// </summary>
        const double oneMicroSecond = 0.000001;

        /// <summary>
        /// The dwell time to use for FIB streaming
        /// </summary>
        const double dwell = 0.000001;

        /// <summary>
        /// How many passes?
        /// </summary>
        int passCount;

        /// <summary>
        /// Pattern list
        /// </summary>
        IEnumerable<PatternPoint> pointPattern;

        /// <summary>
        /// Numberof pooints
        /// </summary>
        int numberOfPoints;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternStream"/> class.
        /// </summary>
        /// <param name="patterningApplicationManager">The patterning managment</param>
        public PatternStream(PatterningApplicationManager patterningApplicationManager)
            : base(patterningApplicationManager, BeamType.PatternStream, null)
        {
        }

        /// <summary>
        /// This method returns the maximum number of points that a pattern stream allows
        /// </summary>
        /// <returns>An int containing the maximum number of points</returns>
        private static int GetMaximumNumberOfPoints()
        {
            // Fixed at 8000000; NumberOfPoints enforces this limit.
            return 8000000;
        }

        #region IPattern
        #region IPatternBase

        /// <summary>
        /// Add Offset
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public override void AddOffset(Length x, Length y)
        {
            throw new NotImplementedException("Add offset is not implemented.");
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Cloning always throws, so any code that copies patterns by cloning fails for a
            // stream.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion // IPatternBase
        #endregion // IPattern

        #region IPatternStream
        /// <summary>
        /// Gets or sets the Beam for this pattern.
        /// </summary>
        public BeamType Beam
        {
            get { return this.BeamType; }
            // The setter writes the field directly, while the getter reads through the BeamType
            // property.
            set { this.beamType = value; }
        }

        /// <summary>
        /// Gets and sets the number of complete passes (cycles).
        /// </summary>
        public int PassCount
        {
            get { return this.passCount; }
            set { this.passCount = value; }
        }

        /// <summary>
        /// Stored as given. The point count is not worked out from it; NumberOfPoints is set
        /// separately.
        /// </summary>
        public IEnumerable<PatternPoint> PointPattern
        {
            get { return this.pointPattern; }
            set { this.pointPattern = value; }
        }

        /// <summary>
        /// Gets how many points are used in this pattern.
        /// Values above the maximum number of points are rejected.
        /// </summary>
        public int NumberOfPoints
        {
            get { return this.numberOfPoints; }
            set
            {
                // Only the upper limit is checked; zero or negative counts are accepted.
                if (value > GetMaximumNumberOfPoints())
                {
                    throw new SALPatterningException();
                }
                this.numberOfPoints = value;
            }
        }

        #endregion // IPatterningStream
    }
}
