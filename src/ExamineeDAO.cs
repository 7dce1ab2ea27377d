/*
 * Reads and writes examinees through the shared unit of work, where removal only clears IsActive
 * and is refused while active exam sittings still point at the examinee. DbSetView eager-loads the
 * Inspectorate, so lookups built on it return examinees with that relation filled. New local
 * numbers are derived from the current user's inspectorate. Education documents are attached on
 * demand through ExamineeEducationDocumentDAO, which uses the same unit of work.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeDAO : AbstractDAO<Examinee>, IExamineeDAO
    {
        public ExamineeDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override IQueryable<Examinee> DbSetView
        {
            get { return DbSet.Include(x => x.Inspectorate); }
        }

        /// <summary>
        /// Uses DbSetView, so inactive rows are dropped and Inspectorate is loaded; GetMaxNumber
        /// builds on this.
        /// </summary>
        public override List<Examinee> GetAll()
        {
            return (from item in DbSetView
                    where item.IsActive
                    select item).ToList();
        }

        public long GetExamineeNumber()
        {
            // The join on Inspector narrows the rows to the current inspectorate. Rows carrying an
            // Institution_Guid are left out, so only locally registered examinees count. Max over
            // the nullable Number gives null when nothing matches.
            var number = _unitOfWork.DbSet<Examinee>()
                .Join(_unitOfWork.DbSet<Inspector>(), 
                a => a.Inspectorate_Id, 
                b => b.Inspectorate_Id,
                (c, ip) => new { c, ip })
                .Where(h => h.ip.Inspectorate_Id == Current.Inspectorate_Id && h.c.Institution_Guid == null)
                .Select(h => h.c.Number)
                .Max();

            // With no prior number, the first number is built from the current region,
            // inspectorate and workplace codes with sequence 1; otherwise the highest number plus
            // one, so 500 yields 501.
            return number == null ? DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1) : number.Value + 1;
        }

        public void Deactivate(long id)
        {
            // Single throws when the id is missing or matches more than one row, so nothing is
            // saved in that case.
            DbSetView.Single(x => x.Id == id).IsActive = false;
            _unitOfWork.SaveChanges();
        }

        public bool CheckNoExamineeExam(long id)
        {
            // True when no active sitting belongs to this examinee, either by its id or, for a
            // sitting without an examinee, by the institution key the examinee was registered under.
            var examinee = DbSet.Find(id) ?? new Examinee();
            return !_unitOfWork
                .DbSet<ExamineeExam>()
                .Any(x => (x.Examinee_Id == id && x.IsActive) || (x.Examinee_Id == null && x.InstitutionExaminee_Id == examinee.Institution_Id && x.Institution_Guid == examinee.Institution_Guid && x.IsActive));
        }

        public Examinee GetByInstitutionId(long id, Guid institutionGuid)
        {
            return DbSetView.SingleOrDefault(x => x.Institution_Id == id && x.Institution_Guid == institutionGuid);
        }

        public Examinee GetByInstitutionIdWithDocs(long id, Guid institutionGuid)
        {
            // If nothing matches, the result is null.
            var examinee = DbSetView.SingleOrDefault(x => x.Institution_Id == id && x.Institution_Guid == institutionGuid);
            // Documents are looked up by the examinee's local id together with its institution id
            // and guid.
            if (examinee != null)
                examinee.EducationDocuments = new ExamineeEducationDocumentDAO(_unitOfWork).Get(examinee.Id, examinee.Institution_Id, examinee.Institution_Guid);
            return examinee;
        }

        public long? GetMaxNumber(long ExamClientId)
        {
            // Inactive examinees are excluded; a client with no numbered examinee gives 0 rather
            // than null.
            return GetAll().Where(e => e.ExamClient_Id == ExamClientId).Max(e => e.Number).GetValueOrDefault();
        }

        public long GetGroupGOSTEHNADZOR(long ExamClientId)
        {
            // Takes the highest group id with the fixed name for the client; when no row exists,
            // the SQL MAX is null and 0 is returned.
            return _unitOfWork.ExecuteQuery<long?>("SELECT MAX(Id) FROM Exam_GroupSet WHERE Name = {0} and ExamClient_Id = {1}", "ГОСТЕХНАДЗОР", ExamClientId).FirstOrDefault() ?? 0;
        }

        public Examinee GetByFIOAndBDInExamClient(string firstName, string name, string middleName, DateTime birthDate, long examClient_Id)
        {
            return DbSetView.Where(x => x.IsActive
                                        && x.FirstName == firstName
                                        && x.Name == name
                                        && x.LastName == middleName
                                        && x.BirthDate.Value.Year == birthDate.Year
                                        && x.BirthDate.Value.Month == birthDate.Month
                                        && x.BirthDate.Value.Day == birthDate.Day
                                        && x.ExamClient_Id == examClient_Id).FirstOrDefault();
        }

        public override void Delete(long id)
        {
            // Soft delete only: the row stays and IsActive is cleared. Any active sitting makes
            // this throw instead.
            if (CheckNoExamineeExam(id))
            {
                Deactivate(id);
            }
            else
            {
                throw new ApplicationException("Данный экзаменуемый имеет активные записи прохождения экзамена. Удаление невозможно.");
            }
        }
    }
}
