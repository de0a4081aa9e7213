using System;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Util;

namespace Melderex
{
	/// <summary>
	/// Logging
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// The name of this class for the purposes of building a stacktrace.
		/// </summary>
		static readonly string ClassName = typeof(Logger).FullName;

		/// <summary>
		/// Initializes logging
		/// </summary>
		public static void Initialize()
		{
			// Reads log4net settings from the application's config file.
			XmlConfigurator.Configure();
		}

		/// <summary>
		/// Initializes and watches logging
		/// </summary>
		/// <param name="fileName">Name of the config file. E.g. log.config</param>
		public static void Initialize(string fileName)
		{
			// Configuration is reloaded whenever the named file changes; a relative name resolves
			// against the process's current directory.
			XmlConfigurator.ConfigureAndWatch(new FileInfo(fileName));
		}

		/// <summary>
		/// Logs to debug
		/// </summary>
		/// <param name="message">Message to output to debug file</param>
		public static void Debug(string message)
		{
			Debug(message, GetCallingClass());
		}

		/// <summary>
		/// Logs to debug
		/// </summary>
		/// <param name="message">Message to output to debug file</param>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		public static void Debug(string message, string className)
		{
			LogMessage(className, message, EventLevel.Debug);
		}

		/// <summary>
		/// Logs info
		/// </summary>
		/// <param name="message">Message to write to Info log file</param>
		public static void Info(string message)
		{
			Info(message, GetCallingClass());
		}

		/// <summary>
		/// Logs info
		/// </summary>
		/// <param name="message">Message to write to Info log file</param>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		public static void Info(string message, string className)
		{
			LogMessage(className, message, EventLevel.Info);
		}

		/// <summary>
		/// Logs a warning
		/// </summary>
		/// <param name="message">Message to write to Warn log file</param>
		public static void Warn(string message)
		{
			Warn(message, GetCallingClass());
		}

		/// <summary>
		/// Logs a warning
		/// </summary>
		/// <param name="message">Message to write to Warn log file</param>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		public static void Warn(string message, string className)
		{
			LogMessage(className, message, EventLevel.Warn);
		}

		/// <summary>
		/// Logs an error
		/// </summary>
		/// <param name="e">Exception to log to the error file</param>
		public static void Error(Exception e)
		{
			// An exception with no inner exception logs an empty string rather than null.
			var innerException = e.InnerException != null ? e.InnerException.ToString() : "";
			Error(e.Message, GetCallingClass(), e.GetType().ToString(), innerException, e.StackTrace);
		}

		/// <summary>
		/// Logs an error
		/// </summary>
		/// <param name="message">Message to write to Error log file</param>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		/// <param name="errorType">Name of the error.</param>
		/// <param name="innerException">Inner exception of the error</param>
		/// <param name="stackTrace">StackTrace of the error</param>
		public static void Error(string message, string className, string errorType, string innerException, string stackTrace)
		{
			LogException(message, className, errorType, innerException, stackTrace, EventLevel.Error);
		}

		/// <summary>
		/// Logs a fatal application error
		/// </summary>
		/// <param name="e">Error to log to the fatal error log file</param>
		public static void Fatal(Exception e)
		{
			var innerException = e.InnerException != null ? e.InnerException.ToString() : "";
			Fatal(e.Message, GetCallingClass(), e.GetType().ToString(), innerException, e.StackTrace);
		}

		/// <summary>
		/// Logs a fatal application error
		/// </summary>
		/// <param name="message">Message to write to fatal error log file</param>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		/// <param name="errorType">Name of the error.</param>
		/// <param name="innerException">Inner exception of the error</param>
		/// <param name="stackTrace">StackTrace of the error</param>
		public static void Fatal(string message, string className, string errorType, string innerException, string stackTrace)
		{
			LogException(message, className, errorType, innerException, stackTrace, EventLevel.Fatal);
		}

		/// <summary>
		/// Gets the logger for the calling class
		/// </summary>
		/// <param name="className">Name of class that is calling the logger so the new log file is named correctly</param>
		/// <returns>Logger for the named className</returns>
		private static ILog GetLogger(string className)
		{
			return LogManager.GetLogger(className);
		}

		/// <summary>
		/// Gets class that is logging so that it can be added into the message.
		/// </summary>
		/// <returns></returns>
		private static string GetCallingClass()
		{
			// Walks frames from the innermost outward and skips every frame whose declaring type
			// starts with this class's full name, so the first frame outside Logger names the
			// caller. Nested types of Logger also match the prefix and are skipped.
			var st = new StackTrace();
			for (var f = 0; f < st.FrameCount; f++)
			{
				var cName = GetClassName(st.GetFrame(f));
				if (!cName.StartsWith(ClassName))
				{
					return cName;
				}
			}
			// Reached only when every frame belongs to Logger; a null class name makes LogMessage
			// drop the message.
			return null;
		}

		/// <summary>
		/// Gets the class name the logger is using.
		/// </summary>
		/// <param name="frame"></param>
		/// <returns></returns>
		private static string GetClassName(StackFrame frame)
		{
			var cType = frame.GetMethod().DeclaringType;
			// Dynamic methods and some runtime frames have no declaring type.
			if (cType == null) return "Unknown";

			return cType.ToString();
		}

		/// <summary>
		/// Handles the logging of exceptions (errors and fatal application errors).
		/// Called by Error and Fatal.
		/// </summary>
		/// <param name="message">Message to write to fatal error log file</param>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		/// <param name="errorType">Name of the error.</param>
		/// <param name="innerException">Inner exception of the error</param>
		/// <param name="stackTrace">StackTrace of the error</param>
		/// <param name="eventLevel">Is this a warning, application fatal error, etc</param>
		private static void LogException(string message, string className, string errorType, string innerException, string stackTrace, EventLevel eventLevel)
		{
			// These thread-context properties are read by the log4net layout for this one event
			// and removed again once it is logged or dropped.
			ThreadContext.Properties["errorType"] = errorType;
			ThreadContext.Properties["innerException"] = innerException;
			ThreadContext.Properties["stackTrace"] = stackTrace;

			LogMessage(className, message, eventLevel);

			ThreadContext.Properties.Remove("errorType");
			ThreadContext.Properties.Remove("innerException");
			ThreadContext.Properties.Remove("stackTrace");
		}

		/// <summary>
		/// Handles the actual logging.
		/// </summary>
		/// <param name="className">Name of the class that logs. E.g.: ctl :  Utilities.cs, or InAllLogs.cs</param>
		/// <param name="message">Message to write to fatal error log file</param>
		/// <param name="eventLevel">Is this a warning, application fatal error, etc</param>
		private static void LogMessage(string className, string message, EventLevel eventLevel)
		{
			// Empty messages and unknown callers are dropped silently.
			if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(className)) return;

			var log = GetLogger(className);

			switch (eventLevel)
			{
				case EventLevel.Debug:
					// The level check avoids the cost of XmlSafe when the level is off in the
					// configuration.
					if (log.IsDebugEnabled) log.Debug(XmlSafe(message));
					break;
				case EventLevel.Info:
					if (log.IsInfoEnabled) log.Info(XmlSafe(message));
					break;
				case EventLevel.Warn:
					if (log.IsWarnEnabled) log.Warn(XmlSafe(message));
					break;
				case EventLevel.Error:
					if (log.IsErrorEnabled) log.Error(XmlSafe(message));
					break;
				case EventLevel.Fatal:
					if (log.IsFatalEnabled) log.Fatal(XmlSafe(message));
					break;
			}
		}

		private static string XmlSafe(string message)
		{
			// Carriage returns are removed and line feeds become spaces, so "a\r\nb" is logged as
			// "a b" and each event stays on one line.
			return message.Replace("\r", "").Replace("\n", " ");
		}

		public enum EventLevel
		{
			Debug,
			Info,
			Warn,
			Error,
			Fatal
		}
	}
}
