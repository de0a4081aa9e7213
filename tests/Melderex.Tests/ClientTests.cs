/*
 * Tests the client library as an application wires it together. xUnit builds the class anew for
 * each test, so each test gets a fresh container, aggregator, region manager and user, with
 * permissions cleared first. Record subscribes a list to one event, so a test can compare every
 * payload in publish order after acting. Order carries two validation rules so that one entity can
 * fail twice, and TestView lets a region set its active flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;
using Melderex.Client;
using Melderex.Client.Events;
using Melderex.Client.Module;
using Melderex.Client.Services;
using Melderex.Client.View;
using Melderex.Client.ViewModel;
using Melderex.Security;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Xunit;

namespace Melderex.Tests
{
	public class OrdersViewModel : PageViewModel
	{
		/// <summary>
		/// Counts calls of OnSaveOperationComplete; the save test expects one after three ticks of
		/// a two-step operation.
		/// </summary>
		public int Saves;

		public OrdersViewModel(IUnityContainer unityContainer) : base(unityContainer) { }

		protected override void OnSaveOperationComplete(object sender, EventArgs e)
		{
			Saves++;
		}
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
		public string Name { get; set; }

		[Range(1, 10)]
		public int Quantity { get; set; }
	}

	/// <summary>
	/// Implements IActiveAware so that Region.Activate and Deactivate change its flag; its change
	/// event is never raised.
	/// </summary>
	class TestView : IView, IActiveAware
	{
		public bool IsActive { get; set; }

		public event EventHandler IsActiveChanged { add { } remove { } }
	}

	/// <summary>
	/// The client as an application joins it: a container holding the event aggregator, a region
	/// manager, the cache and the user, and a view model resolved from it.
	/// </summary>
	public class ClientTests
	{
		readonly UnityContainer _container = new UnityContainer();
		readonly EventAggregator _events = new EventAggregator();
		readonly RegionManager _regions = new RegionManager();
		readonly UserService _user = new UserService();
		readonly OrdersViewModel _viewModel;

		public ClientTests()
		{
			// Permissions are static and shared with the other test classes, so they are cleared
			// before each test.
			CoreTests.ResetPermissions();
			_container.RegisterInstance<IEventAggregator>(_events);
			_container.RegisterInstance<IRegionManager>(_regions);
			_container.RegisterInstance<ICacheService>(new CacheService());
			_container.RegisterInstance<IUserService>(_user);
			_viewModel = _container.Resolve<OrdersViewModel>();
		}

		/// <summary>
		/// Must be called before the action under test: the aggregator hands a payload only to
		/// current subscribers and keeps none.
		/// </summary>
		List<T> Record<TEvent, T>() where TEvent : CompositePresentationEvent<T>, new()
		{
			var payloads = new List<T>();
			_events.GetEvent<TEvent>().Subscribe(payloads.Add);
			return payloads;
		}

		[Fact]
		public void LoggerReachesTheServerLogUnderTheCallingClass()
		{
			Exception error;
			try { throw new InvalidOperationException("failed"); }
			catch (Exception e) { error = e; }

			// Mark and Since limit the check to lines written from here on.
			var mark = Log.Mark();
			Client.Logger.LogDebug("client debug");
			Client.Logger.LogError(error);
			var text = string.Join("\n", Log.Since(mark));

			// The logger name is this test class, the caller, and not the client logger's own
			// type.
			Assert.Contains("DEBUG Melderex.Tests.ClientTests - client debug [", text);
			Assert.Contains("ERROR Melderex.Tests.ClientTests - failed [errorType: System.InvalidOperationException]", text);
		}

		[Fact]
		public void ShowViewAsksTheServerAndHideViewsDeactivates()
		{
			Security.Security.Grant("Clerk", "Orders", PermissionType.Read);
			Security.Security.Grant("Manager", "Orders", PermissionType.ReadWrite);
			_user.Roles.Add("Clerk");
			var requests = Record<ShowViewRequestEvent, string[]>();
			var messages = Record<MessageEvent, object[]>();

			// As Clerk with read on Orders, this call is requested with all three parts.
			// OrdersEdit is then refused because it needs write, and Customers is refused for lack
			// of any grant. After Manager is added, OrdersEdit is requested, with its missing
			// middle part recorded as null.
			_viewModel.ShowView("Orders", "Sales", "Main");
			_viewModel.ShowView("OrdersEdit", "Main");
			_viewModel.ShowView("Customers", "Main");
			_user.Roles.Add("Manager");
			_viewModel.ShowView("OrdersEdit", "Main");

			Assert.Equal(new[] { new[] { "Orders", "Sales", "Main" }, new[] { "OrdersEdit", null, "Main" } }, requests);
			Assert.Equal(2, messages.Count);
			Assert.All(messages, m => Assert.Equal(new object[] { Enums.MessageType.PageAccessPermissionDenied }, m));

			// A failed server call is thrown, and the callback is not called.
			var called = false;
			// A null view makes the permission call fail, and the exception reaches the caller at
			// once instead of passing to the callback.
			Assert.Throws<NullReferenceException>(() => Client.Security.Security.HasPermission(_user.Roles, null, allowed => called = true));
			Assert.False(called);

			var shown = new TestView();
			var hidden = new TestView();
			var region = new Region();
			_regions.Regions.Add("Main", region);
			region.Add(shown);
			region.Add(hidden);
			// Only shown is active when HideViews runs, and it must end inactive.
			region.Activate(shown);
			_viewModel.HideViews("Main");
			Assert.False(shown.IsActive);
		}

		[Fact]
		public void CacheServiceAnnouncesChangesAndKeepsPersistentKeys()
		{
			var cache = new CacheService();
			var changes = new List<string>();
			cache.CacheChanged += (s, e) => changes.Add(e.Change + ":" + e.Key);

			// The second Add of user reports Update and keeps persistence, so the first Clear
			// keeps bob. Setting page to null reports Delete. SetPersistence on the absent draft
			// reports nothing and creates no entry.
			cache.Add("user", "ann", true);
			cache.Add("user", "bob", true);
			cache.Add("page", 1, false);
			cache["page"] = null;
			cache.Add("filter", "open", false);
			cache.SetPersistence("draft", true);
			cache.Clear();
			Assert.Equal("bob", cache["user"]);
			Assert.Null(cache["filter"]);
			Assert.Null(cache["draft"]);

			// Setting user through the indexer reports Update and leaves the key to be removed by
			// the next Clear, so Remove then returns false.
			cache["user"] = "carl";
			cache.Clear();
			Assert.Null(cache["user"]);
			Assert.False(cache.Remove("user"));
			Assert.Equal(new[] { "Add:user", "Update:user", "Add:page", "Delete:page", "Add:filter", "Cleared:", "Update:user", "Cleared:" }, changes);
		}

		[Fact]
		public void ModuleRegistersItsViewsBeforeAnnouncingItsName()
		{
			var loaded = new List<string>();
			// The subscriber checks the registration when the event fires, so "Orders:True" shows
			// the views were registered before the announcement.
			_events.GetEvent<ModuleLoadedEvent>().Subscribe(name => loaded.Add(name + ":" + _container.IsRegistered<OrdersViewModel>()));

			IModule module = new OrdersModule(_container, _regions);
			module.Initialize();

			Assert.Equal(new[] { "Orders:True" }, loaded);
		}

		[Fact]
		public void ValidateAnnouncesEveryErrorInOneMessage()
		{
			var failures = Record<ValidationFailedEvent, string>();

			// A valid order returns true and publishes nothing, so the single failure comes from
			// the second call, where Name is missing and Quantity 11 is above 10.
			Assert.True(_viewModel.Validate(new Order { Name = "Pens", Quantity = 2 }));
			Assert.False(_viewModel.Validate(new Order { Name = "Pens", Quantity = 2 }, new Order { Quantity = 11 }));

			var failure = Assert.Single(failures);
			Assert.Contains("\t•The Name field is required.", failure);
			Assert.Contains("\t•The field Quantity must be between 1 and 10.", failure);
		}

		[Fact]
		public void ViewModelPublishesMessagesBusyAndBreadcrumbs()
		{
			var messages = Record<MessageEvent, object[]>();
			var busy = Record<ShowBusyIndicatorEvent, bool>();
			var breadcrumbs = Record<UpdateBreadcrumbsEvent, string[]>();

			// The arguments fill the format string to give "Saved 2 of 3", sent with
			// MessageType.Custom.
			_viewModel.ShowMessage("Saved {0} of {1}", 2, 3);
			_viewModel.ShowBusyIndicator(true);
			_viewModel.AddBreadcrumb("Orders", "All orders", "orders.png");
			_viewModel.TrimBreadcrumbs("Orders");
			// Adding publishes all three parts, trimming only the name, and clearing null.
			_viewModel.ClearBreadcrumbs();

			Assert.Equal(new object[] { Enums.MessageType.Custom, "Saved 2 of 3" }, Assert.Single(messages));
			Assert.True(Assert.Single(busy));
			Assert.Equal(new[] { new[] { "Orders", "All orders", "orders.png" }, new[] { "Orders" }, null }, breadcrumbs);
		}

		[Fact]
		public void ViewModelAnnouncesActivationPropertyChangesAndCompletedSaves()
		{
			var activated = Record<ViewActivatedEvent, string>();
			var changed = new List<string>();
			_viewModel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

			// Only this first set publishes activation. Neither the repeat nor setting false
			// publishes it, and no set raises PropertyChanged for IsActive.
			_viewModel.IsActive = true;
			_viewModel.IsActive = true;
			_viewModel.IsActive = false;
			_viewModel.OnPropertyChanged(vm => vm.ViewState);
			// Boxing to object still yields the name IsActive, while a method call such as
			// ToString has no property name and throws.
			_viewModel.OnPropertyChanged(vm => (object)vm.IsActive);
			Assert.Throws<ArgumentException>(() => _viewModel.GetPropertyName(vm => vm.ToString()));

			// Two ticks complete the two-step save and call OnSaveOperationComplete once; the
			// third tick adds no call.
			_viewModel.SaveOperation.Start(2);
			_viewModel.SaveOperation.Tick();
			_viewModel.SaveOperation.Tick();
			_viewModel.SaveOperation.Tick();

			Assert.Equal(new[] { "Orders" }, activated);
			Assert.Equal(new[] { "ViewState", "IsActive" }, changed);
			Assert.Equal(1, _viewModel.Saves);
		}
	}
}
