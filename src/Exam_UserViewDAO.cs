/*
 * Builds user views by joining Exam_UserSet with Exam_RoleSet and Exam_ExamClientSet, which adds
 * the role name and the client's full name to each active user. Results come either for all
 * clients or for a given list of them.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_UserViewDAO : AbstractDAO<Exam_UserView>
    {
        public Exam_UserViewDAO(UnitOfWorkBase context) : base(context) { }

        public override List<Exam_UserView> GetAll()
        {
            // The inner joins drop any user whose Role_Id or ExamClient_Id has no matching row.
            return _unitOfWork.ExecuteQuery<Exam_UserView>(@"SELECT u.Id, Post, u.Name, Surname, Lastname, Role_Id, u.ExamClient_Id, u.IsActive, u.Login, u.Password, r.Name as RoleName, c.FullName as ExamClientFullName FROM Exam_UserSet u JOIN Exam_RoleSet r on r.Id = u.Role_Id JOIN Exam_ExamClientSet c on c.Id = u.ExamClient_Id Where u.IsActive=1").ToList();
        }
        
        public List<Exam_UserView> Get(List<Exam_ExamClient> list)
        {
            // DALDENIA-511
            List<Exam_UserView> returnList = new List<Exam_UserView>();
            
            // Runs one query per client, and an empty list gives an empty result. Each batch holds
            // a single ExamClient_Id, so the OrderBy leaves it unchanged and the result follows
            // the order of the input list.
            foreach (Exam_ExamClient examclient in list)
            {
                List<Exam_UserView> templist = _unitOfWork.ExecuteQuery<Exam_UserView>(@"SELECT u.Id, Post, u.Name, Surname, Lastname, Role_Id, u.ExamClient_Id, u.IsActive, u.Login, u.Password, r.Name as RoleName, c.FullName as ExamClientFullName FROM Exam_UserSet u JOIN Exam_RoleSet r on r.Id = u.Role_Id JOIN Exam_ExamClientSet c on c.Id = u.ExamClient_Id Where u.IsActive=1 and u.ExamClient_Id={0}", examclient.Id).OrderBy(x => x.ExamClient_Id).ToList();
                returnList.AddRange(templist);
            }
            return returnList;
        }
    }
}
