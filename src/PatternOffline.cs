using Rendario.Applications.SAL.GasInjection;
using BeamType = Rendario.Common.Metadata.BeamType;

using Rendario.Common.Quantities;
using PixelSize = System.Drawing.Size;

namespace Rendario.Applications.SAL.Patterning
{
    /// <summary>
    /// Base for all offline patterns. It holds the beam, timing and application settings as plain
    /// fields with no validation or range checks.
    /// </summary>
    abstract class Pattern : IPattern
    {
        #region private fields
        private readonly PatterningApplicationManager patterningApplicationManager;
        private readonly IPatterningApplication patterningApplication;
        /// <summary>
        /// Null means the enabled state has not been set.
        /// </summary>
        private bool? enabled;
        #endregion

        #region protected fields
        protected BeamType beamType;
        protected int? passes;
        protected Angle rotation;
        protected string gasType;
        protected Time refreshTime;
        protected Time loopTime;
        protected Length blur;
        protected Length defocus;
        protected Time dwellTime;
        #endregion

        #region public abstract method

        /// <summary>
        /// Shallow copy: value-type settings are copied, while the manager, the application and
        /// GasDutyCycles stay shared with the original.
        /// </summary>
        public abstract object Clone(); // shallow copy of object
        public abstract void AddOffset(Length x, Length y);
        #endregion

        #region protected constructors
        protected Pattern(PatterningApplicationManager patterningApplicationManager, IPatterningApplication patterningApplication)
        {
            this.patterningApplicationManager = patterningApplicationManager;
            this.patterningApplication = patterningApplication;
        }

        /// <summary>
        /// Only this overload sets the beam type; the other one leaves it at the enum default.
        /// </summary>
        protected Pattern(PatterningApplicationManager patterningApplicationManager, BeamType beamType, IPatterningApplication patterningApplication)
        {
            this.patterningApplicationManager = patterningApplicationManager;
            this.beamType = beamType;
            this.patterningApplication = patterningApplication;
        }
        #endregion

        #region public IPattern interface based properties

        public IGasDutyCycles GasDutyCycles { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// IPattern: gets or sets the enabled state for the patterning job
        /// </summary>
        public bool? Enabled { get { return enabled; } set { enabled = value; } }
        /// <summary>
        /// IPattern: gets the electron or ion beam type
        /// </summary>
        public BeamType BeamType { get { return beamType; } }
        /// <summary>
        /// IPattern: gets or sets beam blurring
        /// </summary>
        public Length Blur
        {
            get
            {
                return blur;
            }
            set
            {
                blur = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets beam defocus
        /// </summary>
        public Length Defocus { get { return defocus; } set { defocus = value; } }
        /// <summary>
        /// IPattern: gets or sets the gas type for the pattern
        /// </summary>
        public string GasType { get { return gasType; } set { gasType = value; } }
        /// <summary>
        /// IPattern: gets or sets pattering loops
        /// </summary>
        public int? Passes { get { return passes; } set { passes = value; } }
        /// <summary>
        /// IPattern: gets or sets the pattern refresh rate
        /// </summary>
        public Time RefreshTime { get { return refreshTime; } set { refreshTime = value; } }
        /// <summary>
        /// IPattern: gets or sets the total pattern loop time
        /// </summary>
        public Time LoopTime { get { return loopTime; } set { loopTime = value; } }
        /// <summary>
        /// IPattern: gets or sets the rotation in radian
        /// </summary>
        public Angle Rotation { get { return rotation; }
            // The value is stored as given; it is read as radians wherever it is converted.
            set { rotation = value; }
        }
        /// <summary>
        /// IPattern: gets or sets the dwell time for the given pattern
        /// </summary>
        public Time DwellTime { get { return dwellTime; } set { dwellTime = value; } }
        /// <summary>
        /// IPattern: gets the Patterning Application file object for the given pattern
        /// </summary>
        public IPatterningApplication PatterningApplication { get { return patterningApplication; } }

        #endregion

        #region protected properties
        /// <summary>
        /// gets the patterning application manager object
        /// </summary>
        protected PatterningApplicationManager PatterningApplicationManager
        {
            get { return patterningApplicationManager; }
        }

        #endregion

        #region public methods
        public void AddOffset(double x, double y)
        {
            // Raw doubles are wrapped in Length as they are, so they must already be in the unit
            // Length(double) expects.
            AddOffset(new Length(x), new Length(y));
        }
        #endregion
    }

    /// <summary>
    /// Adds the dose and sputter settings shared by the shaped patterns. Every value stays unset
    /// until it is assigned.
    /// </summary>
    abstract class PatternShape : Pattern
    {
        #region protected fields
        protected Time totalTime;
        protected VolumeChargeDensity volumePerDose;
        protected double? saturationSputterRate;
        protected Length interactionDiameter;
        protected Length totalDiameter;
        protected ElectricFluxDensity maximumDosePerArea;
        protected SurfaceCurrentDensity saturationCurrentDensity;
        protected VolumeFlowRate totalVolumeSputterRate;
        protected ElectricFluxDensity dose;
        #endregion

        #region public IPattern interface properties
        /// <summary>
        /// IPattern: gets or sets dose
        /// </summary>
        public ElectricFluxDensity Dose { get { return dose; } set { dose = value; } }
        /// <summary>
        /// IPattern: gets or sets the total time (total time)
        /// </summary>
        public Time TotalTime { get { return totalTime; } set { totalTime = value; } }
        /// <summary>
        /// IPattern: gets or sets the volume per dose
        /// </summary>
        public VolumeChargeDensity VolumePerDose { get { return volumePerDose; } set { volumePerDose = value; } }
        /// <summary>
        /// IPattern: gets or sets the saturation sputter rate
        /// </summary>
        public double? SaturationSputterRate { get { return saturationSputterRate; } set { saturationSputterRate = value; } }
        /// <summary>
        /// IPattern: gets or sets the interaction diameter
        /// </summary>
        public Length InteractionDiameter { get { return interactionDiameter; } set { interactionDiameter = value; } }
        /// <summary>
        /// IPattern: gets or sets the total diameter
        /// </summary>
        public Length TotalDiameter { get { return totalDiameter; } set { totalDiameter = value; } }
        /// <summary>
        /// IPattern: gets or sets the maximum dose per area
        /// </summary>
        public ElectricFluxDensity MaximumDosePerArea { get { return maximumDosePerArea; } set { maximumDosePerArea = value; } }
        /// <summary>
        /// IPattern: gets or sets the saturation current density
        /// </summary>
        public SurfaceCurrentDensity SaturationCurrentDensity { get { return saturationCurrentDensity; } set { saturationCurrentDensity = value; } }
        /// <summary>
        /// IPattern: gets or sets the total volume sputter rate
        /// </summary>
        public VolumeFlowRate TotalVolumeSputterRate { get { return totalVolumeSputterRate; } set { totalVolumeSputterRate = value; } }

        #endregion

        #region protected constructors

        protected PatternShape(PatterningApplicationManager patterningApplicationManager, BeamType beamType, IPatterningApplication patterningApplication)
            : base(patterningApplicationManager, beamType, patterningApplication)
        {
        }
        #endregion
    }

    /// <summary>
    /// Rectangular patterns are positioned by centre; the top-left corner is always derived from
    /// the centre, size and rotation.
    /// </summary>
    abstract class RectangularPattern : PatternShape, IRectangularPattern
    {
        #region protected fields
        protected Point<Length> centerLocation;
        protected Size<Length> size;
        protected Length depth;
        protected Area area;
        /// <summary>
        /// Null here means the overlap or pitch has not been specified.
        /// </summary>
        protected Point<Percent>? overlap;
        protected Point<Length>? pitch;
        protected Percent relativeInteractionDiameter;
        protected RectangularScanType? scanType;
        protected RectangularScanDirection? scanDirection;
        #endregion

        #region public IRectangularPattern interface properties

        public bool EnableCutEdgeOffsets { get; set; }

        /// <summary>
        /// IRectangularPattern: gets or sets the area
        /// </summary>
        public Area Area { get { return area; } set { area = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the overlap
        /// </summary>
        public Point<Percent>? Overlap { get { return overlap; } set { overlap = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the pattern pitch
        /// </summary>
        public Point<Length>? Pitch { get { return pitch; } set { pitch = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the relative interaction diameter
        /// </summary>
        public Percent RelativeInteractionDiameter { get { return relativeInteractionDiameter; } set { relativeInteractionDiameter = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the Rectangular Scan type
        /// </summary>
        public RectangularScanType? ScanType { get { return scanType; } set { scanType = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the center location
        /// </summary>
        public Point<Length> CenterLocation { get { return centerLocation; } set { centerLocation = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the top left location on the screen.
        /// </summary>
        public Point<Length> TopLeftLocation
        {
            // Rotation is stored in radians, and the matrix takes degrees. For example, rotation 0
            // with centre (10,20) and size 4x6 gives a top-left of (10-2, 20+3) = (8,23).
            get
            {
                // Get rotation matrix
                AppliedMath.MatrixRotD matrixRotD = new AppliedMath.MatrixRotD(new Types.Angle((double)rotation, Types.AngleUnit.Radians).GetValue(Types.AngleUnit.Degrees));

                // Rotate center position to get position in view coordinates
                Types.PointD point = matrixRotD * new Types.PointD((double)centerLocation.X, (double)centerLocation.Y);

                // TopLeft position is center position - size/2
                double positionX = point.X - (double)(Size.Width / 2.0);

                // Note that Y cordinates are flipped (inverted)
                double positionY = point.Y + (double)(Size.Height / 2.0);

                // return CenterLocation - Size/2
                return new Point<Length>(new Length(positionX), new Length(positionY));
            }
            // Only the centre is stored. With rotation 0, a top-left of (8,23) and size 4x6 gives
            // a centre of (10,20). Size must be set before this setter is used.
            set
            {
                // Get the inverse of the getter's rotation matrix
                AppliedMath.MatrixRotD matrixRotD = new AppliedMath.MatrixRotD(-new Types.Angle((double)rotation, Types.AngleUnit.Radians).GetValue(Types.AngleUnit.Degrees));

                // Center position in view coordinates is TopLeft position + size/2
                double positionX = (double)value.X + (double)(Size.Width / 2.0);

                // Note that Y cordinates are flipped (inverted)
                double positionY = (double)value.Y - (double)(Size.Height / 2.0);

                // Rotate back from view coordinates to get the center position
                Types.PointD point = matrixRotD * new Types.PointD(positionX, positionY);

                // Set center position based on given TopLeft Position
                CenterLocation = new Point<Length>(new Length(point.X), new Length(point.Y));
            }
        }
        /// <summary>
        /// IRectangularPattern: gets or sets the size
        /// </summary>
        public Size<Length> Size { get { return size; } set { size = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the depth
        /// </summary>
        public Length Depth { get { return depth; } set { depth = value; } }
        /// <summary>
        /// IRectangularPattern: gets or sets the scan direction
        /// </summary>
        public RectangularScanDirection? ScanDirection { get { return scanDirection; } set { scanDirection = value; } }

        #endregion

        #region protected constructors
        protected RectangularPattern(PatterningApplicationManager patterningApplicationManager, BeamType beamType, IPatterningApplication patterningApplication, Size<Length> size, Length depth, Angle rotation)
            : base(patterningApplicationManager, beamType, patterningApplication)
        {
            this.size = size;
            this.depth = depth;
            // The rotation goes into the base field directly, because Pattern's constructors take
            // no rotation.
            this.rotation = rotation;
        }

        #endregion

        #region protected methods
        /// <summary>
        /// Returns 360 degrees minus the rotation, in radians. For example, a rotation of pi/2 (90
        /// degrees) gives 270 degrees, which is 3*pi/2.
        /// </summary>
        protected double GetFlippedRotation()
        {
            Types.Angle rotationFlipped = new Types.Angle(360, Types.AngleUnit.Degrees) - new Types.Angle((double)rotation, Types.AngleUnit.Radians);

            return rotationFlipped.GetValue(Types.AngleUnit.Radians);
        }
        #endregion
    }

    /// <summary>
    /// A bitmap pattern always starts with zero depth, and its size and rotation come from the
    /// constructor.
    /// </summary>
    class PatternBitmap : RectangularPattern, IPatternBitmap
    {
        #region private fields
        private string filename;
        #endregion

        #region public properties
        /// <summary>
        /// IPatternBitmap: gets or sets fixed aspect ratio
        /// </summary>
        public bool? FixedAspectRatio { get { return fixedAspectRatio; } set { fixedAspectRatio = value; } }
        #endregion

        #region private properties
        /// <summary>
        /// Null means the aspect-ratio choice has not been made.
        /// </summary>
        private bool? fixedAspectRatio;
        #endregion

        #region public constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public PatternBitmap(PatterningApplicationManager patterningApplicationManager, BeamType beamType, IPatterningApplication patterningApplication, string filename, Size<Length> size, Angle rotation)
            : base(patterningApplicationManager, beamType, patterningApplication, size, new Length(0), rotation)
        {
            this.filename = filename;
        }
        #endregion

        #region public IPatternBitmap interface properties

        /// <summary>
        /// IPatternBitmap: gets or sets the image file name
        /// </summary>
        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }
        #endregion

        #region IPattern Interface
        /// <summary>
        /// IPattern: shallow copies the pattern
        /// </summary>
        public override object Clone()
        {
            // Point and size values are copied, so an offset applied to the clone doesn't move the
            // original.
            return this.MemberwiseClone();
        }

        public override void AddOffset(Length x, Length y)
        {
            // The field is changed in place; Point<Length> is a value type, so the same change
            // through the property would only alter a copy.
            centerLocation.X += x;
            centerLocation.Y += y;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns a String that represents the current Object that is useful for debugging and logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Bitmap(x={0} y={1} filename={2} rotation={3})", this.CenterLocation.X, this.CenterLocation.Y, filename, rotation);
        }
        #endregion
    }

    /// <summary>
    /// Circles keep their own centre, depth, overlap and pitch fields; they don't share
    /// RectangularPattern's, and there is no top-left conversion.
    /// </summary>
    class PatternCircle : PatternShape, IPatternCircle
    {
        #region private fields
        private Point<Length> centerLocation;
        private Length outerDiameter;
        private Length innerDiameter;
        private Length depth;
        /// <summary>
        /// A new circle fills towards the centre unless it is changed.
        /// </summary>
        private PatternFillStyle fillStyle = PatternFillStyle.ToCenter;

        #region IPattern Protected Fields
        protected Area area;
        protected Percent relativeInteractionDiameter;
        protected Percent overlapRadial;
        protected Percent overlapTangential;
        protected Length pitchRadial;
        protected Length pitchTangential;
        protected Point<Percent>? overlap;
        protected Point<Length>? pitch;
        protected CircularScanType? scanType;
        protected CircularScanDirection? scanDirection;
        #endregion

        #endregion

        #region public properties
        /// <summary>
        /// IPatternCircle: gets or sets PatternFillStyle
        /// </summary>
        public PatternFillStyle FillStyle
        {
            get
            {
                return fillStyle;
            }
            set
            {
                fillStyle = value;
            }
        }

        #region IPattern Public properties
        /// <summary>
        /// IPattern: gets or sets RelativeInteractionDiameter
        /// </summary>
        public Percent RelativeInteractionDiameter
        {
            get
            {
                return relativeInteractionDiameter;
            }
            set
            {
                relativeInteractionDiameter = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets Area
        /// </summary>
        public Area Area { get { return area; } set { area = value; } }
        /// <summary>
        /// IPattern: gets or sets Center location
        /// </summary>
        public Point<Length> CenterLocation
        {
            get
            {
                return centerLocation;
            }
            set
            {
                centerLocation = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets Scan Type
        /// </summary>
        public CircularScanType? ScanType
        {
            get
            {
                return scanType;
            }
            set
            {
                scanType = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets Scan Direction
        /// </summary>
        public CircularScanDirection? ScanDirection
        {
            get
            {
                return scanDirection;
            }
            set
            {
                scanDirection = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets Outer Diameter
        /// </summary>
        public Length OuterDiameter
        {
            get
            {
                return outerDiameter;
            }
            set
            {
                outerDiameter = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets Inner Diameter
        /// </summary>
        public Length InnerDiameter
        {
            get
            {
                return innerDiameter;
            }
            set
            {
                innerDiameter = value;
            }
        }
        /// <summary>
        /// IPattern: gets or sets Depth
        /// </summary>
        public Length Depth { get { return depth; } set { depth = value; } }
        /// <summary>
        /// IPattern: gets or sets Overlap
        /// </summary>
        public Point<Percent>? Overlap { get { return overlap; } set { overlap = value; } }
        /// <summary>
        /// IPattern: gets or sets Pitch
        /// </summary>
        public Point<Length>? Pitch { get { return pitch; } set { pitch = value; } }
        /// <summary>
        /// IPattern: gets or sets OverlapRadial
        /// </summary>
        public Percent OverlapRadial { get { return overlapRadial; } set { overlapRadial = value; } }
        /// <summary>
        /// IPattern: gets or sets OverlapTangential
        /// </summary>
        public Percent OverlapTangential { get { return overlapTangential; } set { overlapTangential = value; } }
        /// <summary>
        /// IPattern: gets or sets PitchRadial
        /// </summary>
        public Length PitchRadial { get { return pitchRadial; } set { pitchRadial = value; } }
        /// <summary>
        /// IPattern: gets or sets PitchTangential
        /// </summary>
        public Length PitchTangential { get { return pitchTangential; } set { pitchTangential = value; } }
        #endregion
        #endregion

        #region public constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="patterningApplicationManager"></param>
        /// <param name="beamType"></param>
        /// <param name="patterningApplication"></param>
        /// <param name="centerLocation">Center Location</param>
        /// <param name="outerDiameter">Outer Diameter</param>
        /// <param name="innerDiameter">Inner Diameter</param>
        /// <param name="depth">Depth</param>
        public PatternCircle(PatterningApplicationManager patterningApplicationManager, BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Length outerDiameter, Length innerDiameter, Length depth)
            : base(patterningApplicationManager, beamType, patterningApplication)
        {
            // The diameters are stored as given, with no check that inner is smaller than outer.
            this.centerLocation = centerLocation;
            this.outerDiameter = outerDiameter;
            this.innerDiameter = innerDiameter;
            this.depth = depth;
        }
        #endregion

        #region public methods

        /// <summary>
        /// IPattern: clones this pattern
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override void AddOffset(Length x, Length y)
        {
            // This moves only the centre; the diameters and depth keep their values.
            centerLocation.X += x;
            centerLocation.Y += y;
        }
        /// <summary>
        /// Returns a String that represents the current Object that is useful for debugging and logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Circle(x={0} y={1} innerDia={2} outerDia={3} depth={4})", centerLocation.X, centerLocation.Y, innerDiameter, outerDiameter, depth);
        }
        #endregion
    }

    class PatternCleaningCrossSection : RectangularPattern, IPatternCleaningCrossSection
    {
        #region public properties
        /// <summary>
        /// Null means no last-line multiplier has been set.
        /// </summary>
        public double? LastLineMultiplier { get; set; }
        #endregion

        #region public constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public PatternCleaningCrossSection(PatterningApplicationManager patterningApplicationManager, BeamType beamType, IPatterningApplication patterningApplication, Size<Length> size, Length depth, Angle rotation)
            : base(patterningApplicationManager, beamType, patterningApplication, size, depth, rotation)
        {
        }
        #endregion

        #region IPattern interface
        /// <summary>
        /// IPattern: shallow copies the pattern
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override void AddOffset(Length x, Length y)
        {
            // Only the centre moves; size, depth and rotation are kept.
            centerLocation.X += x;
            centerLocation.Y += y;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns a String that represents the current Object that is useful for debugging and logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("CleaningCrossSection(x={0} y={1} w={2} h={3} d={4})", centerLocation.X, centerLocation.Y, size.Width, size.Height, depth);
        }
        #endregion
    }
}
