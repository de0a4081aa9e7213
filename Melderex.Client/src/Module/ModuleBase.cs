/*
 * Base for Prism modules that keeps the injected container and region manager for subclasses.
 * Initialize first runs the subclass's RegisterViews. It then publishes ModuleLoadedEvent with a
 * name derived from the concrete type.
 */
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Melderex.Client.Events;

namespace Melderex.Client.Module
{
	public abstract class ModuleBase : IModule
	{
		#region Fields (2)

		protected readonly IUnityContainer UnityContainer;
		protected readonly IRegionManager RegionManager;

		#endregion Fields

		#region Constructors (1)

		protected ModuleBase(IUnityContainer unityContainer, IRegionManager regionManager)
		{
			UnityContainer = unityContainer;
			RegionManager = regionManager;
		}

		#endregion Constructors

		#region Methods (3)

		// Public Methods (2) 

		public abstract void RegisterViews();

		public void Initialize()
		{
			RegisterViews();
			UnityContainer.Resolve<IEventAggregator>().GetEvent<ModuleLoadedEvent>().Publish(GetModuleName());
		}

		// Private Methods (1) 

		private string GetModuleName()
		{
			string fullName = GetType().FullName;
			int startIndex = fullName.LastIndexOf('.') + 1;
			// Drops the namespace and the last six characters; for example, "A.B.OrdersModule"
			// becomes "Orders". A type name shorter than six characters makes Substring throw.
			return fullName.Substring(startIndex, fullName.Length - startIndex - 6);
		}

		#endregion Methods
	}
}
