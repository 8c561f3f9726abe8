// Stand-in for the POS core library (SelneRia.POS.Core.Shared, also referenced as RetailHero.POS.Core.Shared):
// the base classes of models, view models and factories.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SelneRia.POS.Core.Shared.BaseClasses
{
    public interface IModel
    {
    }

    public abstract class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public abstract class BaseViewModel : BaseModel
    {
    }

    public interface IFactory<Tinterface>
    {
        Tinterface GetByID(object id);
    }

    /// <summary>
    /// A factory reads the models of one table; the factory that derives from it runs the queries in OnExecuteQuery.
    /// </summary>
    public abstract class FactoryBase<Tinterface, Tmodel> : IFactory<Tinterface>
        where Tmodel : Tinterface, new()
    {
        protected abstract string TableName { get; }

        protected string GetAllModelQuery
        {
            get { return string.Format("SELECT * FROM {0}", TableName); }
        }

        public Tinterface GetByID(object id)
        {
            return OnGetByID(id);
        }

        protected virtual Tinterface OnGetByID(object id)
        {
            return OnExecuteQuery(string.Format("SELECT * FROM {0} WHERE ID = {1}", TableName, Convert.ToInt64(id))).FirstOrDefault();
        }

        // The cacheable factories override it with their cache.
        protected abstract IEnumerable<Tinterface> OnGetAll();

        protected virtual IEnumerable<Tinterface> OnExecuteCacheQuery(string query)
        {
            return OnExecuteQuery(query ?? GetAllModelQuery);
        }

        protected virtual IEnumerable<Tinterface> OnExecuteQuery(string query)
        {
            throw new NotSupportedException(string.Format("{0} does not run queries of its own: override OnExecuteQuery.", GetType().Name));
        }
    }
}
