// Stand-in for the scripting layer's infrastructure (function groups, object model, offline
// configuration, the SAL exceptions) and for the offline microscope, a device that is not rebuilt
// here: only the members that the patterning code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Rendario.Applications.SAL
{
    public class SALPatterningException : Exception
    {
        public SALPatterningException() { }

        public SALPatterningException(string message) : base(message) { }

        public SALPatterningException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class SALPatterningAbortedException : SALPatterningException
    {
        public SALPatterningAbortedException() : base("Patterning aborted") { }
    }

    public class ChargeControlNotSupportedException : NotSupportedException
    {
        public ChargeControlNotSupportedException() : base("Charge control is not supported offline") { }
    }
}

namespace Rendario.Applications.SAL.GasInjection
{
    public interface IGasDutyCycles
    {
    }
}

namespace Rendario.Applications.SAL.Infrastructure
{
    using Rendario.Applications.SAL.Imaging;

    public interface ISessionInformation
    {
    }

    public interface ISALConfiguration
    {
    }

    public interface IIsAvailable
    {
        bool IsAvailable { get; }
    }

    public interface IMicroscope
    {
        IImaging Imaging { get; }
    }

    /// <summary>
    /// The offline microscope: a plain stand-in for the instrument that only hands out its imaging.
    /// </summary>
    public class OffLineMicroscope : IMicroscope
    {
        private readonly IImaging imaging = new OffLineImaging();

        public IImaging Imaging
        {
            get { return this.imaging; }
        }
    }

    public abstract class FunctionGroup
    {
        protected IMicroscope microscopeParent;
        private readonly ISALConfiguration configuration;

        protected FunctionGroup(ISALConfiguration configuration, ISessionInformation sessionInfo)
        {
            this.configuration = configuration;
        }

        public ISALConfiguration Configuration
        {
            get { return this.configuration; }
        }
    }

    /// <summary>
    /// An object of the instrument's object model; the offline instrument has every path.
    /// </summary>
    public abstract class ObjectModelObject : IIsAvailable
    {
        protected ObjectModelObject(ISessionInformation session, string path)
        {
        }

        public bool IsAvailable
        {
            get { return true; }
        }
    }

    /// <summary>
    /// The offline configuration, read once from OffLineSalConfiguration.txt beside the program:
    /// one patterning application name a line.
    /// </summary>
    public sealed class OffLineSalConfigurationSingleton : ISALConfiguration
    {
        private const string FileName = "OffLineSalConfiguration.txt";
        private static readonly Lazy<OffLineSalConfigurationSingleton> Instance = new Lazy<OffLineSalConfigurationSingleton>(() => new OffLineSalConfigurationSingleton());
        private readonly List<string> patterningApplicationFileNames;

        private OffLineSalConfigurationSingleton()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            this.patterningApplicationFileNames = File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
        }

        public static OffLineSalConfigurationSingleton GetConfiguration()
        {
            return Instance.Value;
        }

        public List<string> PatterningApplicationFileNames
        {
            get { return this.patterningApplicationFileNames; }
        }
    }
}
