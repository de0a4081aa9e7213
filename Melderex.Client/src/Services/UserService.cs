/*
 * In-memory implementation of IUserService. The constructor sets only Roles, to an empty list, so
 * callers can read or add roles before any login data is assigned.
 */
using System.Collections.Generic;

namespace Melderex.Client.Services
{
	public class UserService : IUserService
	{
		#region Constructors (1)

		public UserService()
		{
			// this needs to be here to avoid null refs
			Roles = new List<string>();
		}

		#endregion Constructors

		#region Properties (5)

		public List<string> Roles { get; set; }

		public string Username { get; set; }

		public int UserId { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		#endregion Properties
	}
}
