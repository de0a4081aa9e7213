/*
 * Contract for the current user's roles, name and id, all settable.
 */
using System.Collections.Generic;

namespace Melderex.Client.Services
{
	public interface IUserService
	{
		List<string> Roles { get; set; }

		string Username { get; set; }

		int UserId { get; set; }

		string FirstName { get; set; }

		string LastName { get; set; }
	}
}
