/*
 * Runs a patterning engine from the host, mostly on a background task, and records its state and
 * progress events in a shared list so each test can check the order and completion after a plain
 * run, a pause and resume, or an abort. One test adds a circle to an engine picked by index and
 * checks that the engine's pattern list holds it and can be cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Xunit;

namespace Rendario.Applications.SAL.Patterning.Tests
{
    public class PatterningEngineTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets a fresh patterning and an
        /// empty event list.
        /// </summary>
        private readonly IPatterning patterning = Host.CreatePatterning();
        private readonly List<string> events = new List<string>();

        private IPatterningEngine CreateEngine()
        {
            IPatterningEngine engine = this.patterning.PatterningEngine;
            // Each call adds another pair of handlers to the engine the property returns, so a
            // second call would record every event twice.
            engine.StateChanged += (sender, e) => this.Record("state " + e.Value);
            engine.ProgressChanged += (sender, e) => this.Record("progress " + e.Value);
            return engine;
        }

        private void Record(string text)
        {
            // Handlers may fire on the background task while the test thread records "resume", so
            // both writers take this lock.
            lock (this.events)
            {
                this.events.Add(text);
            }
        }

        private Task Run(IPatterningEngine engine)
        {
            // Execute runs on the thread pool so the test thread is free to call Pause or Abort,
            // and an exception from Execute reaches Wait wrapped in an AggregateException.
            return Task.Run(() => engine.Execute(this.patterning.CreatePatternList(), default(PatterningMode)));
        }

        [Fact]
        public void Run_ReportsReadyAndFullProgressWhenItFinishes()
        {
            IPatterningEngine engine = this.CreateEngine();

            engine.Execute(this.patterning.CreatePatternList(), default(PatterningMode));

            Assert.Equal(new[] { "state Ready", "progress 100" }, this.events);
        }

        [Fact]
        public void PausedRun_DoesNotFinishBeforeResume()
        {
            IPatterningEngine engine = this.CreateEngine();
            Task run = this.Run(engine);
            engine.Pause();

            // A run that ignored Pause would report during this wait and put its events before
            // "resume".
            Thread.Sleep(4000);
            this.Record("resume");
            engine.Resume();

            Assert.True(run.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { "resume", "state Ready", "progress 100" }, this.events);
        }

        [Fact]
        public void AbortedRun_Throws_AndTheNextRunFinishes()
        {
            IPatterningEngine engine = this.CreateEngine();
            Task run = this.Run(engine);
            Thread.Sleep(500);
            engine.Abort();

            var error = Assert.Throws<AggregateException>(() => run.Wait(TimeSpan.FromSeconds(10)));
            Assert.IsType<SALPatterningAbortedException>(error.InnerException);
            Assert.True(this.Run(engine).Wait(TimeSpan.FromSeconds(10)));
            // Only one Ready and 100 pair is expected, so the aborted run must report neither.
            Assert.Equal(new[] { "state Ready", "progress 100" }, this.events);
        }

        [Fact]
        public void RunAbortedWhilePaused_Throws_AndTheNextRunIsNotHeld()
        {
            IPatterningEngine engine = this.CreateEngine();
            Task run = this.Run(engine);
            engine.Pause();
            Thread.Sleep(500);
            engine.Abort();

            var error = Assert.Throws<AggregateException>(() => run.Wait(TimeSpan.FromSeconds(10)));
            Assert.IsType<SALPatterningAbortedException>(error.InnerException);
            // A Pause left over from before the abort would hold this run past the timeout and
            // make Wait return false.
            Assert.True(this.Run(engine).Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void Engine_KeepsItsOwnPatternList()
        {
            IPatterningEngine engine = this.patterning.GetPatterningEngineByIndex(1);
            IPattern circle = this.patterning.PatternFactory.CreateCircle(BeamType.FIB, this.patterning.PatterningApplications[0], Host.At(0, 0), new Length(2), new Length(0), new Length(1));

            engine.Add(circle);

            Assert.Equal(new[] { circle }, engine.GetAllPatterns().Cast<IPattern>());
            engine.RemoveAllPatterns();
            Assert.Equal(0, engine.GetAllPatterns().Count);
        }
    }
}
