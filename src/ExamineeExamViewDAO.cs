using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.DAL.Exam.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Представление связи между экзаменуемым и экзаменом.
    /// </summary>
    public class ExamineeExamViewDAO : AbstractRegisterDAO<ExamineeExamView>
    {
        /// <summary>
        /// Инициализация объекта <see cref="ExamineeExamViewDAO" />.
        /// </summary>
        /// <param name="context">Контекст данных.</param>
        public ExamineeExamViewDAO(UnitOfWorkBase context) : base(context)
        {
        }

        /// <summary>
        /// Имя регистра.
        /// </summary>
        protected override string registerName
        {
            get { return LogReportConsts.RegisterExam; }
        }

        /// <summary>
        /// Свойство переопределяет название представления для регионов 50, 71 и 77.
        /// </summary>
        protected override string viewName
        {
            get
            {
                // Regions 50, 71 and 77 read from vwExamineeExam50. Every query in this class
                // concatenates viewName, so they all switch together.
                if (Current.RegionCode == 50 || Current.RegionCode == 71 || Current.RegionCode == 77)
                {
                    return "vwExamineeExam50";
                }
                return "vwExamineeExam";
            }
        }

        /// <summary>
        /// Сортировка.
        /// </summary>
        protected override string orderBy
        {
            get
            {
                return "TypeExamName";
            }
        }

        /// <summary>
        /// Удаление записи с подтверждением.
        /// </summary>
        /// <param name="id">Идентификатор записи.</param>
        public override void DeleteAndCommit(long id)
        {
            // Deletion is handed to ExamineeExamDAO on the same unit of work.
            var examineeExamDAO = new ExamineeExamDAO(_unitOfWork);
            examineeExamDAO.DeleteAndCommit(id);
        }

        /// <summary>
        /// Получение из БД экзаменов.
        /// </summary>
        /// <param name="exam_Id">Идентификатор экзамена.</param>
        /// <param name="institutionExam_Id">Идентификатор экзамена учреждения.</param>
        /// <param name="institution_Guid">Уникальный идентификатор учреждения.</param>
        /// <returns>Список экзаменов.</returns>
        public List<ExamineeExamView> Get(long? exam_Id, long? institutionExam_Id, Guid? institution_Guid)
        {
            // Placeholder order differs from parameter order: {0} is institutionExam_Id, {1} is
            // exam_Id, and {2} is the Guid as a string. A row matches either by the institution id
            // and Guid pair or by Exam_Id. Only active rows are returned, sorted in SQL by first
            // name. A null argument matches nothing on its side, since "= NULL" is never true
            // under standard SQL null handling.
            return _unitOfWork.ExecuteQuery<ExamineeExamView>("SELECT * FROM " + viewName + " WHERE ((InstitutionExam_Id IS NOT NULL AND InstitutionExam_Id = {0} AND Institution_Guid IS NOT NULL AND Institution_Guid={2}) OR (Exam_Id IS NOT NULL AND Exam_Id={1})) AND IsActive=1 ORDER BY ExamineeFirstName",
                                               institutionExam_Id, exam_Id, institution_Guid.HasValue ? institution_Guid.ToString() : null).ToList();
        }

        /// <summary>
        /// Получение из БД экзаменов для групповых сертификатов.
        /// </summary>
        /// <param name="exam_Id">Идентификатор экзамена.</param>
        /// <param name="institutionExam_Id">Идентификатор экзамена учреждения.</param>
        /// <param name="institution_Guid">Уникальный идентификатор учреждения.</param>
        /// <returns>Список экзаменов.</returns>
        public List<ExamineeExamView> GetForCertificateGroup(long? exam_Id, long? institutionExam_Id, Guid? institution_Guid)
        {
            // Matching is the same as in Get, without the IS NOT NULL guards, plus Operation_Id IS
            // NULL. Sorting by first name happens on the returned rows rather than in SQL.
            return _unitOfWork.ExecuteQuery<ExamineeExamView>("SELECT * FROM " + viewName + " WHERE ((InstitutionExam_Id = {0} AND Institution_Guid={2}) OR (Exam_Id={1})) AND IsActive=1 AND Operation_Id IS NULL",
                                              institutionExam_Id, exam_Id, institution_Guid.HasValue ? institution_Guid.ToString() : null)
                                              .OrderBy(x => x.ExamineeFirstName).ToList();
        }

        /// <summary>
        /// Получение всех данных.
        /// </summary>
        /// <returns>Список всех данных.</returns>
        public override List<ExamineeExamView> GetAll()
        {
            // Only active rows are returned, sorted by first name after reading.
            return _unitOfWork.ExecuteQuery<ExamineeExamView>("SELECT * FROM " + viewName + " WHERE IsActive=1").OrderBy(x => x.ExamineeFirstName).ToList();
        }

        /// <summary>
        /// Получение данных для диаграмм по орагнанм контроля.
        /// </summary>
        /// <param name="inspectorate_Id">Идентификатор органа контроля.</param>
        /// <param name="startDate">Начальная дата.</param>
        /// <param name="endDate">Конечная дата.</param>
        /// <returns>Список данных.</returns>
        public List<ExamineeExamDiagrammView> GetDiagrammDataByInspectorate(long? inspectorate_Id, DateTime? startDate, DateTime? endDate)
        {
            // Percentages are rounded to 4 places and cast to decimal(18,4) in SQL. The nullable
            // arguments are passed to the database function unchanged.
            return _unitOfWork.ExecuteQuery<ExamineeExamDiagrammView>(@"SELECT Inspectorate_Id, ExamineeCount,
                Cast(Round(PassedPercent, 4) as decimal(18,4))  as PassedPercent, Cast(Round(AllowedPercent, 4) as decimal(18,4)) as AllowedPercent
                FROM fnGetExamineeExamByInspectorate({0},{1},{2})",
                inspectorate_Id, startDate, endDate).ToList();
        }

        /// <summary>
        /// Получение данных для диаграм по месяцам.
        /// </summary>
        /// <param name="inspectorate_Id">Идентификатор органа контроля.</param>
        /// <param name="startDate">Начальная дата.</param>
        /// <param name="endDate">Конечная дата.</param>
        /// <returns>Список данных.</returns>
        public List<ExamineeExamDiagrammView> GetDiagrammDataByMonth(long? inspectorate_Id, DateTime? startDate, DateTime? endDate)
        {
            return _unitOfWork.ExecuteQuery<ExamineeExamDiagrammView>(@"SELECT Month(CurrentMonth) as Month, Year(CurrentMonth) as Year,
                ExamineeCount, Cast(Round(PassedPercent,4) as decimal(18,4)) as PassedPercent, Cast(Round(AllowedPercent,4) as decimal(18,4))  as AllowedPercent
                FROM fnGetExamineeExamByMonth({0},{1},{2})",
                inspectorate_Id, startDate, endDate).ToList();
        }

        /// <summary>
        /// Получение данных для диаграм по годам.
        /// </summary>
        /// <param name="inspectorate_Id">Идентификатор органа контроля.</param>
        /// <param name="startDate">Начальная дата.</param>
        /// <param name="endDate">Конечная дата.</param>
        /// <returns>Список данных.</returns>
        public List<ExamineeExamDiagrammView> GetDiagrammDataByYear(long? inspectorate_Id, DateTime? startDate, DateTime? endDate)
        {
            // Both Month and Year are taken from the CurrentYear column.
            return _unitOfWork.ExecuteQuery<ExamineeExamDiagrammView>(@"SELECT Month(CurrentYear) as Month, Year(CurrentYear) as Year, ExamineeCount,
                Cast(Round(PassedPercent,4) as decimal(18,4)) as PassedPercent, Cast(Round(AllowedPercent,4) as decimal(18,4)) as AllowedPercent
                FROM fnGetExamineeExamByYear({0},{1},{2})",
                inspectorate_Id, startDate, endDate).ToList();
        }

        /// <summary>
        /// Получение по паролю.
        /// </summary>
        /// <param name="examineePassword">Пароль.</param>
        /// <param name="institutionExam_Id">Идентификатор экзамена учреждения.</param>
        /// <param name="institution_Guid">Уникальный идентификатор учреждения.</param>
        /// <returns>Экзамен.</returns>
        public ExamineeExamView GetByPassword(string examineePassword, long? institutionExam_Id, Guid? institution_Guid)
        {
            // Rows whose InstitutionExam_Id or Institution_Guid is null match whatever ids are
            // passed. With a null argument, only rows where that column is null match. When
            // several rows share the password, the first by first name is returned, and null when
            // none match.
            return _unitOfWork.ExecuteQuery<ExamineeExamView>("SELECT * FROM " + viewName + " WHERE ExamineePassword = {0} AND (InstitutionExam_Id={1} OR InstitutionExam_Id IS NULL) AND (Institution_Guid={2} OR Institution_Guid IS NULL) AND IsActive=1 ORDER BY ExamineeFirstName",
                                              examineePassword, institutionExam_Id, institution_Guid.HasValue ? institution_Guid.ToString() : null).FirstOrDefault();
        }

        /// <summary>
        /// Получение данных об участниках на экзамена по идентификатору inExam и pguID.
        /// </summary>
        /// <param name="exam_Id">Идентификатор экзамена.</param>
        /// <param name="pguId">Ид портала ГУ.</param>
        /// <returns>Список экзаменов.</returns>
        public List<ExamineeExamView> GetInExamByPguId(long exam_Id, string pguId)
        {
            // A null pguId matches no row, because PguId = NULL is never true in SQL.
            return _unitOfWork.ExecuteQuery<ExamineeExamView>("SELECT * FROM " + viewName + " WHERE Exam_Id={0} AND IsActive=1 AND PguId={1}",
                                              exam_Id, pguId).OrderBy(x => x.ExamineeFirstName).ToList();
        }
    }
}
