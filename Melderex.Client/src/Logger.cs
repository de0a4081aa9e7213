/*
 * Static helpers that send debug messages and exception details to a remote logging service. Each
 * entry is tagged with the first calling type outside the logger. Any failure while logging is
 * swallowed, so callers never need to guard their log calls.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Melderex.Ria;

namespace Melderex.Client
{
    public static class Logger
    {
        private static readonly string ClassName = typeof(Logger).FullName;

        private static readonly LoggerDomainContext LoggerContext = new LoggerDomainContext();

        public static void LogDebug(string message)
        {
            try { LoggerContext.LogDebug(message, GetCallingClass()); }
            catch { }
        }

        public static void LogError(Exception exception)
        {
            // A null argument is logged as an ArgumentNullException instead, so the service still
            // receives a message and a type.
            if (exception == null) exception = new ArgumentNullException("exception");

            try
            {
                var innerException = exception.InnerException != null ? exception.InnerException.ToString() : "";
                LoggerContext.LogError(exception.Message, GetCallingClass(), exception.GetType().ToString(), innerException, exception.StackTrace);
            }
            catch { }
        }

        /// <summary>
        /// Scans frames from the innermost outward and returns the first declaring type whose name
        /// does not start with this class's full name. The prefix test also skips types nested in
        /// Logger, and the method returns null if no such frame exists.
        /// </summary>
        private static string GetCallingClass()
        {
            var stackTrace = new StackTrace();

            // skip the logger's own frames
            for (var i = 0; i < stackTrace.FrameCount; i++)
            {
                var className = GetClassName(stackTrace.GetFrame(i));
                if (!className.StartsWith(ClassName))
                    return className;
            }

            return null;
        }

        private static string GetClassName(StackFrame frame)
        {
            var declaringType = frame.GetMethod().DeclaringType;
            if (declaringType == null)
                return "Unknown";
            return declaringType.ToString();
        }
    }
}
