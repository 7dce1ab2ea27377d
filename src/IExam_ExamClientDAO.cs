/*
 * Declares Exam_ExamClient lookups by inspector or id, a role-creation step taking an optional
 * start date, and a name check.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public interface IExam_ExamClientDAO
    {
        List<Exam_ExamClient> GetForInspector(long inspectorid, bool isMain);

        Exam_ExamClient GetById(long id);

        void CreateDefaultRoles(long examClient_id, DateTime? startDate);
        bool IsNameAllowed(long id, string name);
    }
}
