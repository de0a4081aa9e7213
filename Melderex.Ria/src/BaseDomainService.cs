/*
 * Abstract base class for the RIA domain services in this namespace. Its protected constructor
 * only forwards to the parameterless DomainService constructor.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.DomainServices.Hosting;

namespace Melderex.Ria
{
    public abstract class BaseDomainService : DomainService 
    {
        protected BaseDomainService()
            : base()
        {
            
        }
    }  
}
