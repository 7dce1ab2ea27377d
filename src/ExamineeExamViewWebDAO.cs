/*
 * Returns one page of active rows from the examinee-exam view for an exam, matched either by
 * Exam_Id or by the InstitutionExam_Id and Institution_Guid pair. Both methods run only that
 * filter in the database, then apply the dynamic search, sorting, counting and paging in memory on
 * the fully loaded list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeExamViewWebDAO : ExamineeExamViewDAO
    {
        public ExamineeExamViewWebDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public List<ExamineeExamView> GetWithPaging(long? exam_Id, long? institutionExam_Id,Guid? institution_Guid, int page, int limit, string sort, string defaultSort, Dictionary<string, SearchItem> search,
                                                    Dictionary<string, string> searchType, out int count)
        {
            // Placeholder order differs from argument order: {0} is institutionExam_Id, {1} is
            // exam_Id and {2} is the guid as a string, or null when it has no value.
            var allItems = _unitOfWork.ExecuteQuery<ExamineeExamView>("SELECT * FROM " + viewName + " WHERE ((InstitutionExam_Id = {0} AND Institution_Guid={2}) OR (Exam_Id={1})) AND IsActive=1",
                                    institutionExam_Id, exam_Id, institution_Guid.HasValue ? institution_Guid.ToString() : null).ToList()
                                    .WhereDynamic(search, searchType).OrderDynamic(sort, defaultSort).ToList();
            // count is the number of rows left after the dynamic search and before paging.
            count = allItems.Count;

            // page is one-based: page 3 with limit 20 skips 40 rows and takes the next 20.
            return allItems.Skip((page - 1) * limit)
                .Take(limit).ToList();
        }

        public List<ExamineeExamViewWeb> GetLinqWithPaging(long? exam_Id, long? institutionExam_Id, Guid? institution_Guid, int page, int limit, string sort, string defaultSort, Dictionary<string, string> search,
                                                    out int count)
        {
            var viewWebs = _unitOfWork.ExecuteQuery<ExamineeExamViewWeb>("SELECT * FROM " + viewName + " WHERE ((InstitutionExam_Id = {0} AND Institution_Guid={2}) OR (Exam_Id={1})) AND IsActive=1",
                                    institutionExam_Id, exam_Id, institution_Guid.HasValue ? institution_Guid.ToString() : null).ToList()
                                    .WhereDynamic(search == null ? null : search.ToDictionary(x => x.Key, x => new SearchItem { Value = x.Value }), null)
                                    .OrderDynamic(sort, defaultSort).ToList();
            count = viewWebs.Count;

            return viewWebs.Skip((page - 1) * limit).Take(limit).ToList();
        }
    }
}
