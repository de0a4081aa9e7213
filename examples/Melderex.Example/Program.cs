/*
 * Runs the client library in a console. It grants permissions for the server side, registers the
 * event aggregator, region manager, cache and user in a Unity container, and prints every client
 * event as it is published. The first argument becomes the user's roles, and each further argument
 * names a view to show in the Main region. The output therefore shows which views are requested
 * and which are refused. Permissions and registrations come first because the module and view
 * model are resolved from the container afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using Melderex.Client.Events;
using Melderex.Client.Module;
using Melderex.Client.Services;
using Melderex.Client.ViewModel;
using Melderex.Security;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;

namespace Melderex.Example
{
	public class OrdersViewModel : PageViewModel
	{
		public OrdersViewModel(IUnityContainer unityContainer) : base(unityContainer) { }
	}

	public class OrdersModule : ModuleBase
	{
		public OrdersModule(IUnityContainer unityContainer, IRegionManager regionManager) : base(unityContainer, regionManager) { }

		public override void RegisterViews()
		{
			UnityContainer.RegisterType<OrdersViewModel>();
		}
	}

	public class Order : Entity
	{
		[Required]
		public string Customer { get; set; }
	}

	/// <summary>
	/// Usage: Melderex.Example.exe roles [view ...], the roles comma-separated.
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			// The server's part: logging to the console, and the permissions.
			Logger.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"));
			// A user in this role can write any view, granted or not.
			Security.Security.AdministratorRole = "Administrator";
			Security.Security.Grant("Clerk", "Orders", PermissionType.Read);
			// A grant on Orders also answers for OrdersEdit, which needs write access, so a Clerk
			// can open Orders but is refused OrdersEdit; only a Manager can open both.
			Security.Security.Grant("Manager", "Orders", PermissionType.ReadWrite);
			// Lets a user with no roles, as when no argument is given, open Home.
			Security.Security.GrantAnonymous("Home", PermissionType.Read);

			// The application's part.
			var container = new UnityContainer();
			var events = new EventAggregator();
			var regionManager = new RegionManager();
			regionManager.Regions.Add("Main", new Region());
			var user = new UserService();
			// Only the first argument holds roles: "Clerk,Manager" adds two, and with no arguments
			// the list stays empty.
			user.Roles.AddRange(args.Take(1).SelectMany(roles => roles.Split(',')));
			// Registered as instances, so every resolution from the container gets these same
			// objects.
			container.RegisterInstance<IEventAggregator>(events);
			container.RegisterInstance<IRegionManager>(regionManager);
			container.RegisterInstance<ICacheService>(new CacheService());
			container.RegisterInstance<IUserService>(user);

			// Subscribed before anything publishes: the aggregator keeps no past payloads and
			// calls each current subscriber at once on publish.
			events.GetEvent<ModuleLoadedEvent>().Subscribe(name => Console.WriteLine("module loaded: " + name));
			events.GetEvent<ShowViewRequestEvent>().Subscribe(request => Console.WriteLine("show view request: " + string.Join(", ", request)));
			events.GetEvent<MessageEvent>().Subscribe(message => Console.WriteLine("message: " + string.Join(", ", message)));
			events.GetEvent<ValidationFailedEvent>().Subscribe(errors => Console.Write("validation failed:" + Environment.NewLine + errors));
			events.GetEvent<ViewActivatedEvent>().Subscribe(view => Console.WriteLine("view activated: " + view));
			// ClearBreadcrumbs publishes null, hence the separate "cleared" text.
			events.GetEvent<UpdateBreadcrumbsEvent>().Subscribe(crumb => Console.WriteLine("breadcrumbs: " + (crumb == null ? "cleared" : string.Join(", ", crumb))));
			events.GetEvent<ShowBusyIndicatorEvent>().Subscribe(busy => Console.WriteLine("busy: " + busy));

			// As Prism loads a module: resolved from the container, then initialised.
			((IModule)container.Resolve<OrdersModule>()).Initialize();
			var viewModel = container.Resolve<OrdersViewModel>();

			// Arguments "Clerk Orders OrdersEdit" request Orders and refuse OrdersEdit, and the
			// refusal prints as a message.
			foreach (var view in args.Skip(1))
			{
				Console.WriteLine("ShowView(" + view + ", Main) as " + string.Join(",", user.Roles) + ":");
				// With no middle argument the request's second part is null, printing as "show
				// view request: Orders, , Main".
				viewModel.ShowView(view, "Main");
			}

			Client.Logger.LogDebug("The example has shown its views.");
			// Thrown and caught rather than only created, so the exception carries a stack trace
			// for the error entry.
			try { throw new InvalidOperationException("The example's error."); }
			catch (Exception e) { Client.Logger.LogError(e); }

			// Validate publishes the failure, printed first, and then returns false.
			Console.WriteLine("Validate(an order without a customer) returned " + viewModel.Validate(new Order()));
		}
	}
}
