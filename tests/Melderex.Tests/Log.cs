using System;
using System.IO;
using System.Linq;
using Xunit;

// The tests share static state (the log4net configuration, the console, the permission cache).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melderex.Tests
{
	/// <summary>
	/// Configures logging with the log4net.config that ships with the core library and keeps what
	/// its console appender writes.
	/// </summary>
	static class Log
	{
		static readonly StringWriter Output = new StringWriter();

		static Log()
		{
			Console.SetOut(Output);
			Logger.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"));
		}

		public static int Mark()
		{
			return Output.GetStringBuilder().Length;
		}

		public static string[] Since(int mark)
		{
			return Output.ToString().Substring(mark).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
