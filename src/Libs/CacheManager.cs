/*
 * Keyed in-memory store for values of one type, with its dictionary created on first use.
 */
using System.Collections.Generic;

namespace wellaRia.Libs
{
    public class CacheManager<T>
    {
        private Dictionary<string, T> dict;

        public Dictionary<string, T> Dict
        {
            get
            {
                if (dict == null)
                {
                    dict = new Dictionary<string, T>();
                }
                return dict;
            }
        }

        public void AddCache(string key, T model)
        {
            // Adding a key that already exists replaces its value instead of throwing.
            Dict[key] = model;
        }

        public bool TryGetCache(string key, out T model)
        {
            return Dict.TryGetValue(key, out model);
        }
    }
}
