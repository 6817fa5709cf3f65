// Stand-in for the maker's Core library: an ADO.NET repository that runs the SQL text of its
// subclass, binding every @name from T's property of that name and filling T from the columns.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Core.Interface;

namespace Core.Repository
{
    public abstract class GenericADORepository<T> : IRepository<T> where T : new()
    {
        private readonly DbConnection _connection;

        protected GenericADORepository(string pConnectionString, string pProviderName)
        {
            _connection = DbProviderFactories.GetFactory(pProviderName).CreateConnection();
            _connection.ConnectionString = pConnectionString;
        }

        protected abstract string SelectSQL();
        protected abstract string SelectAnySQL(string pSELECT, string pWHERE, string pORDER);
        protected abstract string InsertSQL();
        protected abstract string UpdateSQL(string pSET, string pWHERE);
        protected abstract string DeleteSQL(string pWHERE);

        public List<T> Select(T pEntity) => Query(SelectSQL(), pEntity);

        public List<T> SelectAny(T pEntity, string pSELECT, string pWHERE, string pORDER) =>
            Query(SelectAnySQL(pSELECT, pWHERE, pORDER), pEntity);

        public int Insert(T pEntity) => Execute(InsertSQL(), pEntity);

        public int Update(T pEntity, string pSET, string pWHERE) => Execute(UpdateSQL(pSET, pWHERE), pEntity);

        public int Delete(T pEntity, string pWHERE) => Execute(DeleteSQL(pWHERE), pEntity);

        public void Dispose() => _connection.Dispose();

        private int Execute(string pSQL, T pEntity)
        {
            using (DbCommand command = CreateCommand(pSQL, pEntity))
                return command.ExecuteNonQuery();
        }

        private List<T> Query(string pSQL, T pEntity)
        {
            var list = new List<T>();
            using (DbCommand command = CreateCommand(pSQL, pEntity))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        var property = typeof(T).GetProperty(reader.GetName(i));
                        if (property == null || reader.IsDBNull(i)) continue;
                        Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        property.SetValue(row, Convert.ChangeType(reader.GetValue(i), type));
                    }
                    list.Add(row);
                }
            }
            return list;
        }

        private DbCommand CreateCommand(string pSQL, T pEntity)
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();
            DbCommand command = _connection.CreateCommand();
            command.CommandText = pSQL;
            foreach (string name in Regex.Matches(pSQL, @"@(\w+)").Select(m => m.Groups[1].Value).Distinct())
            {
                var property = typeof(T).GetProperty(name);
                if (property == null) continue;
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@" + name;
                parameter.Value = property.GetValue(pEntity) ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
