/*
 * Lists the roles of one exam client by filtering the base DbSetView on ExamClient_Id, with no
 * other filter applied.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_RoleDAO : AbstractDAO<Exam_Role>
    {
        public Exam_RoleDAO(UnitOfWorkBase context) : base(context) { }

        public List<Exam_Role> GetByExamClient_Id(long examClient_Id)
        {
            return DbSetView.Where(x => x.ExamClient_Id == examClient_Id).ToList();
        }

    }
}
