/*
 * Non-generic contract for a cache-backed factory. It covers bulk load, reload, clear and
 * incremental update of cached models, plus the timestamp high-water mark and the flags that
 * decide whether updates run.
 */
using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Base
{
    public interface ICacheableFactory
    {
        ulong LatestTimeStamp { get; set; }

        void CacheAll();

        void RefreshCache();

        void UpdateCached();

        void ClearCache();

        bool SynchronizeUsingDBTimeStamp { get; }

        bool IsIgnoreSynchronizeCache { get; }

        bool HasDBTimestampColumn { get; set; }

        bool IsLoadedAllCacheData { get; set; }

        /// <summary>
        /// Meant to update even when timestamp synchronization is off.
        /// </summary>
        void ForceUpdateCached();
    }
}
