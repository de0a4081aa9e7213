/*
 * Lets RIA clients ask whether a list of roles may read or write a named view. Both checks are
 * delegated to Security.Security.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;

namespace Melderex.Ria
{
    [EnableClientAccess()]
    public class SecurityDomainService : BaseDomainService
    {
        /// <summary>
        /// The roles come from the caller, so the answer reflects only the roles the client sends.
        /// </summary>
        [Invoke()]
        public bool CanRead(List<string> roles, string view)
        {
            return Security.Security.CanRead(roles, view);
        }

        [Invoke()]
        public bool CanWrite(List<string> roles, string view)
        {
            return Security.Security.CanWrite(roles, view);
        }
    }
}
