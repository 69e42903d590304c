/*
 * Keeps an on/off flag in memory behind IsEnabled, while the ObjectModelObject base receives the
 * session and a fixed object path. Reads return the stored flag. A write is stored only while the
 * inherited IsAvailable is true. Otherwise it throws SALPatterningException.
 */
using System;
using Rendario.Applications.SAL.Infrastructure;

namespace Rendario.Applications.SAL.Patterning
{
    class ISPI : ObjectModelObject, IISPI
    {
        #region private fields
        /// <summary>
        /// Starts as false, so IsEnabled reads false until a write succeeds.
        /// </summary>
        private bool iSPIEnabled; // iSPI on/off status
        #endregion

        #region public constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ISPI(ISessionInformation session)
            : base(session, "Instrument.Patterning.InterlacedSPIMode.Control")
        {
            // No AdditionalEasyIce calls
        }
        #endregion

        #region public properties
        /// <summary>
        /// IISPI: gets or sets iSPI on/off status
        /// </summary>
        /// <returns>bool (On/Off)</returns>
        public bool IsEnabled
        {
            get
            {
                try
                {
                    return iSPIEnabled;
                }
                catch (Exception e)
                {
                    throw new SALPatterningException("Cannot get iSPI on/off status value", e);
                }
            }
            set
            {
                 // IsAvailable is inherited from ObjectModelObject, so whether a write is accepted
                 // depends on the base class's state at the time of the call.
                 if (IsAvailable)
                 {
                     try
                     {
                         iSPIEnabled = value;
                     }
                     catch (Exception e)
                     {
                         throw new SALPatterningException("Cannot set iSPI on/off status value", e);
                     }
                 }
                 else
                 {
                     // This exception has no inner exception, and the earlier flag value is kept.
                     throw new SALPatterningException("Cannot set iSPI on/off status value");
                 }
            }
        }
        #endregion
    }
}
