/*
 * Runs simulated drift correction during patterning: enabling it pushes the grab settings into the
 * FIB live imaging source and keeps a copy, and each RescanImage call grabs a simulated image,
 * measures its shift through a callback and raises DcmOffsetApplied with that shift. By default
 * the first image of a run, at cycle 0, becomes the reference and later images are aligned against
 * it. In predictive mode the measured shift is also passed to a drift coefficient callback.
 */
namespace Rendario.Applications.SAL.Patterning
{
    using System;
    using System.Windows;
    using Rendario.Applications.SAL.Imaging;
    using Rendario.Applications.SAL.Infrastructure;
    using Rendario.Common.Metadata;
    using Rendario.Common.Quantities;
    using Rendario.ImageProcessing;
    using Rendario.ImageProcessing.Interface.Raw;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Point = System.Windows.Point;
    using Rectangle = System.Drawing.Rectangle;

    internal class PatterningWithDriftCorrection : IPatterningWithDriftCorrection, IIsAvailable
    {
        public event EventHandler<DcmOffsetAppliedEventArgs> DcmOffsetApplied;

        private readonly int quadIndex;
        private readonly IImaging imaging;
        private readonly IImageShiftMeasurement myAligner;

        /// <summary>
        /// Only set by the Enable and Disable methods; RescanImage reads the stored settings
        /// without checking it.
        /// </summary>
        private bool enabled;
        private RescanImageUpdate rescanImageUpdate;
        private ImageGrabSettingsDcm grabSettings;
        private Rendario.Imaging.RawImage rescanReferenceImage;
        private Rendario.Imaging.RawImage rescanImage;
        private Point shift;

        /// <summary>
        /// Null until an EnableDriftCorrection call, which also sets predictive, so it is never
        /// called while still null.
        /// </summary>
        private DriftCoefficientsUpdate driftCoefficientsUpdate;
        private bool predictive;

        internal PatterningWithDriftCorrection(IImaging imaging, int quadIndex)
        {
            this.imaging = imaging;
            // Starts as the default so the delegate is never null; EnableDriftCorrection keeps
            // that by falling back to the default.
            this.rescanImageUpdate = this.RescanImageUpdateDefault;
            this.myAligner = ImgProc.GetIRawImageProcessing().FeatureAlignment.GetImageShiftMeasurer();
            this.quadIndex = quadIndex;
        }
        
        /// <summary>
        /// Only clears the flag; stored settings, callbacks and the reference image stay as they
        /// are.
        /// </summary>
        public void Disable()
        {
            this.enabled = false;
        }

        public void EnableDriftCorrection(ImageGrabSettingsDcm grabSettings, RescanImageUpdate rescanImageUpdate)
        {
            // Coefficient updates are off and the default coefficient callback will be used.
            DcmSettings settings = new DcmSettings
                                   {
                                       DriftCoefficientsUpdate = null,
                                       ImageGrabSettings = grabSettings,
                                       Predictive = false,
                                       RescanImageUpdate = rescanImageUpdate,
                                   };

            EnableDriftCorrection(settings);
        }

        public void EnableDriftCorrection(DcmSettings settings)
        {
            // Determine the right settings for LiveImaging.
            IImageDataSource liveImagingDataSource = this.imaging.ImageDataSourceManager.GetImageDataSource(BeamType.FIB, DataSourceType.LiveImaging);

            ScanSettings liveImagingSettings = liveImagingDataSource.ReadFullFrameScanSettings();

            // Copy the necessary data into the scan settings.
            liveImagingSettings.ColorDepth = settings.ImageGrabSettings.ColorDepth;
            liveImagingSettings.DwellTime = settings.ImageGrabSettings.DwellTime;
            liveImagingSettings.LineIntegration = settings.ImageGrabSettings.LineIntegration;
            liveImagingSettings.NumberOfFrames = settings.ImageGrabSettings.NumberOfFrames;
            liveImagingSettings.ScanInterlacing = settings.ImageGrabSettings.ScanInterlacing;
            liveImagingSettings.ScanResolution = settings.ImageGrabSettings.ScanResolution;

            liveImagingDataSource.ApplyCurrentScanSettings(liveImagingSettings);

            this.enabled = true;
            // Cloned so later changes to the caller's object do not reach this instance.
            this.grabSettings = (ImageGrabSettingsDcm)settings.ImageGrabSettings.Clone();
            this.rescanImageUpdate = settings.RescanImageUpdate ?? this.RescanImageUpdateDefault;
            this.driftCoefficientsUpdate = settings.DriftCoefficientsUpdate ?? this.DriftCoefficientsUpdateDefault;
            this.predictive = settings.Predictive;
        }

        public void EnableDriftCorrection(ImageGrabSettingsDcm grabSettings)
        {
            this.EnableDriftCorrection(grabSettings, this.RescanImageUpdateDefault);
        }

        public bool Enabled
        {
            get { return this.enabled; }
        }

        /// <summary>
        /// Before the first EnableDriftCorrection call grabSettings is null, so reading or writing
        /// this throws; writes change only the stored copy.
        /// </summary>
        public Time RescanInterval
        {
            get { return this.grabSettings.RescanInterval; }
            set { this.grabSettings.RescanInterval = value; }
        }

        public void RescanImage(int cycle)
        {
            Logger.Write(string.Format("Patterning with drift correction. Rescan iteration: {0}.", cycle));

            Rectangle rect = this.grabSettings.ReducedAreaRegion;
            // Moves the pixel region by cycle in both axes. Example: region (100,50,200,100),
            // cycle 3, resolution 1024x768 gives (103,53) and fractions X 0.1006, Y 0.0690, W
            // 0.1953, H 0.1302.
            rect.Offset(cycle, cycle);
            var res = this.grabSettings.ScanResolution;
            double width = res.Width;
            double height = res.Height;
            
            Rect reducedAreaRegion = new Rect(rect.X / width, rect.Y / height, rect.Width / width, rect.Height / height);

            ImageGrabSettings settings = new ImageGrabSettings(this.grabSettings);
            settings.ReducedAreaRegion = reducedAreaRegion;

            // Quadrant 0 simulates an SEM image; any other index simulates FIB.
            this.rescanImage = DataSimulation.GetImage(this.quadIndex == 0 ? BeamType.SEM : BeamType.FIB, settings);

            Logger.Write(string.Format("Patterning with drift correction. Generated rescan image shifted by {0} pixel(s) in X and Y.", cycle));

            if (cycle == 0)
            {
                // Clearing the reference makes the default update store this image and report a
                // zero shift.
                this.rescanReferenceImage = null;
            }

            DcmRescanData data = new DcmRescanData(this.rescanImage, -1, -1, -1, -1);
            this.shift = this.rescanImageUpdate(data);

            if (this.predictive)
            {
                // The coefficient result is discarded; only the call is made.
                this.driftCoefficientsUpdate(new DcmDriftCoefficientParameters(this.shift.X, this.shift.Y, 1.0));
            }

            Logger.Write(string.Format("Patterning with drift correction. Measured shift is {0}/{1} pixels.", this.shift.X, this.shift.Y));

            this.OnDcmOffsetApplied(new DcmOffsetAppliedEventArgs(this.shift, new Point(0, 0)));
        }

        protected virtual void OnDcmOffsetApplied(DcmOffsetAppliedEventArgs dcmOffsetInformation)
        {
            var eventHandler = this.DcmOffsetApplied;
            if (eventHandler != null)
            {
                eventHandler(this, dcmOffsetInformation);
            }
        }
        public bool IsAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Without a reference it stores the image and returns (0,0); otherwise it returns the
        /// aligner's measured shift of the image against that reference.
        /// </summary>
        private Point RescanImageUpdateDefault(DcmRescanData data)
        {
            Point shift;

            if (this.rescanReferenceImage == null)
            {
                this.rescanReferenceImage = data.Image;
                shift = new Point(0.0, 0.0);
            }
            else
            {
                shift = this.myAligner.MeasureImageAlignment(this.rescanReferenceImage, data.Image);
            }

            return shift;
        }

        /// <summary>
        /// Only the constant terms carry the drift; every higher-order term is zero.
        /// </summary>
        private DcmDriftCoefficientsData DriftCoefficientsUpdateDefault(DcmDriftCoefficientParameters parameters)
        {
            return new DcmDriftCoefficientsData
            {
                X0 = parameters.AbsoluteDriftX,
                Y0 = parameters.AbsoluteDriftY,
                X1 = 0.0, 
                X2 = 0.0,
                X3 = 0.0,
                Y1 = 0.0,
                Y2 = 0.0,
                Y3 = 0.0
            };
        }

    }
}
