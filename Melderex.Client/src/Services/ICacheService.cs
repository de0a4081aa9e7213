using static Melderex.Client.Enums;

namespace Melderex.Client.Services
{
	/// <summary>
	/// The key is null for Cleared notifications.
	/// </summary>
	public delegate void CacheChangedEventHandler(object sender, CacheChangedArgs eventArgs);

	public enum CacheChange
	{
		Add,
		Update,
		Delete,
		Cleared
	}

	/// <summary>
	/// Class for all objects that need to be near to long-lived in memory (cached).
	/// All persistence happens in memory, not nescessarily optimized for large collections
	/// but certainly useful for smaller and media sized collections.
	/// </summary>
	public interface ICacheService
	{
		event CacheChangedEventHandler CacheChanged;

		/// <summary>
		/// A null value removes the key and returns null.
		/// </summary>
		object Add(string key, object value, bool persist);

		/// <summary>
		/// Persistent entries stay after Clear.
		/// </summary>
		void Clear();

		object this[string key] { get; set; }

		bool Remove(string key);

		void SetPersistence(string key, bool persist);
	}
}
