using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Kentico.CodeUpgrade
{
    /// <summary>Logging listener for <see cref="SolutionUpgrade"/></summary>
    public class SolutionUpgradeListener : ISolutionUpgradeListener
    {
        private readonly List<ISolutionUpgradeListener> mListeners;

        /// <summary>Initializes a new instance of the <see cref="SolutionUpgradeListener"/> class</summary>
        /// <param name="listeners">List of listeners to be used</param>
        public SolutionUpgradeListener(params ISolutionUpgradeListener[] listeners)
        {
            // The params array is copied, so later Add calls do not change the caller's array.
            mListeners = listeners.ToList();
        }

        /// <summary>Adds a new <see cref="ISolutionUpgradeListener"/> to the list of listeners</summary>
        /// <param name="listener"><see cref="ISolutionUpgradeListener"/> to add</param>
        public void Add(ISolutionUpgradeListener listener)
        {
            mListeners.Add(listener);
        }

        /// <summary>Logs messages for each member of the internal <see cref="ISolutionUpgradeListener"/> list</summary>
        /// <param name="instance">Instance to log</param>
        public void Log(IssueInstance instance)
        {
            // Listeners are called in the order added; an exception in one stops the rest.
            mListeners.ForEach(l => l.Log(instance));
        }

        /// <summary>Logs error info about the given exception</summary>
        /// <param name="message">Error message to log</param>
        /// <param name="exception">Exception to log</param>
        public void LogError(string message, Exception exception)
        {
            // Loader exceptions are logged one by one, and the original message is not logged for
            // this case.
            if (exception is ReflectionTypeLoadException typeLoadException)
            {
                LogErrorInternal("Could not load an external dependency. Perhaps Visual Studio or MS Build Tools are not installed?", typeLoadException);

                foreach (var loaderException in typeLoadException.LoaderExceptions)
                {
                    LogErrorInternal("External dependency is missing.", loaderException);
                }

                return;
            }

            // Unlike the type-load case, this falls through, so the original message is logged
            // after the inner exceptions.
            if (exception is AggregateException aggregateException)
            {
                LogErrorInternal("There were multiple errors.", aggregateException);

                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    LogErrorInternal("Unknown error.", innerException);
                }
            }

            LogErrorInternal(message, exception);
        }

        private void LogErrorInternal(string message, Exception exception)
        {
            mListeners.ForEach(l => l.LogError(message, exception));
        }
    }
}
