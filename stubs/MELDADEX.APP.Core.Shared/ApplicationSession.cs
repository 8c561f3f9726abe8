// Stand-in for the MELDADEX application core (MELDADEX.APP.Core.Shared): the session whose events the program's
// extensions handle, the contracts they receive and the provider that keeps the session.
using System;
using System.Collections.Generic;
using MELDADEX.APP.Core.Shared.Contracts;

namespace MELDADEX.APP.Core.Shared
{
    public class ApplicationSession
    {
        public event Action<IItemQuantity, Dictionary<string, bool>, int> OnItemQuantitySavedAfter;

        public event Action<IInventoryTransferLog[]> OnInventoryTransferLogEntriesSaved;

        public void RaiseEvent_OnItemQuantitySavedAfter(IItemQuantity itemQuantity, Dictionary<string, bool> properties, int storeId)
        {
            OnItemQuantitySavedAfter?.Invoke(itemQuantity, properties, storeId);
        }

        public void RaiseEvent_onInventoryTransferLogEntriesSaved(IInventoryTransferLog[] inventoryTransferLogEntries)
        {
            OnInventoryTransferLogEntriesSaved?.Invoke(inventoryTransferLogEntries);
        }
    }

    public class ServiceProvider
    {
        private readonly Dictionary<Type, object> objects = new Dictionary<Type, object>();

        public static ServiceProvider Instance { get; } = new ServiceProvider();

        /// <summary>
        /// The object of the type kept so far, else a new one, kept from then on.
        /// </summary>
        public object GetObject(Type type)
        {
            object value;
            lock (objects)
            {
                if (!objects.TryGetValue(type, out value))
                {
                    value = objects[type] = Activator.CreateInstance(type);
                }
            }

            return value;
        }
    }
}

namespace MELDADEX.APP.Core.Shared.Contracts
{
    /// <summary>
    /// An extension that the program loads from its Extensions folder.
    /// </summary>
    public interface IRMHCustomExtension
    {
    }

    public interface IItemQuantity
    {
        int ItemId { get; set; }

        double Quantity { get; set; }
    }

    public interface IInventoryTransferLog
    {
    }
}

namespace MELDADEX.APP.Core.Shared.Models
{
    using MELDADEX.APP.Core.Shared.Contracts;

    public class InventoryTransferLog : IInventoryTransferLog
    {
        public int ID { get; set; }

        public int ItemID { get; set; }

        public int DetailID { get; set; }

        public int StoreID { get; set; }

        public int CashierID { get; set; }

        public int ReasonCodeID { get; set; }

        public int ReferenceID { get; set; }

        public int ReferenceEntryID { get; set; }

        public short Type { get; set; }

        public double Quantity { get; set; }

        public double ComputedQuantity { get; set; }

        public decimal Cost { get; set; }

        public DateTime DateTransferred { get; set; }
    }
}
