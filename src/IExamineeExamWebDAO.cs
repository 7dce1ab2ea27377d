/*
 * Declares one lookup returning ExamineeExam rows selected by optional exam, institution exam id
 * or guid.
 */
using IS.DaldeNia.Core.Data;
using System;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.Exam
{
    public interface IExamineeExamWebDAO
    {
        List<ExamineeExam> GetByExamOrIntitution(long? examId, long? institutionExam_Id, Guid? InstitutionGuid);
    }
}
