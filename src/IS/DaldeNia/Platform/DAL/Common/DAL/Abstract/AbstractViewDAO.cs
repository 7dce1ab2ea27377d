using System.Linq;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.DAL.Common.DAL.Abstract
{
    /// <summary>
    /// A DAO whose rows are read by the SQL that GetMainQueryString builds from the parameters.
    /// </summary>
    public abstract class AbstractViewDAO<T> : AbstractDAO<T> where T : class
    {
        protected AbstractViewDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        protected abstract string GetMainQueryString(BaseQueryParam param);

        protected override IQueryable<T> GetAllQueryMain(BaseQueryParam param)
        {
            return _unitOfWork.ExecuteQuery<T>(GetMainQueryString(param)).AsQueryable();
        }
    }
}
