/*
 * Keeps an in-memory pattern list and runs patterning as a blocking loop driven by flags. Both
 * Execute overloads call Exec on the caller's thread: ten steps of 300 ms, each optionally
 * rescanning for drift correction, checking for abort and waiting while paused. Pause, TryPause,
 * Resume, TryResume and Abort only set or clear flags, so they affect a run only when they are
 * called from another thread while Exec is looping. A finished run raises StateChanged and then
 * ProgressChanged; an aborted run clears every flag and throws. State is computed from the same
 * flags.
 */
using System;
using System.Threading;
using Rendario.Applications.SAL.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.PolicyInjection;

namespace Rendario.Applications.SAL.Patterning
{
	internal class PatterningEngine : IPatterningEngine
	{
        #region Fields ***************************************************

        /// <summary>
        /// Quad index used by the three-argument constructor and passed on to drift correction.
        /// </summary>
        private const int DefaultQuadIndex = 0;

        private readonly ISALConfiguration configuration;
        private readonly IPatternFactory patternFactory;
        private readonly PatterningWithDriftCorrection patterningWithDriftCorrection;
        /// <summary>
        /// Add, GetAllPatterns and RemoveAllPatterns all work on this one list; GetAllPatterns
        /// returns this same object, so later additions or removals show through a reference the
        /// caller already holds.
        /// </summary>
        private readonly PatternList patternList = new PatternList();

        /// <summary>
        /// isPaused is set by Pause and cleared by Resume, and isTryPaused is set by TryPause and
        /// cleared by TryResume; either one holds a run. isAborted is only acted on inside Exec, so
        /// an Abort issued with no run in progress stays set and ends the next run at the check
        /// after its first step.
        /// </summary>
        private bool isPaused = false;
        private bool isAborted = false;
        private bool isTryPaused = false;
        private bool execute = false;
        private PatterningMode mode;

        #endregion Fields

        #region Constructors *********************************************

        public PatterningEngine(IMicroscope microscope, ISALConfiguration configuration, IPatternFactory patternFactory)
            : this(microscope, configuration, patternFactory, DefaultQuadIndex)
        { }

        public PatterningEngine(IMicroscope microscope, ISALConfiguration configuration, IPatternFactory patternFactory, int quadIndex)
        {
            this.configuration = configuration;
            this.patternFactory = patternFactory;
            // Only the microscope's Imaging object is kept; the microscope itself is not stored.
            patterningWithDriftCorrection = new PatterningWithDriftCorrection(microscope.Imaging, quadIndex);
        }

        #endregion Constructors

        #region Methods **************************************************

        #region IPatterningEngine Members

        #region Events ***************************************************

        public event EventHandler<Rendario.EventArgs<PatterningEngineState>> StateChanged;
        private void RaiseStateChanged()
        {
            // Raised with ProgressChanged when a run finishes: the Ready state and 100 percent
            // progress.
            if (StateChanged != null)
                StateChanged(this, new Rendario.EventArgs<PatterningEngineState>(PatterningEngineState.Ready));
        }

        public event EventHandler<Rendario.EventArgs<int>> ProgressChanged;
        /// <summary>
        /// Always reports 100, because it is raised only once a run has completed all its steps.
        /// </summary>
        private void RaiseProgressChanged()
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new Rendario.EventArgs<int>(100));
        }

        #endregion Events

        #region InterfaceMethods *****************************************

        [Tag("SalInterfaceMethod")]
        public IPatterningWithDriftCorrection DriftCorrectedMilling
        {
            // Returns the single instance created in the constructor; its Enabled flag decides
            // whether Exec rescans at each step.
            get { return patterningWithDriftCorrection; }
        }

        [Tag("SalInterfaceMethod")]
        public void Add(IPattern pattern)
        {
            patternList.Add(pattern);
        }

        [Tag("SalInterfaceMethod")]
        public IPatternList GetAllPatterns()
        {
            return patternList;
        }

        [Tag("SalInterfaceMethod")]
        public void RemoveAllPatterns()
        {
            patternList.RemoveAll();
        }

        public void Execute(IPatternList patterningCollection, PatterningMode patterningMode, bool preservePatternList)
        {
            Exec();
        }

        [Tag("SalInterfaceMethod")]
        public void Execute(IPatternList patternList, PatterningMode patterningMode)
        {
            Exec();
        }

        /// <summary>
        /// Without pauses a run takes about ten times 300 ms, roughly three seconds plus any rescan
        /// time, before the completion events fire. The caller's thread is blocked for all of it.
        /// </summary>
        private void Exec()
        {
            execute = true;
            
            // The step count is fixed at ten, whatever patterns are in the list.
            for (int i = 0; i != 10; i++)
            {
                System.Threading.Thread.Sleep(300);
                if (patterningWithDriftCorrection.Enabled)
                {
                    // The step index, 0 to 9, is passed so the rescan knows which pass of the run
                    // it belongs to.
                    patterningWithDriftCorrection.RescanImage(i);
                }
                // Abort is checked once per step, after the sleep and the rescan, so it can take
                // effect up to a full step after Abort is called.
                if (isAborted)
                {
                    var aborted = new SALPatterningAbortedException();
                    ExceptionPolicy.HandleException(aborted, "SalInterfaceExceptionPolicy");
                    // An aborted run leaves the engine ready: no run, abort or pause flag stays set.
                    execute = isAborted = isPaused = isTryPaused = false;
                    throw aborted;
                }
                // A run continues only when both pause flags are clear, so Resume alone does not
                // release a run held by TryPause.
                while (isPaused || isTryPaused)
                {
                    System.Threading.Thread.Sleep(300);
                    // Abort is still polled every 300 ms while paused, so a paused run can be
                    // aborted without resuming it first.
                    if (isAborted)
                    {
                        var aborted = new SALPatterningAbortedException();
                        ExceptionPolicy.HandleException(aborted, "SalInterfaceExceptionPolicy");
                        execute = isAborted = isPaused = isTryPaused = false;
                        throw aborted;
                    }
                }
            }
            // execute is cleared before the events are raised, so a handler that reads State sees
            // Ready.
            execute = false;
            RaiseStateChanged();
            RaiseProgressChanged();
        }

        [Tag("SalInterfaceMethod")]
        public void Pause()
        {
            try
            {
                // Takes effect at the end of the current step, when Exec reaches its pause loop.
                isPaused = true;
            }
            catch (Exception ex)
            {
                SALPatterningException exception = new SALPatterningException("Cannot pause patterning", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public bool TryPause()
        {
            // Always succeeds and returns true; the hold begins at the end of the current step.
            isTryPaused = true;
            return true;
        }

        [Tag("SalInterfaceMethod")]
        public void Resume()
        {
            try
            {
                // Clears only the flag set by Pause; a hold set by TryPause stays in place until
                // TryResume.
                isPaused = false;
            }
            catch (Exception ex)
            {
                SALPatterningException exception = new SALPatterningException("Cannot resume patterning", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public bool TryResume()
        {
            // Always returns true; it clears only the flag set by TryPause.
            isTryPaused = false;
            return true;
        }

        [Tag("SalInterfaceMethod")]
        public void Abort()
        {
            try
            {
                // The running loop sees this at its next abort check, then throws
                // SALPatterningAbortedException on the thread that called Execute.
                isAborted = true;
            }
            catch (Exception ex)
            {
                SALPatterningException exception = new SALPatterningException("Cannot abort patterning", ex);
                ExceptionPolicy.HandleException(exception, "SalInterfaceExceptionPolicy");
                throw exception;
            }
        }

        [Tag("SalInterfaceMethod")]
        public PatterningMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        #endregion InterfaceMethods

        #region NotInterfaceMethods **************************************

        /// <summary>
        /// State is derived from the flags. A run held by Pause or TryPause reports Paused.
        /// </summary>
        public PatterningEngineState State
        {
            get
            {
                // Outside a run the result is Ready whatever the flags say; for example, Pause
                // called before Execute still reports Ready. The Running branch is reached only
                // when execute is true and both pause flags are false.
                if (execute && (isPaused || isTryPaused))
                    return PatterningEngineState.Paused;
                else if (execute && !isPaused)
                    return PatterningEngineState.Running;
                else
                    return PatterningEngineState.Ready;
            }
        }

        public void DoStartPatterning(IPatternList patternList, PatterningMode patterningMode)
        {
        }

        public void DoPausePatterning()
        {
        }

        public void DoResumePatterning()
        {
        }

        public void DoAbortPatterning()
        {
        }

        public IPattern UpdatePatternParameters(IPattern update, IPattern patternWithUpdatedValues)
        {
            return update;
        }

        #endregion NotInterfaceMethods

        #endregion IPatterningEngine Members

        #endregion Methods
	}
}
