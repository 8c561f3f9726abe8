/*
 * Model contract that adds property-change notification, an unsigned database timestamp and a flag
 * saying whether caching is allowed.
 */
using SelneRia.POS.Core.Shared.BaseClasses;
using System.ComponentModel;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Base
{
    public interface ICacheableModel : IModel, INotifyPropertyChanged
    {
        ulong DBTimeStamp { get; set; }
        bool CanCache { get; }
    }
}
