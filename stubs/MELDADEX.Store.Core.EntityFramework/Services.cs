// Stand-in for the store data layer: the services that read and write the store's tables through Dapper.
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using MELDADEX.Store.Core.EntityFramework.Models;

namespace MELDADEX.Store.Core.EntityFramework.Services
{
    public class BaseService
    {
        internal BaseService(StoreDatabase database)
        {
            Database = database;
        }

        internal StoreDatabase Database { get; private set; }

        public IList<T> QueryBy<T>(string commandText, CommandType commandType, params SqlParameter[] parameters)
        {
            var dynamicParameters = new DynamicParameters();
            foreach (var parameter in parameters)
            {
                dynamicParameters.Add(parameter.ParameterName, parameter.Value);
            }

            return Database.Query<T>(commandText, dynamicParameters);
        }

        public IList<T> QueryBy<T>(string commandText, object parameters)
        {
            return Database.Query<T>(commandText, parameters);
        }

        /// <summary>
        /// Reads the rows of T's table (ItemModel: Item) that match the condition.
        /// </summary>
        public IList<T> FindBy<T>(string whereClause, object parameters = null)
        {
            return Database.Query<T>(string.Format("SELECT * FROM {0} WHERE {1}", StoreDatabase.TableOf(typeof(T)), whereClause), parameters);
        }
    }

    public class Service<TModel> : BaseService where TModel : CommonModel
    {
        private readonly string table = StoreDatabase.TableOf(typeof(TModel));
        private readonly string codeColumn;

        internal Service(StoreDatabase database, string codeColumn = null)
            : base(database)
        {
            this.codeColumn = codeColumn;
        }

        /// <summary>
        /// Reads the rows whose code matches the LIKE pattern.
        /// </summary>
        public IList<TModel> GetMulti(string pattern)
        {
            return FindBy<TModel>(codeColumn + " LIKE @Pattern", new { Pattern = pattern });
        }

        public IList<TModel> GetAll()
        {
            return Database.Query<TModel>("SELECT * FROM " + table, null);
        }

        public TModel Get(int id)
        {
            return FindBy<TModel>("ID = @Id", new { Id = id }).FirstOrDefault();
        }

        /// <summary>
        /// Inserts the model and returns its new ID.
        /// </summary>
        public int Create(TModel model)
        {
            return Database.Insert(table, model);
        }

        /// <summary>
        /// Updates the model's row and returns the number of rows changed: 0 when there is no such row.
        /// </summary>
        public int Update(TModel model)
        {
            return Database.Update(table, model);
        }

        public int Delete(string whereClause, object parameters)
        {
            return Database.Execute(string.Format("DELETE FROM {0} WHERE {1}", table, whereClause), parameters);
        }

        /// <summary>
        /// Deletes the row; the store's tables have no deleted flag, so the row is removed either way.
        /// </summary>
        public int Delete(int id, bool softDelete)
        {
            return Delete("ID = @Id", new { Id = id });
        }
    }
}
