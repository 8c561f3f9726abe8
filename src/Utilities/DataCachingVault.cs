/*
 * Stores models in a two-level dictionary, first by type and then by key. Lookups return defaults
 * or empty results when a type or key is missing, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities
{
    public class DataCachingVault
    {
        private Dictionary<Type, Dictionary<object, object>> vault = new Dictionary<Type, Dictionary<object, object>>();

        public T GetModel<T>(object key)
        {
            if (vault.ContainsKey(typeof(T)))
            {
                var models = vault[typeof(T)];
                if (models.ContainsKey(key))
                {
                    return (T)models[key];
                }
            }
            return default(T);
        }

        public void RemoveModel<T>(object key)
        {
            if (vault.ContainsKey(typeof(T)))
            {
                var models = vault[typeof(T)];
                if (models.ContainsKey(key))
                {
                    models.Remove(key);
                }
            }
        }

        public IEnumerable<T> GetModels<T>()
        {
            if (vault.ContainsKey(typeof(T)))
            {
                // OfType is lazy: the sequence reads the live bucket when it is enumerated, so
                // changing that bucket during enumeration throws.
                return vault[typeof(T)].Values.OfType<T>();
            }

            return new List<T>();
        }

        public void ClearModels<T>()
        {
            if (vault.ContainsKey(typeof(T)))
            {
                // Drops the whole bucket; the next AddModel of that type creates a fresh one.
                vault.Remove(typeof(T));
            }
        }

        public void AddModel<T>(object key, T model)
        {
            if (!vault.ContainsKey(typeof(T)))
            {
                vault.Add(typeof(T), new Dictionary<object, object>());
            }

            // Indexer assignment replaces any model already stored under the same key instead of
            // throwing.
            vault[typeof(T)][key] = model;
        }
    }
}
