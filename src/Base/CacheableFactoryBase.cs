/*
 * Adds an in-memory cache to FactoryBase: models of type Tmodel are kept in DataCachedManager, and
 * lookups by ID and "get all" are served from that cache instead of the database. LatestTimeStamp
 * records the highest DBTimeStamp seen in any loaded batch. OnUpdateCached uses it to fetch only
 * newer rows when the table has a timestamp column, and appends them to UpdatedCachedModels.
 * CacheAll should run before UpdateCached; while LatestTimeStamp is still 0, the incremental query
 * returns every row with a non-zero timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Base
{
    public abstract class CacheableFactoryBase<Tinterface, Tmodel> : FactoryBase<Tinterface, Tmodel>, ICacheableFactory<Tinterface>
        where Tmodel : Tinterface, new()
        where Tinterface : ICacheableModel
    {
        #region Construct

        protected CacheableFactoryBase()
            : this(true)
        {
        }

        /// <summary>
        /// Defaults to true, and the parameterless constructor passes true explicitly.
        /// </summary>
        bool synchronizeUsingDBTimeStamp = true;
        bool _hasDbTimestampColumn = true;
        protected CacheableFactoryBase(bool synchronizeUsingDBTimeStamp)
        {
            this.synchronizeUsingDBTimeStamp = synchronizeUsingDBTimeStamp;

        }

        #endregion

        #region Properties

        public IEnumerable<Tmodel> AllCachedModels
        {
            get
            {
                return DataCachedManager.GetCachedModels<Tmodel>();
            }
        }

        // Update Cached Model in addition to Updating the modified one.
        bool isIgnoreSynchronizeCache;
        /// <summary>
        /// Created lazily on first read. OnUpdateCached only appends to it and nothing here clears
        /// it, so entries build up across update calls.
        /// </summary>
        IList<Tinterface> updatedCachedModels;
        public IList<Tinterface> UpdatedCachedModels
        {
            get
            {
                if (updatedCachedModels == null)
                {
                    updatedCachedModels = new List<Tinterface>();
                }
                return updatedCachedModels;
            }
        }

        public ulong LatestTimeStamp { get; set; }

        public bool SynchronizeUsingDBTimeStamp
        {
            get { return synchronizeUsingDBTimeStamp; }
            set { synchronizeUsingDBTimeStamp = value; }
        }

        public bool IsIgnoreSynchronizeCache
        {
            get { return isIgnoreSynchronizeCache; }
            set { isIgnoreSynchronizeCache = value; }
        }

        public bool HasDBTimestampColumn
        {
            get { return _hasDbTimestampColumn; }
            set { _hasDbTimestampColumn = value; }
        }

        public bool IsLoadedAllCacheData { get; set; }

        #endregion

        #region ICacheableFactory Members

        public void CacheAll()
        {
            OnCacheAll();
        }

        public void RefreshCache()
        {
            // Clears the cache before reloading it, but LatestTimeStamp is not reset; the Math.Max
            // updates keep the older, higher value.
            DataCachedManager.ClearCached<Tmodel>();

            CacheAll();
        }

        public void ClearCache()
        {
            DataCachedManager.ClearCached<Tmodel>();
        }

        public void UpdateCached()
        {
            // Runs only when synchronization is not suppressed and timestamp synchronization is
            // on, whereas ForceUpdateCached ignores SynchronizeUsingDBTimeStamp.
            if (!IsIgnoreSynchronizeCache && SynchronizeUsingDBTimeStamp)
            {
                OnUpdateCached();
            }
        }

        public void ForceUpdateCached()
        {
            if (!IsIgnoreSynchronizeCache)
            {
                OnUpdateCached();
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Skips the cached OnGetByID override and goes to FactoryBase's lookup.
        /// </summary>
        public Tinterface OnGetByID_NonCache(object id)
        {
            return base.OnGetByID(id);
        }

        protected virtual void OnCacheAll()
        {
            OnExecuteCacheQuery(base.GetAllModelQuery);
        }

        protected virtual void OnUpdateCached()
        {
            if (HasDBTimestampColumn)
            {
                // The {1:x16} format writes the ulong as 16 hex digits; for example, 255 becomes
                // 0x00000000000000ff and is compared with DBTimeStamp as a binary literal.
                OnExecuteQuery(string.Format(@"SELECT * FROM {0} WHERE DBTimeStamp > 0x{1:x16}", TableName, LatestTimeStamp)).ToList().ForEach(UpdatedCachedModels.Add);
            }
            else
            {
                OnExecuteQuery(string.Format(@"SELECT * FROM {0}", TableName)).ToList().ForEach(UpdatedCachedModels.Add);
            }
        }

        protected virtual void AddModelsToCache(IEnumerable<Tmodel> models)
        {
            if (models != null && models.Any())
            {
                // Raises the high-water mark and never lowers it.
                LatestTimeStamp = Math.Max(LatestTimeStamp, models.Max(x => x.DBTimeStamp));
            }

            List<Tmodel> cachedList = models.ToList();

            // The first argument passed to AddModel is each model's position in the list, found
            // with IndexOf. Equal duplicates therefore both get the first position, rather than an
            // ID taken from the model.
            cachedList.ForEach(x => DataCachedManager.AddModel(cachedList.IndexOf(x), x));
        }

        protected override IEnumerable<Tinterface> OnExecuteCacheQuery(string query)
        {
            var itemList = base.OnExecuteCacheQuery(query);

            if (itemList != null && itemList.Any())
            {
                // Every cache load goes through here, so LatestTimeStamp tracks the newest row
                // loaded so far.
                LatestTimeStamp = Math.Max(LatestTimeStamp, itemList.Max(o => o.DBTimeStamp));
            }

            return itemList;
        }

        protected override Tinterface OnGetByID(object id)
        {
            // Reads only from the cache; an ID that is not cached is handled by DataCachedManager,
            // not by the database.
            return DataCachedManager.GetCachedModel<Tmodel>(id);
        }

        protected override IEnumerable<Tinterface> OnGetAll()
        {
            return AllCachedModels.OfType<Tinterface>();
        }

        #endregion
    }
}
