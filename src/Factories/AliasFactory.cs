/*
 * Loads alias records through the store's AliasService and wraps each in an AliasDisplayModel.
 * Each one is registered with Utilities.DataCachedManager under its alias Id, and the cached set
 * answers case-insensitive substring searches. OnCacheAll does a full load through
 * OnExecuteCacheQuery. OnUpdateCached fetches only rows whose DBTimeStamp is above
 * LatestTimeStamp, or reloads every row when there is no timestamp column. Both raise
 * LatestTimeStamp to the highest timestamp seen, so the next incremental update starts after it.
 */
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Factories
{
    class AliasFactory : CacheableFactoryBase<IAliasDisplayModel, AliasDisplayModel>, IAliasFactory
    {
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static IAliasFactory instance;
        public AliasFactory()
        {
            // Switches off the base class's SynchronizeUsingDBTimeStamp option; OnUpdateCached
            // still picks its own path from HasDBTimestampColumn.
            SynchronizeUsingDBTimeStamp = false;
        }

        public static IAliasFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AliasFactory();
                }

                return instance;
            }
        }

        protected override string TableName
        {
            // Table name reported to the base class.
            get { return "Alias"; }
        }

        /// <summary>
        /// Null, empty or whitespace criteria return every cached alias. Otherwise only aliases
        /// whose text contains the criteria, ignoring case, are kept, e.g. "ab" matches "CAB-12".
        /// The result is a lazy LINQ query, so it reads the cache only when enumerated.
        /// </summary>
        public IEnumerable<IAliasDisplayModel> GetAliasesByCriteria(string searchCriteria)
        {
            IEnumerable<IAliasDisplayModel> returnval = AllCachedAliasDisplayModels;

            if (!string.IsNullOrWhiteSpace(searchCriteria))
            {
                returnval = returnval.Where(x => x.Alias.Alias.IndexOf(searchCriteria, StringComparison.OrdinalIgnoreCase) >= 0);
            }

            return returnval;
        }

        IEnumerable<IAliasDisplayModel> AllCachedAliasDisplayModels
        {
            // Distinct drops duplicate entries by the display models' own equality.
            get { return AllCachedModels.Distinct(); }
        }

        protected override void OnCacheAll()
        {
            // The null query argument makes no difference, because OnExecuteCacheQuery ignores it.
            var queryResults = OnExecuteCacheQuery(null).Cast<AliasDisplayModel>();

            if (queryResults != null && queryResults.Any())
            {
                // Math.Max keeps LatestTimeStamp from moving backwards if the loaded rows are
                // older than the current mark.
                LatestTimeStamp = Math.Max(LatestTimeStamp, queryResults.Max(x => x.DBTimeStamp));
            }

            queryResults.ToList().ForEach(x => Utilities.DataCachedManager.AddModel(x.Alias.Id, x));
        }

        protected override void OnUpdateCached()
        {
            IList<AliasModel> models = new List<AliasModel>();
            IEnumerable<AliasDisplayModel> modelDisplays = new List<AliasDisplayModel>();

            if (HasDBTimestampColumn)
            {
                // nameof makes the placeholder @LatestTimeStamp, which matches the anonymous
                // object's property. Both sides are compared as int, e.g. a mark of 1500 fetches
                // only rows whose DBTimeStamp casts to more than 1500.
                models = MainFactory.Instance.StoreEntityFramework.AliasService.FindBy<AliasModel>($"CAST(DBTimeStamp AS int) > @{nameof(LatestTimeStamp)}", new { LatestTimeStamp = (int)LatestTimeStamp });
            }
            else
            {
                // Without a timestamp column there is nothing to compare against, so each update
                // reloads the whole table with the "%%" pattern.
                models = MainFactory.Instance.StoreEntityFramework.AliasService.GetMulti("%%");
            }

            modelDisplays = models.ToList().ConvertAll(x => new AliasDisplayModel(x)).ToList();

            if (modelDisplays.Any())
            {
                LatestTimeStamp = Math.Max(LatestTimeStamp, modelDisplays.Max(x => x.DBTimeStamp));
            }

            modelDisplays.ToList().ForEach(x => Utilities.DataCachedManager.AddModel(x.Alias.Id, x));
        }

        protected override IEnumerable<IAliasDisplayModel> OnExecuteCacheQuery(string query = null)
        {
            // Always fetches all rows with the "%%" pattern, whatever query is passed.
            var items = MainFactory.Instance.StoreEntityFramework.AliasService.GetMulti("%%");
            return items.ToList().ConvertAll(x => new AliasDisplayModel(x)).ToList();
        }
    }
}
