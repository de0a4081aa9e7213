/*
 * RIA service that clients can call to send debug and error log entries to the shared Logger. It
 * also logs failures of its own operations.
 */
using System.ComponentModel.DataAnnotations;
using System.ServiceModel;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;

namespace Melderex.Ria
{
    [EnableClientAccess()]
    public class LoggerDomainService : BaseDomainService
    {
        [Invoke()]
        public void LogDebug(string message, string className)
        {
            Logger.Debug(message, className);
        }

        /// <summary>
        /// Error details arrive as separate strings rather than as an exception object.
        /// </summary>
        [Invoke()]
        public void LogError(string message, string className, string errorType, string innerException, string stackTrace)
        {
            Logger.Error(message, className, errorType, innerException, stackTrace);
        }

        /// <summary>
        /// Runs when an operation of this service fails, including either log method, and logs that
        /// exception.
        /// </summary>
        protected override void OnError(DomainServiceErrorInfo errorInfo)
        {
            Logger.Error(errorInfo.Error);
        }
    }
}
