/*
 * Declares retrieval of ExamineeExam lists either by exam id or by an institution's optional id or
 * guid.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public interface IExamineeExamDAO
    {
        
       List<ExamineeExam> GetExamineeExamByExamId(long examId);

        List<ExamineeExam> GetExamineeExamByInstitutionId(long? institutionId, Guid? institutionGuid);

    }
}
