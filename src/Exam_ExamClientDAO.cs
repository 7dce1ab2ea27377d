/*
 * Manages exam clients through LINQ and raw SQL. It lists active clients, either overall or for
 * one inspector, and checks that a client name is not used by another client or as an inspector or
 * exam user login. It also seeds a new client's default role, permissions and group. Listing for
 * an inspector joins through ExamClientInspectorSet, and GetNotForInspector takes the complement
 * of those links and loads each remaining client by id.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_ExamClientDAO : AbstractDAO<Exam_ExamClient>, IExam_ExamClientDAO
    {
        public const string EXAM_ROLE_ADMIN = "Администратор";
        public const string EXAM_ROLE_CHIEF = "Преподаватель";
        public const string EXAM_GROUP_TALTATOR = "ГОСТЕХНАДЗОР";

        public Exam_ExamClientDAO(UnitOfWorkBase context) : base(context) { }

        /// <summary>
        /// The LINQ queries below read the full entity set and apply their own IsActive and EndDate
        /// filters.
        /// </summary>
        protected override IQueryable<Exam_ExamClient> DbSetView { get { return _unitOfWork.DbSet<Exam_ExamClient>(); } }


        public override List<Exam_ExamClient> GetAll()
        {
            // Active means IsActive is true and EndDate is either null, so the client never
            // expires, or later than now.
            return DbSetView.Where(x => (x.EndDate > DateTime.Now || x.EndDate == null) && x.IsActive == true).ToList();
        }

        public List<Exam_ExamClient> GetAll(long inspectorateCode, long inspectorId)
        {
            // Code 0 returns every active, unexpired client.
            if (inspectorateCode == 0)
            {
                return DbSetView.Where(x => (x.EndDate > DateTime.Now || x.EndDate == null) && x.IsActive == true).ToList();
            }

            // Past the check above the code is nonzero, so isMain is false here and the
            // inspector's linked clients are returned.
            var isMain = inspectorateCode == 0;
            return GetForInspector(inspectorId, isMain);
                
        }

        /// <summary>
        /// Order matters: the role row must exist before MAX(Id) can find it, and the six
        /// permission rows then reference that id. If the client already had a role of that name,
        /// MAX picks the newest one. At the end an active group named EXAM_GROUP_TALTATOR is
        /// created, running from startDate to a fixed far end date.
        /// </summary>
        public void CreateDefaultRoles(long examClient_id, DateTime? startDate)
        {
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RoleSet(Name, ExamClient_Id, IsBase) VALUES({0}, {1}, 0)",
                                      EXAM_ROLE_CHIEF,examClient_id);

            long roleId = _unitOfWork.ExecuteQuery<long>(@"SELECT MAX(Id) FROM Exam_RoleSet WHERE Name = {0} and ExamClient_Id = {1}",
                                      EXAM_ROLE_CHIEF, examClient_id).FirstOrDefault();

            // The role gets the permissions below; if the lookup above found no row,
            // roleId is 0 and these rows point at role 0.
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RolePermissionSet(Role_Id, Permission_Id) VALUES({0}, {1})",
                                        roleId, Exam_PermissionConsts.EditProtocols);
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RolePermissionSet(Role_Id, Permission_Id) VALUES({0}, {1})",
                                        roleId, Exam_PermissionConsts.EditStudents);
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RolePermissionSet(Role_Id, Permission_Id) VALUES({0}, {1})",
                                        roleId, Exam_PermissionConsts.EditGroups);
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RolePermissionSet(Role_Id, Permission_Id) VALUES({0}, {1})",
                                        roleId, Exam_PermissionConsts.EditResults);
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RolePermissionSet(Role_Id, Permission_Id) VALUES({0}, {1})",
                                            roleId, Exam_PermissionConsts.DeleteWithResults);
            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_RolePermissionSet(Role_Id, Permission_Id) VALUES({0}, {1})",
                                roleId, Exam_PermissionConsts.AccessToForeignExams);


            // для банка данных в обязательном порядке

            _unitOfWork.ExecuteCommand(@"INSERT INTO Exam_GroupSet(Name,StartDate, EndDate ,IsActive,ExamClient_Id) VALUES({0}, {1}, {2}, {3}, {4})",
                                       EXAM_GROUP_TALTATOR, startDate, new DateTime(2099, 1, 1), true, examClient_id);
        }

        /// <summary>
        /// Declared with new, so it hides the base check only when called through this type. A name
        /// held by another client fails. The client's own current name passes at once, so id 5
        /// keeping its name returns true without checking logins. Otherwise the name must not match
        /// any Inspector or Exam_User login.
        /// </summary>
        public new bool IsNameAllowed(long id, string name)
        {
            var group =
                _unitOfWork.DbSet<Exam_ExamClient>()
                .Where(x => x.Name == name)
                .FirstOrDefault();
            if (group != null)
            {
                if (group.Id == id)
                    return true;
                else
                    return false;
            }

            // проверка - нет ли этого userName в системе InspectionSupervision
            var inspectionClient =
                _unitOfWork.DbSet<Inspector>()
                .Where(x => x.Login == name)
                .FirstOrDefault();
            if (inspectionClient != null)
                return false;

            // проверка - нет ли этого userName в СДО
            var userExam =
                _unitOfWork.DbSet<Exam_User>()
                .Where(x => x.Login == name)
                .FirstOrDefault();
            if (userExam != null)
                return false;



            return true;
        }

        /// <summary>
        /// экзаменуемые для инспектора (или для отображения в методаустановки принадлежности к созданию группы).
        /// </summary>
        /// <param name="inspectorid"></param>
        /// <param name="isMain"></param>
        /// <returns></returns>
        public List<Exam_ExamClient> GetForInspector(long inspectorid, bool isMain)
        {
            // The main branch also drops clients whose EndDate has passed, while the join branch
            // filters on IsActive only.
            if (isMain)
                return DbSetView.Where(x => (x.EndDate > DateTime.Now || x.EndDate == null) && x.IsActive == true).ToList();
            else
                return _unitOfWork.ExecuteQuery<Exam_ExamClient>(@"SELECT * FROM Exam_ExamClientSet e INNER JOIN ExamClientInspectorSet ci ON ci.Inspector_Id = {0} WHERE e.Id = ci.ExamClient_Id AND e.IsActive = 1", inspectorid).ToList();
        }


        public List<Exam_Role> GetRolesForExamClient(long examclientid)
        {
            // DISTINCT * compares whole rows, so it removes only exact duplicates.
            return _unitOfWork.ExecuteQuery<Exam_Role>(@"SELECT DISTINCT * FROM Exam_RoleSet WHERE ExamClient_Id = {0}", examclientid).ToList();
        }


        /// <summary>
        /// Для выдачи всех ЭГ, куда данный инспектор пока еще не добавлен
        /// </summary>
        /// <param name="inspectorid"></param>
        /// <returns></returns>
        public List<Exam_ExamClient> GetNotForInspector(long inspectorid)
        {
            List<Exam_ExamClient> exam_ExamClients = new List<Exam_ExamClient>();
            // The first SELECT keeps active, unexpired clients that have no inspector link or a
            // link to some other inspector. EXCEPT then removes every client linked to this
            // inspector. A client linked to inspectors 2 and 4 is thus returned for 3 but not for
            // 4.
            List<long?> exam_ExamClientIds = _unitOfWork.ExecuteQuery<long?>(@"SELECT DISTINCT ec.Id FROM Exam_ExamClientSet ec LEFT JOIN ExamClientInspectorSet i on i.ExamClient_Id = ec.Id WHERE ((i.Inspector_Id is NULL) OR (i.Inspector_Id != {0})) and ((EndDate is null or EndDate > {1}) and IsActive = {2}) EXCEPT SELECT DISTINCT ec.Id FROM Exam_ExamClientSet ec LEFT JOIN ExamClientInspectorSet i on i.ExamClient_Id = ec.Id  where i.Inspector_id = {0}", inspectorid,DateTime.Now,true).ToList();

            // Each id costs one GetById call, and null ids are skipped.
            foreach (long? exam_ExamClient in exam_ExamClientIds)
            {
                if (exam_ExamClient != null)
                {
                    exam_ExamClients.Add(GetById((long)exam_ExamClient));
                }
            }

            return exam_ExamClients;
        }


        public List<Exam_ExamClient> GetAllWithEPGUCode()
        {
            // No IsActive or EndDate filter here, so inactive clients with a CodeEPGU are
            // included.
            return _unitOfWork.DbSet<Exam_ExamClient>().Where(x => x.CodeEPGU != null).ToList();
        }
    }
}
