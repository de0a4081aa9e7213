/*
 * Client proxy for a RIA Services domain service that answers whether a set of roles may read or
 * write a named view. Each method packs the roles and view name into a name-keyed dictionary,
 * validates them and starts an asynchronous invoke. The boolean answer is in the returned
 * operation's Value only after the operation completes. Overloads with a callback run it on
 * completion, and the others leave the caller to watch the returned operation. The nested contract
 * supplies the Begin/End pairs behind the two operations, and the entity container is empty
 * because no entities are exposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;

namespace Melderex.Ria
{
    public sealed class SecurityDomainContext : DomainContext
    {
        /// <summary>
        /// The relative service path is resolved against the application's location.
        /// </summary>
        public SecurityDomainContext()
            : this(new WebDomainClient<ISecurityDomainServiceContract>(new Uri("Melderex-Ria-SecurityDomainService.svc", UriKind.Relative)))
        {
        }

        public SecurityDomainContext(Uri serviceUri)
            : this(new WebDomainClient<ISecurityDomainServiceContract>(serviceUri))
        {
        }

        public SecurityDomainContext(DomainClient domainClient)
            : base(domainClient)
        {
        }

        public InvokeOperation<bool> CanRead(IEnumerable<string> roles, string view, Action<InvokeOperation<bool>> callback, object userState)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The keys must match the server parameter names "roles" and "view".
            parameters.Add("roles", roles);
            parameters.Add("view", view);
            this.ValidateMethod("CanRead", parameters);
            // typeof(bool) sets how the reply is read into Value. The callback and userState are
            // handed back when the call finishes.
            return this.InvokeOperation<bool>("CanRead", typeof(bool), parameters, /* hasSideEffects */ true, callback, userState);
        }

        public InvokeOperation<bool> CanRead(IEnumerable<string> roles, string view)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("roles", roles);
            parameters.Add("view", view);
            this.ValidateMethod("CanRead", parameters);
            return this.InvokeOperation<bool>("CanRead", typeof(bool), parameters, /* hasSideEffects */ true, null, null);
        }

        public InvokeOperation<bool> CanWrite(IEnumerable<string> roles, string view, Action<InvokeOperation<bool>> callback, object userState)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("roles", roles);
            parameters.Add("view", view);
            this.ValidateMethod("CanWrite", parameters);
            // This has the same shape as CanRead; only the operation name differs, and that name
            // selects the server method.
            return this.InvokeOperation<bool>("CanWrite", typeof(bool), parameters, /* hasSideEffects */ true, callback, userState);
        }

        public InvokeOperation<bool> CanWrite(IEnumerable<string> roles, string view)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("roles", roles);
            parameters.Add("view", view);
            this.ValidateMethod("CanWrite", parameters);
            // Without a callback, the answer must be read from the returned operation after its
            // Completed event fires.
            return this.InvokeOperation<bool>("CanWrite", typeof(bool), parameters, /* hasSideEffects */ true, null, null);
        }

        protected override EntityContainer CreateEntityContainer()
        {
            // There are no entity sets because both operations are plain invokes.
            return new SecurityDomainContextEntityContainer();
        }

        [System.ServiceModel.ServiceContractAttribute()]
        public interface ISecurityDomainServiceContract
        {
            [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://tempuri.org/SecurityDomainService/CanRead", ReplyAction = "http://tempuri.org/SecurityDomainService/CanReadResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action = "http://tempuri.org/SecurityDomainService/CanReadDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            IAsyncResult BeginCanRead(IEnumerable<string> roles, string view, AsyncCallback callback, object asyncState);

            bool EndCanRead(IAsyncResult result);

            [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://tempuri.org/SecurityDomainService/CanWrite", ReplyAction = "http://tempuri.org/SecurityDomainService/CanWriteResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action = "http://tempuri.org/SecurityDomainService/CanWriteDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            IAsyncResult BeginCanWrite(IEnumerable<string> roles, string view, AsyncCallback callback, object asyncState);

            bool EndCanWrite(IAsyncResult result);
        }

        internal sealed class SecurityDomainContextEntityContainer : EntityContainer
        {
            public SecurityDomainContextEntityContainer()
            {
            }
        }
    }
}
