/*
 * Checks access to a view through asynchronous domain-context calls, starting with CanRead. For
 * views whose name ends in "Edit", a granted read triggers CanWrite, and that result goes to the
 * callback; otherwise the read result does. Errors are thrown inside the Completed handlers and
 * never reach the callback.
 */
using System;
using System.Collections.Generic;
using Melderex.Ria;

namespace Melderex.Client.Security
{
    public static class Security
    {
		private static readonly Ria.SecurityDomainContext SecurityContext = new Ria.SecurityDomainContext();

        public static void HasPermission(List<string> roles, string view, Action<bool> callback)
        {
			var operation = SecurityContext.CanRead(roles, view);
           	operation.Completed += (s, e) =>
           	{
           		if(operation.HasError)
           		{
           			throw operation.Error;
           		}
           		// lets facilitate the opportunity to shortcut the write-check
           		if(operation.Value && view.EndsWith("Edit"))
   				{
           			var writeOperation = SecurityContext.CanWrite(roles, view);
           			writeOperation.Completed += (n, x) =>
           			{
           				if(writeOperation.HasError)
           				{
           					throw writeOperation.Error;
           				}
           				// whether the user has authorization to edit
           				callback(writeOperation.Value);
           			};
           		}
				else
				{
					callback(operation.Value);
				}
           	};
        }
    }
}
