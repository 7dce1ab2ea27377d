using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// A DAO whose rows come from a database view, read in a fixed order.
    /// </summary>
    public abstract class AbstractRegisterDAO<T> : AbstractDAO<T> where T : class
    {
        protected AbstractRegisterDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        protected abstract string registerName { get; }

        protected abstract string viewName { get; }

        protected abstract string orderBy { get; }

        public override List<T> GetAll()
        {
            return _unitOfWork.ExecuteQuery<T>("SELECT * FROM " + viewName + " ORDER BY " + orderBy).ToList();
        }

        /// <summary>
        /// The page of the SQL's rows, counted from 1, in the order of sort or else orderBy.
        /// </summary>
        public string GetPaging(string sql, int page, int limit, string sort)
        {
            return GetPagingWithIndex(sql, (page - 1) * limit, limit, string.IsNullOrWhiteSpace(sort) ? orderBy : sort);
        }
    }
}
