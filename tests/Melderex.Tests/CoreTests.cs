/*
 * Tests the core logger and the static permission table. The logging tests mark the captured
 * console output, log, and read back only the new lines, each starting with the level and the
 * logger name. The security tests start from an empty table with no administrator role. They grant
 * or revoke, then check CanRead and CanWrite for lists of roles, including an empty list.
 */
using System;
using System.Collections.Generic;
using Melderex.Security;
using Xunit;

namespace Melderex.Tests
{
	public class CoreTests
	{
		/// <summary>
		/// The logger names each line after the calling class, so this is the expected logger name.
		/// </summary>
		const string Caller = "Melderex.Tests.CoreTests";

		[Fact]
		public void LoggerWritesEachLevelOnOneLineUnderTheCallingClass()
		{
			var mark = Log.Mark();
			// The line break becomes a space, keeping the entry on one line as "first second".
			Logger.Debug("first\r\nsecond");
			Logger.Info("info");
			Logger.Warn("warn");
			// An empty message writes nothing, so five calls give four lines.
			Logger.Debug("");
			// The second argument replaces the caller's name as the logger name.
			Logger.Info("named", "Orders.Page");
			var lines = Log.Since(mark);

			Assert.Equal(4, lines.Length);
			Assert.StartsWith("DEBUG " + Caller + " - first second [", lines[0]);
			Assert.StartsWith("INFO " + Caller + " - info [", lines[1]);
			Assert.StartsWith("WARN " + Caller + " - warn [", lines[2]);
			Assert.StartsWith("INFO Orders.Page - named [", lines[3]);
		}

		[Fact]
		public void LoggerErrorAndFatalCarryTypeInnerExceptionAndStackTrace()
		{
			Exception error;
			// Thrown so that it has a stack trace; the inner exception fills the innerException
			// property.
			try { throw new InvalidOperationException("failed", new ArgumentException("cause")); }
			catch (Exception e) { error = e; }

			var mark = Log.Mark();
			Logger.Error(error);
			Logger.Fatal(error);
			Logger.Info("after");
			var text = string.Join("\n", Log.Since(mark));

			foreach (var level in new[] { "ERROR", "FATAL" })
			{
				Assert.Contains(level + " " + Caller + " - failed [errorType: System.InvalidOperationException] " +
					"[innerException: System.ArgumentException: cause] [stackTrace: ", text);
			}
			// The stack trace names this test method.
			Assert.Contains("LoggerErrorAndFatalCarryTypeInnerExceptionAndStackTrace", text);
			// The properties are cleared after each event.
			Assert.Contains("INFO " + Caller + " - after [errorType: (null)]", text);
		}

		public CoreTests()
		{
			ResetPermissions();
		}

		/// <summary>
		/// Also called by the other test classes' constructors, since the permissions are static.
		/// </summary>
		internal static void ResetPermissions()
		{
			Security.Security.Permissions.Clear();
			Security.Security.AdministratorRole = null;
		}

		static List<string> Roles(params string[] roles)
		{
			return new List<string>(roles);
		}

		[Fact]
		public void SecurityGrantsReadWriteAnonymousAndAdministrator()
		{
			Security.Security.Grant("Clerk", "Orders", PermissionType.Read);
			// A second grant for the same role and view does not raise Clerk to write, as the
			// asserts below show.
			Security.Security.Grant("Clerk", "Orders", PermissionType.ReadWrite);
			Security.Security.Grant("Manager", "Orders", PermissionType.ReadWrite);
			Security.Security.Grant("Clerk", "Reports", PermissionType.None);
			Security.Security.GrantAnonymous("Home", PermissionType.Read);

			Assert.True(Security.Security.CanRead(Roles("Clerk"), "Orders"));
			Assert.False(Security.Security.CanWrite(Roles("Clerk"), "Orders"));
			// A grant on Orders answers for OrdersEdit too, at the same level.
			Assert.True(Security.Security.CanRead(Roles("Clerk"), "OrdersEdit"));
			Assert.False(Security.Security.CanWrite(Roles("Clerk"), "OrdersEdit"));
			// One role with the right is enough: Guest has nothing, but Manager may write.
			Assert.True(Security.Security.CanWrite(Roles("Guest", "Manager"), "OrdersEdit"));
			Assert.False(Security.Security.CanRead(Roles("Clerk"), "Reports"));
			Assert.False(Security.Security.CanRead(Roles("Guest"), "Orders"));
			// An empty role list is served by the anonymous grant, which gives read only here.
			Assert.True(Security.Security.CanRead(Roles(), "Home"));
			Assert.False(Security.Security.CanWrite(Roles(), "Home"));

			Security.Security.AdministratorRole = "Admin";
			// The administrator role may write a view nobody was granted, while other roles still
			// may not read it.
			Assert.True(Security.Security.CanWrite(Roles("Admin"), "Anything"));
			Assert.False(Security.Security.CanRead(Roles("Guest"), "Anything"));
		}

		[Fact]
		public void SecurityRevokesByPairViewRoleAndAnonymous()
		{
			// This makes six entries: three grants on each of two views.
			foreach (var view in new[] { "Orders", "Customers" })
			{
				Security.Security.Grant("Clerk", view, PermissionType.Read);
				Security.Security.Grant("Manager", view, PermissionType.Read);
				Security.Security.GrantAnonymous(view, PermissionType.Read);
			}

			// Each revoke removes its own entries: one by pair, one anonymous, two for Manager by
			// role and two for Customers by view, leaving none.
			Security.Security.Revoke("Clerk", "Orders");
			Security.Security.RevokeAnonymous("Orders");
			Assert.False(Security.Security.CanRead(Roles("Clerk"), "Orders"));
			Assert.True(Security.Security.CanRead(Roles("Manager"), "Orders"));
			// Revoking the Orders pair leaves Clerk's Customers grant in place.
			Assert.True(Security.Security.CanRead(Roles("Clerk"), "Customers"));

			Security.Security.RevokeRole("Manager");
			Assert.False(Security.Security.CanRead(Roles("Manager"), "Orders"));

			Security.Security.RevokeView("Customers");
			Assert.False(Security.Security.CanRead(Roles("Clerk"), "Customers"));
			Assert.Empty(Security.Security.Permissions);
		}
	}
}
