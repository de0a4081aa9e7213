// Stand-in for WCF RIA Services' client side (System.ServiceModel.DomainServices.Client), written
// for this project's domain contexts. It also plays the web host: a call through
// WebDomainClient<TContract> reaches, in process, the domain service that its .svc address names.
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;

namespace System.ServiceModel.DomainServices.Client
{
	public abstract class DomainContext
	{
		private readonly DomainClient _domainClient;

		protected DomainContext(DomainClient domainClient)
		{
			_domainClient = domainClient;
		}

		protected abstract EntityContainer CreateEntityContainer();

		/// <summary>
		/// Checks the parameters against the validation attributes of the context's method of that
		/// name, and throws a ValidationException for the first that fails.
		/// </summary>
		protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
		{
			foreach (var parameter in GetType().GetMethods().Where(m => m.Name == methodName).SelectMany(m => m.GetParameters()))
			{
				if (!parameters.ContainsKey(parameter.Name)) continue;
				var context = new ValidationContext(this, null, null) { MemberName = parameter.Name, DisplayName = parameter.Name };
				Validator.ValidateValue(parameters[parameter.Name], context, parameter.GetCustomAttributes<ValidationAttribute>());
			}
		}

		public InvokeOperation InvokeOperation(string operationName, Type returnType, IDictionary<string, object> parameters, bool hasSideEffects, Action<InvokeOperation> callback, object userState)
		{
			return Invoke(new InvokeOperation(), operationName, parameters, callback);
		}

		public InvokeOperation<TValue> InvokeOperation<TValue>(string operationName, Type returnType, IDictionary<string, object> parameters, bool hasSideEffects, Action<InvokeOperation<TValue>> callback, object userState)
		{
			return Invoke(new InvokeOperation<TValue>(), operationName, parameters, callback);
		}

		private TOperation Invoke<TOperation>(TOperation operation, string operationName, IDictionary<string, object> parameters, Action<TOperation> callback)
			where TOperation : InvokeOperation
		{
			if (callback != null) operation.Completed += (s, e) => callback(operation);
			object value = null;
			Exception error = null;
			try
			{
				value = _domainClient.Invoke(operationName, parameters);
			}
			catch (Exception e)
			{
				error = e;
			}
			// Completed once, outside the try: a handler's own exception is not taken for the call's.
			operation.Complete(value, error);
			return operation;
		}
	}

	public abstract class DomainClient
	{
		internal abstract object Invoke(string operationName, IDictionary<string, object> parameters);
	}

	public class WebDomainClient<TContract> : DomainClient
	{
		private readonly Uri _serviceUri;

		public WebDomainClient(Uri serviceUri)
		{
			_serviceUri = serviceUri;
		}

		/// <summary>
		/// As the web host: "Melderex-Ria-SecurityDomainService.svc" names the domain service
		/// Melderex.Ria.SecurityDomainService, which is made for the call.
		/// </summary>
		internal override object Invoke(string operationName, IDictionary<string, object> parameters)
		{
			var typeName = Path.GetFileNameWithoutExtension(_serviceUri.OriginalString).Replace('-', '.');
			var type = FindType(typeName);
			if (type == null || !typeof(DomainService).IsAssignableFrom(type) || !type.IsDefined(typeof(EnableClientAccessAttribute), false))
			{
				throw new InvalidOperationException("No domain service is served at " + _serviceUri);
			}
			return ((DomainService)Activator.CreateInstance(type)).Invoke(operationName, parameters);
		}

		/// <summary>
		/// Looks in the loaded assemblies, then in those of the application's folder, by name.
		/// </summary>
		private static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
				?? Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll").Select(f => FindType(f, name)).FirstOrDefault(t => t != null);
		}

		private static Type FindType(string file, string name)
		{
			try
			{
				return Assembly.Load(AssemblyName.GetAssemblyName(file)).GetType(name);
			}
			catch (Exception e) when (e is BadImageFormatException || e is FileLoadException)
			{
				return null;
			}
		}
	}

	public class InvokeOperation
	{
		private EventHandler _completed;
		private bool _isComplete;

		internal InvokeOperation() { }

		public object Value { get; private set; }

		public Exception Error { get; private set; }

		public bool HasError
		{
			get { return Error != null; }
		}

		/// <summary>
		/// A handler added once the operation has completed runs at once.
		/// </summary>
		public event EventHandler Completed
		{
			add
			{
				if (_isComplete) value(this, EventArgs.Empty);
				else _completed += value;
			}
			remove { _completed -= value; }
		}

		internal void Complete(object value, Exception error)
		{
			Value = value;
			Error = error;
			_isComplete = true;
			if (_completed != null) _completed(this, EventArgs.Empty);
		}
	}

	public class InvokeOperation<TValue> : InvokeOperation
	{
		internal InvokeOperation() { }

		public new TValue Value
		{
			get { return (TValue)(base.Value ?? default(TValue)); }
		}
	}

	public abstract class EntityContainer { }

	/// <summary>
	/// The base of an application's entities.
	/// </summary>
	public abstract class Entity { }

	public class DomainServiceFault { }
}

namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
	/// <summary>
	/// The sign-in service that an application registers; a plain stand-in.
	/// </summary>
	public abstract class AuthenticationService { }
}
