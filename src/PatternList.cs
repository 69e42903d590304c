using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.PolicyInjection;
namespace Rendario.Applications.SAL.Patterning
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// almost a list of patterns
    /// </summary>
    internal class PatternList : IPatternList
    {
        /// <summary>
        /// Internal list of all registerd patterns.
        /// </summary>
        internal List<IPattern> patterns = new List<IPattern>();

        /// <summary>
        /// Adds the pattern.
        /// </summary>
        /// <param name="pattern">The new pattern.</param>
        [Tag("SalInterfaceMethod")]
        public void Add(IPattern pattern)
        {
            try
            {
                // Locks on the list instance itself, so outside code locking the same object also
                // blocks Add and RemoveAll.
                lock (this)
                {
                    this.patterns.Add(pattern);
                }
            }
            catch (Exception ex)
            {
                var error = new SALPatterningException("Cannot add pattern to collection", ex);
                ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                throw error;
            }
        }

        /// <summary>
        /// Removes all.
        /// </summary>
        [Tag("SalInterfaceMethod")]
        public void RemoveAll()
        {
            try
            {
                lock (this)
                {
                    this.patterns.Clear();
                }
            }
            catch (Exception ex)
            {
                var error = new SALPatterningException("Cannot remove all patterns from pattern collection", ex);
                ExceptionPolicy.HandleException(error, "SalInterfaceExceptionPolicy");
                throw error;
            }
        }

        /// <summary>
        /// How many patterns are in this list or collection
        /// </summary>
        public int Count
        {
            // Read without the lock, so the value may already be out of date while another thread
            // adds or clears.
            get { return this.patterns.Count; }
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>A valid <see cref="IEnumerator"/> object.</returns>
        public IEnumerator GetEnumerator() 
        {
           // The enumerator is not locked; adding or clearing while it is in use makes the next
           // MoveNext throw.
           return this.patterns.GetEnumerator();
        }
    }
}
#pragma warning restore 1591
