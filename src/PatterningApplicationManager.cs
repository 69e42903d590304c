using System.Collections.Generic;

using Rendario.Applications.SAL.Infrastructure;

using BeamType = Rendario.Common.Metadata.BeamType;

namespace Rendario.Applications.SAL.Patterning
{
    /// <summary>
    /// SAL.im Patterning Application Manager
    /// </summary>
    internal class PatterningApplicationManager
    {
        private readonly Dictionary<string, double> correctionFactors = new Dictionary<string, double>();

        public PatterningApplicationManager()
        {
        }

        public Dictionary<string, double> SetApplicationFileDepoRate(
            string applicationName,
            double correctionFactor)

        {
            // The look-up refuses an application that is not configured.
            GetPatterningApplicationByName(applicationName);
            correctionFactors[applicationName] = correctionFactor;
            return new Dictionary<string, double>(correctionFactors);
        }

        public double GetApplicationFileDepoRate(string applicationName)
                       
        {
            return GetPatterningApplicationByName(applicationName).CorrectionFactor;
        }

        /// <summary>
        /// Gets the patterning applications listed in the offline configuration
        /// </summary>
        public IPatterningApplication[] GetPatterningApplications()
        {
            // The configuration is read again on every call, so each call returns newly created
            // application objects in the configured file-name order.
            List<string> fileNames = OffLineSalConfigurationSingleton.GetConfiguration().PatterningApplicationFileNames;
            // An empty file-name list gives an empty array, never null.
            IPatterningApplication[] applications = new IPatterningApplication[fileNames.Count];

            for (int index = 0; index < fileNames.Count; index++)
            {
                // Each entry is built from its file name and stored correction factor; no file
                // content is checked here.
                applications[index] = new PatterningApplication(fileNames[index], GetCorrectionFactor(fileNames[index]));
            }

            return applications;
        }

        /// <summary>
        /// Gets the patterning application with the given name
        /// </summary>
        public IPatterningApplication GetPatterningApplicationByName(string applicationName)
        {
            // A negative index means not found; zero and above count as a match.
            int index = FindPatternApplicationByName(applicationName);

            if (index < 0)
            {
                string message = string.Format("Application '{0}' not found", applicationName);
                // Callers get a SALPatterningException rather than null when the name is not
                // matched.
                throw new SALPatterningException(message);
            }

            // A new instance is returned on each call, so two lookups of the same name are never
            // the same reference.
            return new PatterningApplication(applicationName, GetCorrectionFactor(applicationName));
        }

        private int FindPatternApplicationByName(string applicationName)
        {
            return OffLineSalConfigurationSingleton.GetConfiguration().PatterningApplicationFileNames.IndexOf(applicationName);
        }

        /// <summary>
        /// The stored correction factor, or 1.0 where none was set.
        /// </summary>
        private double GetCorrectionFactor(string applicationName)
        {
            double correctionFactor;
            return correctionFactors.TryGetValue(applicationName, out correctionFactor) ? correctionFactor : 1.0;
        }
    }
}
