/*
 * Reads and updates examinees' education documents, with each document loaded together with its
 * examinee. Documents can be found by examinee id or by an institution key and GUID pair. Marking
 * a document inactive saves it immediately. The main list query merges stored documents with
 * unsaved edits and deletions carried in ExamineeEducationDocumentQueryParam.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.Exam;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeEducationDocumentDAO : AbstractDAO<ExamineeEducationDocument>
    {
        #region .ctor

        public ExamineeEducationDocumentDAO(UnitOfWorkBase context)
            : base(context)
        { }

        #endregion

        protected override IQueryable<ExamineeEducationDocument> DbSetView
        {
            get
            {
                // Adds the examinee to whatever the base view already loads.
                return base.DbSetView.Include(x => x.Examinee);
            }
        }

        /// <summary>
        /// Вытягивает активные документы об образовании экзаменуемого
        /// </summary>
        /// <param name="id">Ключ экзаменуемого</param>
        /// <param name="institutionExamineeId">Ключ для учебного заведения</param>
        /// <param name="institutionGuid">GUID для учебного заведения</param>
        /// <returns></returns>
        public List<ExamineeEducationDocument> Get(long? id, long? institutionExamineeId, System.Guid? institutionGuid)
        {
            // This reads DbSet, not DbSetView, so Examinee is not loaded here; a document with
            // IsActive null counts as active.
            return (DbSet.Where(x => (x.Examinee_Id == id || (institutionExamineeId != null && x.InstitutionExaminee_Id == institutionExamineeId && x.Institution_Guid == institutionGuid))
                && (x.IsActive == null || x.IsActive == true))).ToList();
        }

        public void Deactivate(ExamineeEducationDocument eed)
        {
            // Single throws when no document has that Id.
            DbSetView.Single(x => x.Id == eed.Id).IsActive = false;
            // SaveChanges commits every pending change in the shared unit of work, not just this
            // flag.
            _unitOfWork.SaveChanges();
        }

        protected override IQueryable<ExamineeEducationDocument> GetAllQueryMain(BaseQueryParam param)
        {
            // Any other parameter type is rejected with an exception.
            if (!(param is ExamineeEducationDocumentQueryParam)) throw new System.Exception("Параметры не являются ExamineeEducationDocumentQueryParam.");
            ExamineeEducationDocumentQueryParam examineeEducationDocumentQueryParam = (ExamineeEducationDocumentQueryParam)param;
            // Stored documents are materialized here, so the later filters run in memory.
            var resultQuery = DbSet.Where(x => x.Examinee_Id == examineeEducationDocumentQueryParam.Examinee_Id)
                .ToList();

            if (examineeEducationDocumentQueryParam.ChangedEducationDocument != null && examineeEducationDocumentQueryParam.ChangedEducationDocument.Count > 0)
            {
                // Only changed documents with a positive Id replace stored ones. Example: stored
                // ids 1, 2, 3 with changed ids 2 and 0 give 1, 3, then the edited 2 and the new 0.
                var listIds = examineeEducationDocumentQueryParam.ChangedEducationDocument.Where(x => x.Id > 0).Select(x => x.Id).ToList();
                resultQuery = resultQuery.Where(x => !listIds.Contains(x.Id)).ToList();
                resultQuery.AddRange(examineeEducationDocumentQueryParam.ChangedEducationDocument);
            }

            if (examineeEducationDocumentQueryParam.DeletedEducationDocumentIds != null && examineeEducationDocumentQueryParam.DeletedEducationDocumentIds.Count > 0)
            {
                // Removal also drops appended changed documents whose Id is listed as deleted.
                resultQuery = resultQuery.Where(x => !examineeEducationDocumentQueryParam.DeletedEducationDocumentIds.Contains(x.Id)).ToList();
            }
            // The result is an in-memory queryable, so further operators run in memory.
            return resultQuery.AsQueryable();
        }
    }
}
