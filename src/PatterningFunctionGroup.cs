/*
 * Gives callers one entry point into patterning: it builds a shared application manager, passes it
 * to a policy-wrapped pattern factory, and hands out engines, pattern lists, application queries,
 * charge control and settings. Construction stores the microscope first and then calls
 * InitializePatterningFunctionGroup, which must run before the factory, manager or charge control
 * are used. Members tagged SalInterfaceMethod turn any failure into a SALPatterningException, pass
 * it to the SalInterfaceExceptionPolicy and then throw it. Engines are created on every request
 * and are never cached.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Rendario.Applications.SAL.Infrastructure;

namespace Rendario.Applications.SAL.Patterning
{
    public class PatterningFunctionGroup : Rendario.Applications.SAL.Infrastructure.FunctionGroup, Rendario.Applications.SAL.Patterning.IPatterning
    {
        /// <summary>
        /// Created in InitializePatterningFunctionGroup and passed to the factory, so patterns
        /// built by the factory and the application queries below use the same manager instance.
        /// </summary>
        private PatterningApplicationManager patterningApplicationManager;
        private IPatternFactory patternFactory;
        /// <summary>
        /// Created when the object is built, before the constructor body runs, and returned
        /// unchanged by the ISPI property.
        /// </summary>
        private IISPI iSPI = new ISPI(null);
        private IChargeControl chargeControl;
        private PatternSettings patternSettings = new PatternSettings();

        /// <summary>
        /// Sets the microscope before initialising; the engine property and
        /// GetPatterningEngineByIndex pass it to each new engine.
        /// </summary>
        public PatterningFunctionGroup(ISALConfiguration configuration, ISessionInformation sessionInfo, IMicroscope microscope)
            : base(configuration, sessionInfo)
        {
            this.microscopeParent = microscope;
            InitializePatterningFunctionGroup(configuration, sessionInfo, microscope);
        }

        /// <summary>
        /// Public, so calling it again replaces the manager, the factory and the charge control
        /// with new instances, and the microscope argument is not used here.
        /// </summary>
        public void InitializePatterningFunctionGroup(ISALConfiguration configuration, ISessionInformation sessionInfo, IMicroscope microscope)
        {
            this.patterningApplicationManager = new PatterningApplicationManager();
            // PolicyInjection.Create builds the factory behind an interception proxy, so handlers
            // bound to tags such as SalInterfaceMethod can run around its interface calls; the
            // manager and session go to its constructor.
            this.patternFactory = Microsoft.Practices.EnterpriseLibrary.PolicyInjection.PolicyInjection.Create<PatternFactory, IPatternFactory>(this.patterningApplicationManager, sessionInfo);
            this.chargeControl = new ChargeControl(sessionInfo);
        }

        #region IPatterning Members
		
        /// <summary>
        /// Each read builds a new engine, so two reads give two different objects; a caller that
        /// needs one engine must keep the reference.
        /// </summary>
        public IPatterningEngine PatterningEngine
        {
	         get { return Microsoft.Practices.EnterpriseLibrary.PolicyInjection.PolicyInjection.Create<PatterningEngine, IPatterningEngine>(this.microscopeParent, this.Configuration, this.patternFactory); }
        }
        /// <summary>
        /// Same as PatterningEngine but also passes index to the engine; the range it accepts is
        /// decided by the engine.
        /// </summary>
        public IPatterningEngine GetPatterningEngineByIndex(int index)
        {
            return Microsoft.Practices.EnterpriseLibrary.PolicyInjection.PolicyInjection.Create<PatterningEngine, IPatterningEngine>(this.microscopeParent, this.Configuration, this.patternFactory, index);
        }

        public IPatternFactory PatternFactory
        {
            get { return this.patternFactory; }
        }

        /// <summary>
        /// Every call returns a new empty list wrapped by policy injection; the exception is thrown
        /// after HandleException whatever that call returns.
        /// </summary>
        [Microsoft.Practices.EnterpriseLibrary.PolicyInjection.TagAttribute("SalInterfaceMethod")]
        public IPatternList CreatePatternList()
        {
            try
            {
                return Microsoft.Practices.EnterpriseLibrary.PolicyInjection.PolicyInjection.Create<PatternList, IPatternList>();
            }
            catch (Exception ex)
            {
                var error = new SALPatterningException("Cannot create pattern list", ex);
                Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                throw error;
            }
        }

        /// <summary>
        /// The list comes from the shared manager; failures follow the same wrap, handle and throw
        /// sequence as CreatePatternList.
        /// </summary>
        [Microsoft.Practices.EnterpriseLibrary.PolicyInjection.TagAttribute("SalInterfaceMethod")]
        public IList<IPatterningApplication> PatterningApplications
        {
            get
            {
                try
                {
                    return this.patterningApplicationManager.GetPatterningApplications();
                }
                catch (Exception ex)
                {
                    var error = new SALPatterningException("Cannot get patterning applications", ex);
                    Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                    throw error;
                }
            }
        }

        [Microsoft.Practices.EnterpriseLibrary.PolicyInjection.TagAttribute("SalInterfaceMethod")]
        public IPatterningApplication GetPatterningApplicationByName(string applicationName)
        {
            try
            {
                return this.patterningApplicationManager.GetPatterningApplicationByName(applicationName);
            }
            catch (Exception ex)
            {
                var error = new SALPatterningException("Cannot get patterning application by name", ex);
                Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                throw error;
            }
        }
		
        /// <summary>
        /// Passes the name and correction factor straight to the manager and returns its dictionary
        /// unchanged.
        /// </summary>
        [Microsoft.Practices.EnterpriseLibrary.PolicyInjection.TagAttribute("SalInterfaceMethod")]
        public Dictionary<string, double> SetApplicationFileDepoRate(string applicationName, double correctionFactor)
        {
            try
            {
                return this.patterningApplicationManager.SetApplicationFileDepoRate(applicationName, correctionFactor);
            }
            catch (Exception ex)
            {
                var error = new SALPatterningException("Cannot set given correctionFactor to the patterning application", ex);
                Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                throw error;
            }
        }
        
        [Microsoft.Practices.EnterpriseLibrary.PolicyInjection.TagAttribute("SalInterfaceMethod")]
        public double GetApplicationFileDepoRate(string applicationName)
        {
            try
            {
                return this.patterningApplicationManager.GetApplicationFileDepoRate(applicationName);
            }
            catch (Exception ex)
            {
                // The requested name is appended to the message; a null name appends empty text.
                var error = new SALPatterningException("Cannot get the deposition normalization factor with the given patterning application: " + applicationName, ex);
                Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                throw error;
            }
        } 

        /// <summary>
        /// Returns the instance made by InitializePatterningFunctionGroup; calling that method
        /// again replaces it.
        /// </summary>
        public IChargeControl ChargeControl
        {
            get { return this.chargeControl; }
        }

        /// <summary>
        /// One settings object is created with this group, so a beam current type set through it is
        /// seen by every later reader.
        /// </summary>
        public IPatternSettings PatternSettings
        {
            get { return this.patternSettings; }
        }

        public IISPI ISPI
        {
            get { return this.iSPI; }
        }
        #endregion

    }
}
