/*
 * Defines the data access for educational institutions: a raw-SQL reader over the
 * vwEducationalInstitution view, an entity reader for institutions and a plain reader for
 * institution types. The view reader narrows its SQL by inspectorate when the query parameter
 * carries one. The entity reader eagerly loads each institution's type and inspectorate, and it
 * limits GetAll to the current user's inspectorate unless Current reports the main one.
 */
namespace IS.DaldeNia.DAL.Exam
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Platform.DAL.Common;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.Platform.DAL.Common.DAL.Abstract;

    /// <summary>
    /// Образовательные организации
    /// </summary>
    public class EducationalInstitutionViewDAO : AbstractViewDAO<EducationalInstitutionView>
    {
        public EducationalInstitutionViewDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        protected override string GetMainQueryString(BaseQueryParam param)
        {
            string queryStr = @"SELECT * FROM vwEducationalInstitution";
            // With no inspectorate_Id the query text stays unfiltered and returns every row of the
            // view.
            if (param.inspectorate_Id.HasValue)
                queryStr += string.Format(" WHERE Inspectorate_Id = {0}", param.inspectorate_Id);
            return queryStr;
        }
    }

    /// <summary>
    /// Образовательные организации
    /// </summary>
    public class EducationalInstitutionDAO : AbstractDAO<EducationalInstitution>
    {
        protected override IQueryable<EducationalInstitution> DbSetView
        {
            get
            {
                // Both navigation properties are loaded in the same query, so callers can read the
                // type and inspectorate without extra round trips.
                return _unitOfWork.DbSet<EducationalInstitution>().Include(x => x.EducationalInstitutionType).Include(y => y.Inspectorate);
            }
        }

        #region .ctor

        public EducationalInstitutionDAO(UnitOfWorkBase context)
            : base(context)
        { }

        #endregion

        public override List<EducationalInstitution> GetAll()
        {
            // When Current.IsMain is false, only institutions whose Inspectorate_Id equals
            // Current.Inspectorate_Id are returned.
            if (Current.IsMain)
                return DbSetView.ToList();
            return DbSetView.Where(e => e.Inspectorate_Id == Current.Inspectorate_Id).ToList();
        }

        public EducationalInstitution GetByName(string name)
        {
            // Returns null when no name matches; with duplicate names, no ordering is applied, so
            // which match comes back is not fixed.
            return DbSetView.Where(e => e.Name == name)
                .FirstOrDefault();
        }
    }

    public class EducationalInstitutionTypeDAO : AbstractDAO<EducationalInstitutionType>
    {
        public EducationalInstitutionTypeDAO(UnitOfWorkBase context)
            : base(context)
        { }
    }
}
