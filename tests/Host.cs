using Rendario.Applications.SAL.Infrastructure;
using Rendario.Common.Quantities;

namespace Rendario.Applications.SAL.Patterning.Tests
{
    /// <summary>
    /// Does the host's part as the example does: the offline configuration and microscope.
    /// </summary>
    internal static class Host
    {
        public static IPatterning CreatePatterning()
        {
            return new PatterningFunctionGroup(OffLineSalConfigurationSingleton.GetConfiguration(), null, new OffLineMicroscope());
        }

        public static Point<Length> At(double x, double y)
        {
            return new Point<Length>(new Length(x), new Length(y));
        }
    }
}
