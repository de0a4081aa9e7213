// Stand-in for Prism 2 (Microsoft.Practices.Composite...), written for this project's client
// library: the event aggregator and its events, modules, regions and IActiveAware, with what an
// application needs to use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Composite
{
	public interface IActiveAware
	{
		bool IsActive { get; set; }

		event EventHandler IsActiveChanged;
	}
}

namespace Microsoft.Practices.Composite.Events
{
	public interface IEventAggregator
	{
		TEvent GetEvent<TEvent>() where TEvent : new();
	}

	/// <summary>
	/// Holds one event object per event type.
	/// </summary>
	public class EventAggregator : IEventAggregator
	{
		private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

		public TEvent GetEvent<TEvent>() where TEvent : new()
		{
			object compositeEvent;
			if (!_events.TryGetValue(typeof(TEvent), out compositeEvent))
			{
				_events[typeof(TEvent)] = compositeEvent = new TEvent();
			}
			return (TEvent)compositeEvent;
		}
	}
}

namespace Microsoft.Practices.Composite.Presentation.Events
{
	/// <summary>
	/// Publish calls every subscriber in turn, on the publisher's thread.
	/// </summary>
	public class CompositePresentationEvent<TPayload>
	{
		private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

		public void Subscribe(Action<TPayload> action)
		{
			_subscribers.Add(action);
		}

		public void Publish(TPayload payload)
		{
			foreach (var subscriber in _subscribers.ToList())
			{
				subscriber(payload);
			}
		}
	}
}

namespace Microsoft.Practices.Composite.Modularity
{
	public interface IModule
	{
		void Initialize();
	}
}

namespace Microsoft.Practices.Composite.Regions
{
	public interface IRegionManager
	{
		IDictionary<string, IRegion> Regions { get; }
	}

	public class RegionManager : IRegionManager
	{
		private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

		public IDictionary<string, IRegion> Regions
		{
			get { return _regions; }
		}
	}

	public interface IRegion
	{
		IEnumerable<object> Views { get; }

		void Add(object view);

		void Activate(object view);

		void Deactivate(object view);
	}

	/// <summary>
	/// Activation sets an IActiveAware view's IsActive and leaves Views as they are.
	/// </summary>
	public class Region : IRegion
	{
		private readonly List<object> _views = new List<object>();

		public IEnumerable<object> Views
		{
			get { return _views; }
		}

		public void Add(object view)
		{
			_views.Add(view);
		}

		public void Activate(object view)
		{
			SetActive(view, true);
		}

		public void Deactivate(object view)
		{
			SetActive(view, false);
		}

		private static void SetActive(object view, bool isActive)
		{
			var activeAware = view as IActiveAware;
			if (activeAware != null) activeAware.IsActive = isActive;
		}
	}
}
