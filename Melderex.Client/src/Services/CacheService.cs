using System;
using System.Linq;
using System.Collections.Generic;
using static Melderex.Client.Enums;

namespace Melderex.Client.Services
{
	/// <summary>
	/// Class for all objects that need to be near to long-lived
	/// in memory (cached).
	/// </summary>
	public class CacheService : ICacheService
	{
		#region Fields (2)

		/// <summary>
		/// Not readonly because Clear replaces the whole dictionary.
		/// </summary>
		private Dictionary<string, object> _cache = new Dictionary<string, object>();
		/// <summary>
		/// Keys kept across Clear; SetPersistence may name a key before it is added, and Remove
		/// drops a removed key from this list.
		/// </summary>
		private readonly List<string> _persistentKeys = new List<string>();

		#endregion Fields

		#region Events (1)

		public event CacheChangedEventHandler CacheChanged;

		#endregion Events

		#region Properties (1)

		public object this[string key]
		{
			// A missing key reads as null rather than throwing.
			get { return !_cache.ContainsKey(key) ? null : _cache[key]; }
			// Setting through the indexer always clears persistence for that key.
			set { Add(key, value, false); }
		}

		#endregion Properties

		#region Methods (4)

		// Public Methods (4) 

		public object Add(string key, object value, bool persist)
		{
			// Storing null means removal, so the cache never holds null values.
			if(value == null)
			{
				Remove(key);
				return null;
			}

			// Persistence is set on every Add, so a later Add with persist false un-persists an
			// existing key.
			SetPersistence(key, persist);

			CacheChange change = _cache.ContainsKey(key) ? CacheChange.Update : CacheChange.Add;
			if(change == CacheChange.Update)
			{
				_cache[key] = value;
			}
			else
			{
				_cache.Add(key, value);
			}

			if(CacheChanged != null)
			{
				CacheChanged(this, new CacheChangedArgs(key, change));
			}

			return value;
		}
		
		public void Clear()
		{
			// keep persistent keys; one made persistent but never added has nothing to keep
			_cache = _persistentKeys.Where(_cache.ContainsKey).ToDictionary(key => key, key => _cache[key]);
			if(CacheChanged != null)
			{
				// A Cleared change carries a null key.
				CacheChanged(this, new CacheChangedArgs(null, CacheChange.Cleared));
			}
		}

		public bool Remove(string key)
		{
			bool removeSuccessful = _cache.Remove(key);
			if(removeSuccessful)
			{
				// A removed key stops being persistent, so re-adding it does not bring back old
				// persistence.
				SetPersistence(key, false);
			}
			if(removeSuccessful && CacheChanged != null)
			{
				CacheChanged(this, new CacheChangedArgs(key, CacheChange.Delete));
			}

			return removeSuccessful;
		}

		public void SetPersistence(string key, bool persist)
		{
			if(!persist)
			{
				if(_persistentKeys.Contains(key))
				{
					_persistentKeys.Remove(key);
				}
				return;
			}

			if(!_persistentKeys.Contains(key))
			{
				_persistentKeys.Add(key);
			}
		}

		#endregion Methods
	}

	public class CacheChangedArgs : EventArgs
	{
		#region Properties (2)

		public string Key { get; set; }

		public CacheChange Change { get; set; }

		#endregion Properties

		#region Constructors (1)

		public CacheChangedArgs(string key, CacheChange change)
		{
			Key = key;
			Change = change;
		}

		#endregion Constructors
	}
}
