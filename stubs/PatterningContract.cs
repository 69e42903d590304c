// Stand-in for the scripting layer's patterning contract (the interfaces that the offline
// patterning classes implement, their enums, PatternPoint and the drift-correction data): each
// interface declares the public members that its classes hold for it.
using System;
using System.Collections;
using System.Collections.Generic;
using Rendario.Applications.SAL.GasInjection;
using Rendario.Applications.SAL.Imaging;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;

namespace Rendario.Applications.SAL.Patterning
{
    public enum PatternFillStyle
    {
        ToCenter,
        OneWayLines
    }

    public enum RectangularScanType
    {
    }

    public enum RectangularScanDirection
    {
    }

    public enum CircularScanType
    {
    }

    public enum CircularScanDirection
    {
    }

    public enum PolygonScanType
    {
    }

    public enum RCSScanMethod
    {
        NonInterlaced
    }

    public enum SupportedPatternType
    {
    }

    public enum PatterningMode
    {
    }

    public enum PatterningEngineState
    {
        Ready,
        Running,
        Paused
    }

    public enum UsedBeamCurrentType
    {
    }

    /// <summary>
    /// One point of a pattern stream.
    /// </summary>
    public struct PatternPoint
    {
    }

    public interface IPatterning
    {
        IPatterningEngine PatterningEngine { get; }
        IPatterningEngine GetPatterningEngineByIndex(int index);
        IPatternFactory PatternFactory { get; }
        IPatternList CreatePatternList();
        IList<IPatterningApplication> PatterningApplications { get; }
        IPatterningApplication GetPatterningApplicationByName(string applicationName);
        Dictionary<string, double> SetApplicationFileDepoRate(string applicationName, double correctionFactor);
        double GetApplicationFileDepoRate(string applicationName);
        IChargeControl ChargeControl { get; }
        IPatternSettings PatternSettings { get; }
        IISPI ISPI { get; }
    }

    public interface IPatterningApplication
    {
        string ApplicationName { get; }
        double CorrectionFactor { get; set; }
    }

    public interface IPatternSettings
    {
        UsedBeamCurrentType UsedIonBeamCurrentType { get; set; }
    }

    public interface IISPI
    {
        bool IsEnabled { get; set; }
    }

    public interface IChargeControl
    {
        bool Enabled { get; set; }
        string Name { get; }
    }

    public interface IPatternList : IEnumerable
    {
        void Add(IPattern pattern);
        void RemoveAll();
        int Count { get; }
    }

    public interface IPatterningEngine
    {
        event EventHandler<EventArgs<PatterningEngineState>> StateChanged;
        event EventHandler<EventArgs<int>> ProgressChanged;
        IPatterningWithDriftCorrection DriftCorrectedMilling { get; }
        void Add(IPattern pattern);
        IPatternList GetAllPatterns();
        void RemoveAllPatterns();
        void Execute(IPatternList patterningCollection, PatterningMode patterningMode, bool preservePatternList);
        void Execute(IPatternList patternList, PatterningMode patterningMode);
        void Pause();
        bool TryPause();
        void Resume();
        bool TryResume();
        void Abort();
        PatterningMode Mode { get; set; }
    }

    public interface IPatterningWithDriftCorrection
    {
        event EventHandler<DcmOffsetAppliedEventArgs> DcmOffsetApplied;
        void Disable();
        void EnableDriftCorrection(ImageGrabSettingsDcm grabSettings, RescanImageUpdate rescanImageUpdate);
        void EnableDriftCorrection(DcmSettings settings);
        void EnableDriftCorrection(ImageGrabSettingsDcm grabSettings);
        bool Enabled { get; }
        Time RescanInterval { get; set; }
    }

    public interface IPatternFactory
    {
        IPatternCircle CreateCircle(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Length outerDiameter, Length innerDiameter, Length depth);
        IPatternRectangle CreateRectangleByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth);
        IPatternRectangle CreateRectangleByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth, Angle rotation);
        IPatternRectangle CreateRectangle(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth);
        IPatternRectangle CreateRectangle(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth, Angle rotation);
        IPatternRegularCrossSection CreateRegularCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth);
        IPatternRegularCrossSection CreateRegularCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth, Angle rotation);
        IPatternRegularCrossSection CreateRegularCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth, Angle rotation);
        IPatternRegularCrossSection CreateRegularCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth);
        IPatternCleaningCrossSection CreateCleaningCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth);
        IPatternCleaningCrossSection CreateCleaningCrossSection(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> topLeft, Size<Length> size, Length depth, Angle rotation);
        IPatternCleaningCrossSection CreateCleaningCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth, Angle rotation);
        IPatternCleaningCrossSection CreateCleaningCrossSectionByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> centerLocation, Size<Length> size, Length depth);
        IPatternLine CreateLine(BeamType beamType, IPatterningApplication patterningApplication, Point<Length> startPosition, Point<Length> endPosition, Length depth);
        IPatternPolygon CreatePolygon(BeamType beamType, IPatterningApplication patterningApplication, IList<Point<Length>> points, Length depth);
        IPatternPolygon CreatePolygon(BeamType beamType, IPatterningApplication patterningApplication, IList<Point<Length>> points, Length depth, Angle rotation);
        IPatternStreamFile CreateStreamFile(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> position, Angle rotation);
        IPatternBitmap CreateBitmap(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> topLeft, Size<Length> size, Angle rotation);
        IPatternBitmap CreateBitmap(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> topLeft, Size<Length> size);
        IPatternBitmap CreateBitmapByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> centerLocation, Size<Length> size, Angle rotation);
        IPatternBitmap CreateBitmapByCenterPoint(BeamType beamType, IPatterningApplication patterningApplication, string filename, Point<Length> centerLocation, Size<Length> size);
        IPatternStream CreateStream();
        bool IsPatternTypeSupported(SupportedPatternType patternType);
    }

    public interface IPattern
    {
        object Clone();
        void AddOffset(Length x, Length y);
        void AddOffset(double x, double y);
        IGasDutyCycles GasDutyCycles { get; set; }
        int ID { get; set; }
        bool? Enabled { get; set; }
        BeamType BeamType { get; }
        Length Blur { get; set; }
        Length Defocus { get; set; }
        string GasType { get; set; }
        int? Passes { get; set; }
        Time RefreshTime { get; set; }
        Time LoopTime { get; set; }
        Angle Rotation { get; set; }
        Time DwellTime { get; set; }
        IPatterningApplication PatterningApplication { get; }
    }

    public interface IRectangularPattern : IPattern
    {
        bool EnableCutEdgeOffsets { get; set; }
        Area Area { get; set; }
        Point<Percent>? Overlap { get; set; }
        Point<Length>? Pitch { get; set; }
        Percent RelativeInteractionDiameter { get; set; }
        RectangularScanType? ScanType { get; set; }
        Point<Length> CenterLocation { get; set; }
        Point<Length> TopLeftLocation { get; set; }
        Size<Length> Size { get; set; }
        Length Depth { get; set; }
        RectangularScanDirection? ScanDirection { get; set; }
    }

    public interface IPatternRectangle : IRectangularPattern
    {
        PatternFillStyle FillStyle { get; set; }
    }

    public interface IPatternRegularCrossSection : IRectangularPattern
    {
        RCSScanMethod? ScanMethod { get; set; }
        int? MultiScanPassCount { get; set; }
        double? ScanRatio { get; set; }
    }

    public interface IPatternCleaningCrossSection : IRectangularPattern
    {
        double? LastLineMultiplier { get; set; }
    }

    public interface IPatternBitmap : IRectangularPattern
    {
        bool? FixedAspectRatio { get; set; }
        string Filename { get; set; }
    }

    public interface IPatternCircle : IPattern
    {
        PatternFillStyle FillStyle { get; set; }
        Percent RelativeInteractionDiameter { get; set; }
        Area Area { get; set; }
        Point<Length> CenterLocation { get; set; }
        CircularScanType? ScanType { get; set; }
        CircularScanDirection? ScanDirection { get; set; }
        Length OuterDiameter { get; set; }
        Length InnerDiameter { get; set; }
        Length Depth { get; set; }
        Point<Percent>? Overlap { get; set; }
        Point<Length>? Pitch { get; set; }
        Percent OverlapRadial { get; set; }
        Percent OverlapTangential { get; set; }
        Length PitchRadial { get; set; }
        Length PitchTangential { get; set; }
    }

    public interface IPatternLine : IPattern
    {
        Percent Overlap { get; set; }
        Length Pitch { get; set; }
        Length Lenght { get; set; }
        Percent RelativeInteractionDiameter { get; set; }
        Point<Length> StartPosition { get; set; }
        Point<Length> EndPosition { get; set; }
        Length Depth { get; set; }
    }

    public interface IPatternPolygon : IPattern
    {
        bool EnableCutEdgeOffsets { get; set; }
        PolygonScanType? ScanType { get; set; }
        RectangularScanDirection? ScanDirection { get; set; }
        IList<Point<Length>> Points { get; set; }
        Length Depth { get; set; }
        Area Area { get; set; }
        Point<Percent>? Overlap { get; set; }
        Point<Length>? Pitch { get; set; }
        bool? CrossSectionMill { get; set; }
        Point<Length>? CenterLocation { get; set; }
        double? LastLineMultiplier { get; set; }
        int? MultiScanPassCount { get; set; }
        double? ScanRatio { get; set; }
    }

    public interface IPatternStream : IPattern
    {
        BeamType Beam { get; set; }
        int PassCount { get; set; }
        IEnumerable<PatternPoint> PointPattern { get; set; }
        int NumberOfPoints { get; set; }
    }

    public interface IPatternStreamFile : IPattern
    {
        string Filename { get; set; }
        Point<Length> CenterLocation { get; set; }
        Time TotalTime { get; set; }
    }

    public delegate System.Windows.Point RescanImageUpdate(DcmRescanData data);

    public delegate DcmDriftCoefficientsData DriftCoefficientsUpdate(DcmDriftCoefficientParameters parameters);

    public class DcmSettings
    {
        public ImageGrabSettingsDcm ImageGrabSettings { get; set; }
        public RescanImageUpdate RescanImageUpdate { get; set; }
        public DriftCoefficientsUpdate DriftCoefficientsUpdate { get; set; }
        public bool Predictive { get; set; }
    }

    /// <summary>
    /// A rescan image with four values beside it that the offline code leaves at -1.
    /// </summary>
    public class DcmRescanData
    {
        public DcmRescanData(Rendario.Imaging.RawImage image, double value1, double value2, double value3, double value4)
        {
            this.Image = image;
        }

        public Rendario.Imaging.RawImage Image { get; private set; }
    }

    public class DcmDriftCoefficientParameters
    {
        public DcmDriftCoefficientParameters(double absoluteDriftX, double absoluteDriftY, double time)
        {
            this.AbsoluteDriftX = absoluteDriftX;
            this.AbsoluteDriftY = absoluteDriftY;
        }

        public double AbsoluteDriftX { get; private set; }
        public double AbsoluteDriftY { get; private set; }
    }

    public class DcmDriftCoefficientsData
    {
        public double X0 { get; set; }
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double X3 { get; set; }
        public double Y0 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double Y3 { get; set; }
    }

    public class DcmOffsetAppliedEventArgs : EventArgs
    {
        public DcmOffsetAppliedEventArgs(System.Windows.Point offset, System.Windows.Point drift)
        {
            this.Offset = offset;
        }

        public System.Windows.Point Offset { get; private set; }
    }
}
