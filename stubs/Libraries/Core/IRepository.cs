// Stand-in for the maker's Core library: the repository contract that GenericADORepository fulfils.
using System;
using System.Collections.Generic;

namespace Core.Interface
{
    public interface IRepository<T> : IDisposable
    {
        List<T> Select(T pEntity);
        List<T> SelectAny(T pEntity, string pSELECT, string pWHERE, string pORDER);
        int Insert(T pEntity);
        int Update(T pEntity, string pSET, string pWHERE);
        int Delete(T pEntity, string pWHERE);
    }
}
