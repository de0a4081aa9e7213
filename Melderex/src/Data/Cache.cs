using System.Collections.Concurrent;

namespace Melderex.Data
{
	/// <summary>
	/// The server's shared in-memory store: one instance for every caller.
	/// </summary>
	public sealed class Cache
	{
		public static readonly Cache Instance = new Cache();

		private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

		private Cache() { }

		/// <summary>
		/// A missing key reads as null.
		/// </summary>
		public object this[string key]
		{
			get
			{
				object value;
				return _items.TryGetValue(key, out value) ? value : null;
			}
			set { _items[key] = value; }
		}
	}
}
