/*
 * Holds an application name, fixed when the object is built, and a correction factor that starts
 * at 1 and stays writable. The two-argument constructor first runs the one-argument one, then
 * overwrites that default.
 */
using Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Patterning
{
    internal class PatterningApplication : IPatterningApplication
    {
        private string applicationName;
        /// <summary>
        /// A value of 1 is used whenever the one-argument constructor is called.
        /// </summary>
        private double correctionFactor = 1;

        public PatterningApplication(string applicationName)
        {
            this.applicationName = applicationName;
        }

        public PatterningApplication(string applicationName, double correctionFactor)
            : this(applicationName)
        {
            this.correctionFactor = correctionFactor;
        }

        public string ApplicationName
        {
            get { return applicationName; }
        }

        public double CorrectionFactor
        {
            get
            {
                return correctionFactor;
            }
            set
            {
                correctionFactor = value;
            }
        }
    }
}
