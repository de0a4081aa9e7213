using System;

namespace Melderex.Client.Services
{
    public delegate void CacheChangedEventHandler(object sender, CacheChangedArgs e);

    public enum CacheChange
    {
        Insert,
        Update,
        Delete,
        Cleared
    }

    public interface ICacheService
    {
        event CacheChangedEventHandler CacheChanged;

        object this[String key] { get; set; }
        object Add(String key, Object value, Boolean persist);
        void SetPersistence(String key, Boolean persist);
        bool Remove(String key);
        void Clear();
    }
}
