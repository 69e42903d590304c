/*
 * Stores the ion beam current type used for patterning in a single field and reports itself as
 * available unconditionally; setting the type triggers no other action.
 */
namespace Rendario.Applications.SAL.Patterning
{
    using Rendario.Applications.SAL.Infrastructure;
    internal class PatternSettings : IPatternSettings, IIsAvailable
    {
        #region IPatternSettings Members

        UsedBeamCurrentType beamCurrentType;
        public UsedBeamCurrentType UsedIonBeamCurrentType
        {
            get
            {
                return beamCurrentType;
            }
            set
            {
                beamCurrentType = value;
            }
        }

        #endregion

        #region IIsAvailable Members

        public bool IsAvailable
        {
            // Hard-coded; no condition is checked.
            get { return true; }
        }

        #endregion

    }
}
