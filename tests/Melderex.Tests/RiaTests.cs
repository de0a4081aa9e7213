/*
 * Tests the logging and security domain services through their domain contexts, with each test
 * starting from empty permissions. The contexts' operations finish before they return, so a test
 * reads the result and its callback's effect at once.
 */
using System;
using System.ServiceModel.DomainServices.Server;
using Melderex.Ria;
using Melderex.Security;
using Xunit;

namespace Melderex.Tests
{
	/// <summary>
	/// The domain services, reached as a client reaches them: through the domain contexts and the
	/// RIA stand-in's host.
	/// </summary>
	public class RiaTests
	{
		public RiaTests()
		{
			CoreTests.ResetPermissions();
		}

		/// <summary>
		/// Makes the protected OnError callable so that the service's own failure logging can be
		/// tested.
		/// </summary>
		class ExposedLoggerDomainService : LoggerDomainService
		{
			public void Fail(Exception error)
			{
				OnError(new DomainServiceErrorInfo(error));
			}
		}

		[Fact]
		public void LoggerDomainServiceLogsDebugErrorsAndItsOwnFailures()
		{
			var context = new LoggerDomainContext();
			var called = false;

			var mark = Log.Mark();
			// The newline becomes a space, and the entry is logged under the name the client
			// passes.
			var debug = context.LogDebug("from\nclient", "Orders.Page", operation => called = true, null);
			// The empty inner exception shows as "[innerException: ]".
			var error = context.LogError("failed", "Orders.Page", "System.InvalidOperationException", "", "at Orders.Page.Save()");
			new ExposedLoggerDomainService().Fail(new InvalidOperationException("broken"));
			var lines = Log.Since(mark);

			Assert.True(called);
			Assert.False(debug.HasError || error.HasError);
			Assert.StartsWith("DEBUG Orders.Page - from client [", lines[0]);
			Assert.Equal("ERROR Orders.Page - failed [errorType: System.InvalidOperationException] [innerException: ] " +
				"[stackTrace: at Orders.Page.Save()]", lines[1]);
			// The service's own failure is logged under its class name.
			Assert.StartsWith("ERROR Melderex.Ria.LoggerDomainService - broken [errorType: System.InvalidOperationException]", lines[2]);
		}

		[Fact]
		public void SecurityDomainServiceAnswersWhatTheCoreGrants()
		{
			Security.Security.Grant("Clerk", "Orders", PermissionType.Read);
			Security.Security.Grant("Manager", "Orders", PermissionType.ReadWrite);
			var context = new SecurityDomainContext();

			// Value is read at once; Manager's write grant on Orders also covers OrdersEdit.
			Assert.True(context.CanRead(new[] { "Clerk" }, "Orders").Value);
			Assert.False(context.CanWrite(new[] { "Clerk" }, "Orders").Value);
			Assert.False(context.CanRead(new[] { "Guest" }, "Orders").Value);
			Assert.True(context.CanWrite(new[] { "Manager" }, "OrdersEdit").Value);
		}
	}
}
