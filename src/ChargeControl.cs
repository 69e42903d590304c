/*
 * Reports charge control as unavailable. IsAvailable returns false, and reading or writing Enabled
 * or reading Name throws ChargeControlNotSupportedException, so no member keeps any state.
 */
using Rendario.Applications.SAL.Infrastructure;

namespace Rendario.Applications.SAL.Patterning
{
    class ChargeControl : IChargeControl, IIsAvailable
    {
        #region public constructors

        /// <summary>
        /// The session argument is accepted but not stored.
        /// </summary>
        public ChargeControl(ISessionInformation sessionInformation)
        {
        }

        #endregion

        #region public propeties
        public bool IsAvailable
        {
            // Returning false lets a caller learn that Enabled and Name will throw without
            // catching an exception.
            get { return false; }
        }

        /// <summary>
        /// IChargeControl: gets or sets Enabled state
        /// </summary>
        public bool Enabled
        {
            get
            {
                throw new ChargeControlNotSupportedException();
            }
            set
            {
                throw new ChargeControlNotSupportedException();
            }
        }

        /// <summary>
        /// IChargeControl: return Charge Control option name
        /// </summary>
        public string Name
        {
            get
            {
                throw new ChargeControlNotSupportedException();
            }
        }
        #endregion
    }
}
