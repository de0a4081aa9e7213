/*
 * Keeps role-to-view permissions in the shared Cache rather than in fields, so every caller reads
 * the same list and the same administrator role name. Grant and the Revoke methods edit that list,
 * and CanRead and CanWrite query it. In both checks the administrator role passes, and an "Edit"
 * view is mapped onto its parent view.
 */
using System.Collections.Generic;
using System.Linq;
using Melderex.Data;

namespace Melderex.Security
{
	public static class Security
	{
		private static Cache Cache
		{
			get
			{
				return Cache.Instance;
			}
		}

		private const string PermissionsKey = "054FB190-CACC-4797-8898-8E71A7C0E5E5";
		private const string AdministratorRoleKey = "0AF8D733-3C43-43BE-9E12-1E98EAD71485";

		/// <summary>
		/// The list is created and stored on first read, so the first caller gets an empty list.
		/// </summary>
		public static List<Permission> Permissions
		{
			get
			{
				if (Cache[PermissionsKey] == null)
				{
					Cache[PermissionsKey] = new List<Permission>();
				}
				return (List<Permission>)Cache[PermissionsKey];
			}
		}

		public static string AdministratorRole
		{
			get
			{
				return Cache[AdministratorRoleKey] as string;
			}
			set
			{
				Cache[AdministratorRoleKey] = value;
			}
		}

		public static void Grant(string role, string view, PermissionType permissionType)
		{
			// Only one entry is kept per role and view. A repeated grant is ignored even with
			// another PermissionType, so granting Read then ReadWrite keeps Read; call Revoke
			// first to change it.
			if (Permissions.Any(p => p.View == view && p.Role == role)) return;

			Permissions.Add(new Permission
			{
				Role = role,
				View = view,
				PermissionType = permissionType
			});
		}

		/// <summary>
		/// A null Role marks an entry that CanRead and CanWrite apply to any caller, whatever roles
		/// it holds.
		/// </summary>
		public static void GrantAnonymous(string view, PermissionType permissionType)
		{
			Grant(null, view, permissionType);
		}

		public static void RevokeView(string view)
		{
			// ToList copies the matches first, since removing from Permissions while enumerating
			// the Where query would throw.
			var permissions = Permissions.Where(p => p.View == view).ToList();

			foreach (var p in permissions)
			{
				Permissions.Remove(p);
			}
		}

		public static void RevokeRole(string role)
		{
			var permissions = Permissions.Where(p => p.Role == role).ToList();

			foreach (var p in permissions)
			{
				Permissions.Remove(p);
			}
		}

		public static void Revoke(string role, string view)
		{
			var permissions = Permissions.Where(p => p.Role == role && p.View == view).ToList();

			foreach (var p in permissions)
			{
				Permissions.Remove(p);
			}
		}

		public static void RevokeAnonymous(string view)
		{
			Revoke(null, view);
		}

		public static bool CanRead(List<string> roles, string view)
		{
			// A null or blank AdministratorRole turns this bypass off.
			if (!string.IsNullOrWhiteSpace(AdministratorRole) && roles.Contains(AdministratorRole)) return true;

			// Strip Edit off of Edit views so that permissions of the parent view control read/write of the edit view.
			if (view.EndsWith("Edit")) { view = view.Remove(view.LastIndexOf("Edit")); }

			// With "OrderEdit" stripped to "Order", a None entry grants nothing, and one entry
			// with a null role or one of the caller's roles is enough.
			return Permissions.Where(p => p.View == view && p.PermissionType != PermissionType.None)
							  .Any(p => p.Role == null || roles.Contains(p.Role));
		}

		public static bool CanWrite(List<string> roles, string view)
		{
			if (!string.IsNullOrWhiteSpace(AdministratorRole) && roles.Contains(AdministratorRole)) return true;

			// Strip Edit off of Edit views so that permissions of the parent view control read/write of the edit view.
			if (view.EndsWith("Edit")) { view = view.Remove(view.LastIndexOf("Edit")); }

			// Only ReadWrite entries count here, so a Read entry lets a role view but not change.
			return Permissions.Where(p => p.View == view && p.PermissionType == PermissionType.ReadWrite)
							  .Any(p => p.Role == null || roles.Contains(p.Role));
		}
	}

	public class Permission
	{
		public string Role { get; set; }
		public string View { get; set; }
		public PermissionType PermissionType { get; set; }
	}

	public enum PermissionType
	{
		None,
		Read,
		ReadWrite,
	}
}
