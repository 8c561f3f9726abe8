/*
 * Keeps a process-wide cache of models in a DataCachingVault, with one ICacheableFactory
 * registered per model type. InitializeCacheDataAsync loads every factory on a background task
 * while a 500 ms DispatcherTimer keeps the main view model busy; once each factory reports
 * IsLoadedAllCacheData, the timer stops itself. GetCachedModel and GetCachedModels first let the
 * type's factory UpdateCached, at most once per second per type. RegisterFactory must run before
 * InitializeCacheDataAsync for a factory's data to be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

using SelneRia.POS.Core.Shared.Service;
using SelneRia.POS.Core.Shared.Service.Logging;
using SelneRia.POS.Core.Shared.Services;

using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities
{
    public static class DataCachedManager
    {
        private static readonly TimeSpan WaitingUpdateTime = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Resolved from the service provider on every access, so it can be null until the main
        /// view model is registered.
        /// </summary>
        public static IMainViewModel MainViewModel
        {
            get
            {
                return (IMainViewModel)ServiceProvider.Instance.GetService(typeof(IMainViewModel));
            }
        }

        private static DataCachingVault vault = new DataCachingVault();

        private static Dictionary<Type, ICacheableFactory> factories = new Dictionary<Type, ICacheableFactory>();

        private static Dictionary<Type, DateTime> lastUpdateTime = new Dictionary<Type, DateTime>();

        public static void RegisterFactory<T>(ICacheableFactory factory) where T : ICacheableModel
        {
            // A factory whose class is already registered is ignored. Each T takes one factory: a
            // second factory of another class for the same T makes Dictionary.Add throw.
            if (factories.Any(x => x.Value.GetType() == factory.GetType()) == false)
            {
                factories.Add(typeof(T), factory);
                // DateTime.MinValue makes the first read of T refresh at once.
                lastUpdateTime[typeof(T)] = DateTime.MinValue;
            }
        }

        public static void InitializeCacheDataAsync()
        {
            if (MainViewModel != null)
            {
                MainViewModel.IsBusy = true;
            }

            // This task is not awaited, so the method returns at once and the timer below reports
            // progress.
            Task.Run(() =>
            {
                foreach (var factory in factories.Where(x => x.Value.IsLoadedAllCacheData == false))
                {
                    try
                    {
                        factory.Value.CacheAll();
                        lastUpdateTime[factory.Key] = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex);
                    }

                    // loaded, or failed and logged: the busy screen waits for it no more
                    factory.Value.IsLoadedAllCacheData = true;
                }
            });

            // DispatcherTimer attaches to the calling thread's dispatcher, so this method must be
            // called on the UI thread for Tick to update the view model.
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.IsEnabled = true;
            dispatcherTimer.Start();
        }
        static DispatcherTimer dispatcherTimer;

        public static void AddModel<T>(object key, T model)
        {
            // T must implement ICacheableModel, because otherwise the as-cast gives null and this
            // line throws. Models whose CanCache is false are dropped without notice.
            if ((model as ICacheableModel).CanCache)
            {
                vault.AddModel(key, model);
            }
        }

        public static void RemoveModel<T>(object key)
        {
            vault.RemoveModel<T>(key);
        }

        /// <summary>
        /// The vault bucket is chosen by T as written at the call, so reads must use the same T the
        /// model was added under.
        /// </summary>
        public static T GetCachedModel<T>(object key)
        {
            RefreshCacheByTimestamp(typeof(T));
            return vault.GetModel<T>(key);
        }

        public static IEnumerable<T> GetCachedModels<T>()
        {
            RefreshCacheByTimestamp(typeof(T));
            return vault.GetModels<T>();
        }

        public static void ClearCached<T>()
        {
            vault.ClearModels<T>();
        }

        private static void RefreshCacheByTimestamp(Type modelType)
        {
            if (factories.ContainsKey(modelType) == false)
            {
                return;
            }

            // With the last update at 10.0 s, a read at 10.6 s skips because 11.0 > 10.6; a read
            // at 11.2 s refreshes.
            if (lastUpdateTime[modelType] + WaitingUpdateTime > DateTime.Now)
            {
                return;
            }

            var factory = factories[modelType];
            // The time is stamped before UpdateCached, so an update that throws also waits a full
            // second before the next try.
            lastUpdateTime[modelType] = DateTime.Now;

            factory.UpdateCached();
        }

        private static void DispatcherTimer_Dispose()
        {
            dispatcherTimer.IsEnabled = false;
            dispatcherTimer.Stop();
            dispatcherTimer.Tick -= DispatcherTimer_Tick;
            dispatcherTimer = null;
        }

        private static void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // All is true for an empty dictionary, so with no factories the first tick clears
                // the busy state.
                if (!factories.All(x => x.Value.IsLoadedAllCacheData))
                {
                    if (MainViewModel != null)
                    {
                        MainViewModel.IsBusy = true;
                    }
                    if (MainViewModel != null)
                    {
                        MainViewModel.BusyMessage = "Please wait, data is loading...";
                    }
                }
                else
                {
                    MainViewModel.IsBusy = false;
                    DispatcherTimer_Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the polling for good and is logged, and IsBusy is left as it
                // was.
                DispatcherTimer_Dispose();
                Logger.WriteException(ex);
            }
        }
    }

}
