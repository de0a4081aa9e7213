// Stand-in for WCF RIA Services' server side (System.ServiceModel.DomainServices.Server and
// .Hosting), written for this project's domain services: the base class, its attributes, and the
// call of one [Invoke] operation that the web host makes for a client.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace System.ServiceModel.DomainServices.Server
{
	public abstract class DomainService
	{
		/// <summary>
		/// Calls the [Invoke] method of that name with the client's parameters. When it throws,
		/// OnError gets the exception, which is then thrown on to the client.
		/// </summary>
		internal object Invoke(string operationName, IDictionary<string, object> parameters)
		{
			var method = GetType().GetMethods().FirstOrDefault(m => m.Name == operationName && m.IsDefined(typeof(InvokeAttribute), true));
			if (method == null) throw new MissingMethodException(GetType().FullName, operationName);

			var arguments = method.GetParameters().Select(p => Argument(p.ParameterType, parameters[p.Name])).ToArray();
			try
			{
				return method.Invoke(this, arguments);
			}
			catch (TargetInvocationException e)
			{
				OnError(new DomainServiceErrorInfo(e.InnerException));
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// A client sends sequences where a service may take a list: the list is made from them.
		/// </summary>
		private static object Argument(Type type, object value)
		{
			return value == null || type.IsInstanceOfType(value) ? value : Activator.CreateInstance(type, value);
		}

		protected virtual void OnError(DomainServiceErrorInfo errorInfo) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class InvokeAttribute : Attribute { }

	public class DomainServiceErrorInfo
	{
		public DomainServiceErrorInfo(Exception error)
		{
			Error = error;
		}

		public Exception Error { get; private set; }
	}
}

namespace System.ServiceModel.DomainServices.Hosting
{
	/// <summary>
	/// Only domain services that carry it are served to clients.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EnableClientAccessAttribute : Attribute { }
}
