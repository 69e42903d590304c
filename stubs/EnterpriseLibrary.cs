// Stand-in for Microsoft Enterprise Library (exception handling, policy injection, logging), which
// no registry here serves: only the members that the patterning code calls.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        /// <summary>
        /// Writes the message to the console.
        /// </summary>
        public static void Write(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    public static class ExceptionPolicy
    {
        /// <summary>
        /// Logs the exception under the policy name and returns true: the caller rethrows.
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            Logger.Write(string.Format("{0}: {1}", policyName, exceptionToHandle));
            return true;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.PolicyInjection
{
    /// <summary>
    /// Marks a member for the handlers of a policy; no handlers are configured offline.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class TagAttribute : Attribute
    {
        public TagAttribute(string tag)
        {
        }
    }

    public static class PolicyInjection
    {
        /// <summary>
        /// Builds a TObject with the given constructor arguments and hands it back as TInterface.
        /// No handlers are configured, so there is nothing to intercept.
        /// </summary>
        public static TInterface Create<TObject, TInterface>(params object[] args)
        {
            return (TInterface)Activator.CreateInstance(typeof(TObject), args);
        }
    }
}
