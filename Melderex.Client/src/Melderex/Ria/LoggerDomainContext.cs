/*
 * Client proxy for a RIA Services domain service with two log operations, debug and error. Each
 * public method packs its arguments into a name-keyed dictionary, validates them against the
 * operation's declared parameters and starts an asynchronous invoke. The returned InvokeOperation
 * completes later, and the overloads without a callback leave watching it to the caller. The
 * nested contract interface gives the web domain client a Begin/End pair for each operation. The
 * entity container is empty because the service exposes no entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;

namespace Melderex.Ria
{
    public sealed class LoggerDomainContext : DomainContext
    {
        /// <summary>
        /// The relative service path is resolved against the application's location.
        /// </summary>
        public LoggerDomainContext()
            : this(new WebDomainClient<ILoggerDomainServiceContract>(new Uri("Melderex-Ria-LoggerDomainService.svc", UriKind.Relative)))
        {
        }

        public LoggerDomainContext(Uri serviceUri)
            : this(new WebDomainClient<ILoggerDomainServiceContract>(serviceUri))
        {
        }

        /// <summary>
        /// Any DomainClient can be supplied here; the other two constructors build a web client for
        /// the logging service.
        /// </summary>
        public LoggerDomainContext(DomainClient domainClient)
            : base(domainClient)
        {
        }

        public InvokeOperation LogDebug(string message, string className, Action<InvokeOperation> callback, object userState)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The dictionary keys must equal the server operation's parameter names, because
            // validation and the invoke match arguments by name.
            parameters.Add("message", message);
            parameters.Add("className", className);
            this.ValidateMethod("LogDebug", parameters);
            // typeof(void) marks an operation with no return value, and hasSideEffects true flags
            // the call as changing server state.
            return base.InvokeOperation("LogDebug", typeof(void), parameters, /* hasSideEffects */ true, callback, userState);
        }

        public InvokeOperation LogDebug(string message, string className)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("message", message);
            parameters.Add("className", className);
            this.ValidateMethod("LogDebug", parameters);
            // This is the same call with no callback or user state. The returned operation's
            // Completed event is then the only way to observe the outcome.
            return base.InvokeOperation("LogDebug", typeof(void), parameters, /* hasSideEffects */ true, null, null);
        }

        /// <summary>
        /// The five strings are sent as separate named parameters, so the caller flattens the
        /// exception into text beforehand.
        /// </summary>
        public InvokeOperation LogError(string message, string className, string errorType, string innerException, string stackTrace, Action<InvokeOperation> callback, object userState)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("message", message);
            parameters.Add("className", className);
            parameters.Add("errorType", errorType);
            parameters.Add("innerException", innerException);
            parameters.Add("stackTrace", stackTrace);
            this.ValidateMethod("LogError", parameters);
            return base.InvokeOperation("LogError", typeof(void), parameters, /* hasSideEffects */ true, callback, userState);
        }

        public InvokeOperation LogError(string message, string className, string errorType, string innerException, string stackTrace)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("message", message);
            parameters.Add("className", className);
            parameters.Add("errorType", errorType);
            parameters.Add("innerException", innerException);
            parameters.Add("stackTrace", stackTrace);
            this.ValidateMethod("LogError", parameters);
            // This form is used by Logger, which ignores the returned operation, so the send is
            // fire-and-forget there.
            return base.InvokeOperation("LogError", typeof(void), parameters, /* hasSideEffects */ true, null, null);
        }

        protected override EntityContainer CreateEntityContainer()
        {
            // The service offers only invoke operations, so the container holds no entity sets.
            return new LoggerDomainContextEntityContainer();
        }

        [System.ServiceModel.ServiceContractAttribute()]
        public interface ILoggerDomainServiceContract
        {
            [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://tempuri.org/LoggerDomainService/LogDebug", ReplyAction = "http://tempuri.org/LoggerDomainService/LogDebugResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action = "http://tempuri.org/LoggerDomainService/LogDebugDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            IAsyncResult BeginLogDebug(string message, string className, AsyncCallback callback, object asyncState);

            void EndLogDebug(IAsyncResult result);

            [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://tempuri.org/LoggerDomainService/LogError", ReplyAction = "http://tempuri.org/LoggerDomainService/LogErrorResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action = "http://tempuri.org/LoggerDomainService/LogErrorDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            IAsyncResult BeginLogError(string message, string className, string errorType, string innerException, string stackTrace, AsyncCallback callback, object asyncState);

            void EndLogError(IAsyncResult result);
        }

        /// <summary>
        /// DomainContext requires a container even when no entities are ever loaded.
        /// </summary>
        internal sealed class LoggerDomainContextEntityContainer : EntityContainer
        {
            public LoggerDomainContextEntityContainer()
            {
            }
        }
    }
}
