using IS.DaldeNia.DAL.Exam;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// Data access for exams. Ordinary exams are only deactivated on delete, while institution
    /// protocols are removed outright (see DeleteAndCommit).
    /// </summary>
    public class ExamDAO : AbstractDAO<Core.Data.Exam>, IExamDAO
    {
        /// <summary>
        /// Инициализация объекта <see cref="ExamDAO" />.
        /// </summary>
        /// <param name="context">Контекст данных.</param>
        public ExamDAO(UnitOfWorkBase context) : base(context)
        {
        }

        /// <summary>
        /// Переопределение свойства <see cref="AbstractDAO{T}.DbSetView" />,
        /// для работы сущности вместе с <see cref="Inspectorate" />.
        /// </summary>
        protected override IQueryable<Core.Data.Exam> DbSetView
        {
            get
            {
                // Every read through DbSetView eager-loads Inspectorate. Exists and
                // GetListExamMail query DbSet directly and do not load it.
                return DbSet.Include(x => x.Inspectorate);
            }
        }

        /// <summary>
        /// Метод, который отмечает запись как неактивную.
        /// </summary>
        /// <param name="id">Идентификатор записи.</param>
        public void Deactivate(long id)
        {
            // Single throws when no exam has this id, so an unknown id fails before anything is
            // saved. The row is only flagged inactive and is never removed.
            DbSetView.Single(x => x.Id == id).IsActive = false;
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Серверная часть алгоритма формирования номера протокола.
        /// Также может быть выполнена на клиенте после получения максимального использованного номера.
        /// </summary>
        /// <param name="year">Год.</param>
        /// <param name="currentInspectorate_Id">Идентификатор текущего органа контроля.</param>
        /// <param name="currentInspectorateCode">Код текущего органа контроля.</param>
        /// <param name="currentRegionCode">Код текущего региона.</param>
        /// <returns>Номер протокола.</returns>
        public string GetExamNumber(int year, long? currentInspectorate_Id, int currentInspectorateCode, byte currentRegionCode)
        {
            // The number is laid out as region*10^13 + inspectorate code*10^10 + workplace
            // code*10^9 + year*10^5 + sequence. For example, region 7, inspectorate 123, workplace
            // 4 and year 2024 give 71234202400001 for the first exam. All exams are loaded and
            // filtered in memory.
            List<Core.Data.Exam> protocols = GetAll();
            // -1 means no matching protocol was found. Any parsed non-negative number is larger,
            // so the first match always replaces it.
            long maxProtocolNumber = -1;

            //Максимальный РПН в рамках учреждения и года
            foreach (Core.Data.Exam protocol in protocols)
            {
                long protocolNumber;
                // Only active, numeric protocols of this inspectorate without an Institution_Guid
                // count. The year is read from digits 5 to 8 counted from the right: for
                // 71234202400001, (202400001 - 1) / 100000 = 2024. Digits above the year are not
                // compared.
                if (protocol.Inspectorate_Id == currentInspectorate_Id
                    && !protocol.Institution_Guid.HasValue
                    && long.TryParse(protocol.ProtocolNumber, out protocolNumber)
                    && (Convert.ToInt64(protocol.ProtocolNumber) % (int)Math.Pow(10, 9) -
                        Convert.ToInt64(protocol.ProtocolNumber) % (int)Math.Pow(10, 5)) / (int)Math.Pow(10, 5) == year
                    && protocol.IsActive
                    && Convert.ToInt64(protocol.ProtocolNumber) > maxProtocolNumber)
                {
                    // The largest value kept here decides the result. Its lowest five digits are
                    // the sequence. Below 99999 the next number is max + 1. At 99999 the same
                    // number is returned again rather than carrying into the year digits.
                    maxProtocolNumber = Convert.ToInt64(protocol.ProtocolNumber);
                }
            }


            //Если экзаменов в рамках учреждения и года не было
            //Начинаем заполнять по-порядку
            if (maxProtocolNumber == -1)
                return (Current.WorkplaceCode * Convert.ToInt64(Math.Pow(10, 9)) + currentInspectorateCode * Convert.ToInt64(Math.Pow(10, 10)) + currentRegionCode * Convert.ToInt64(Math.Pow(10, 13)) + year * Convert.ToInt64(Math.Pow(10, 5)) + 1).ToString();

            //Следующий номер, если серия не исчерпана, иначе максимальный номер серии
            return (maxProtocolNumber % 100000 != 99999 ? maxProtocolNumber + 1 : maxProtocolNumber).ToString();
        }

        /// <summary>
        /// Добавлены проверки из ACCESS версии - добавляем экзамен, если еще нет экзамена с таким номером
        /// </summary>
        /// <param name="newNumber">Новый номер</param>
        /// <param name="examclientId">Идентификатор ID учреждения экзаменуемого </param>
        /// <returns>Признак существования активного экзамена с таким номером.</returns>
        public bool Exists(string newNumber, long? examclientId)
        {
            // Inactive exams are ignored, so the number of a deactivated exam counts as free. The
            // check is limited to one exam client.
            return DbSet.Any(x => x.ProtocolNumber == newNumber && x.ExamClient_Id == examclientId && x.IsActive);
        }

        /// <summary>
        /// Получить экзамен по ID и Guid учреждения.
        /// </summary>
        /// <param name="id">Идентификатор учреждения.</param>
        /// <param name="institutionGuid">Guid учреждения.</param>
        /// <returns>Экзамен.</returns>
        public Core.Data.Exam GetByInstitutionId(long id, Guid institutionGuid)
        {
            // id is compared with Institution_Id, not with the exam Id. Returns null when nothing
            // matches.
            return DbSetView.FirstOrDefault(x => x.Institution_Id == id && x.Institution_Guid == institutionGuid);
        }

        /// <summary>
        /// Получить экзамен по ID учреждения.
        /// </summary>
        /// <param name="id">Идентификатор учреждения.</param>
        /// <returns>Экзамен.</returns>
        public Core.Data.Exam GetByInstitutionExamId(long id)
        {
            return DbSetView.FirstOrDefault(x => x.Institution_Id == id);
        }

        /// <summary>
        /// Получить список экзаменов по идентификатору органа контроля..
        /// </summary>
        /// <param name="inspectorateId">Идентификатор органа контроля.</param>
        /// <returns>Список экзаменов.</returns>
        public List<Core.Data.Exam> GetByInspectorateId(long? inspectorateId)
        {
            // A null inspectorate returns the active exams of every inspectorate. Filtering runs
            // in memory after GetAll.
            if (inspectorateId == null)
                return GetAll().Where(e => e.IsActive == true).ToList();

            return GetAll().Where(e => e.Inspectorate_Id == inspectorateId && e.IsActive == true).ToList();
        }

        /// <summary>
        /// Получить максимальный номер протокола для данного ExamClientId.
        /// </summary>
        /// <param name="ExamClientId">ID учреждения экзаменуемого.</param>
        /// <returns>Максимальный номер протокола.</returns>
        public long GetMaxProtocolNumber(long ExamClientId)
        {
            // Returns 0 when the client has no exams or none with a numeric number. Inactive exams
            // are included, and non-numeric numbers are skipped.
            long number = 0, max = 0;
            foreach (var exam in GetAll().Where(e=>e.ExamClient_Id == ExamClientId))
            {
                if (long.TryParse(exam.ProtocolNumber, out number) && number > max)
                {
                    max = number;
                }
            }
            return max;
        }


        /// <summary>
        /// Удаление Протокола учреждения.
        /// </summary>
        /// <param name="id">Идентификатор учреждения.</param>
        public void DeleteInstitutionProtocol(long id)
        {
            // The child DAO shares _unitOfWork, so its deletions and the exam deletion go through
            // the same context and are committed by the SaveChanges below. Examinee links are
            // removed before the exam itself.
            var examineeExamDAO = new ExamineeExamDAO(_unitOfWork);

            var examineeExams = examineeExamDAO.GetExamineeExamByExamId(id);
            foreach (var item in examineeExams)
            {
                examineeExamDAO.Delete(item.Id);
            }

            Delete(id);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Получение списк экзаменовь для рассылки писем.
        /// </summary>
        /// <returns>Список экзаменов.</returns>
        public List<Core.Data.Exam> GetListExamMail()
        {
            // The window covers today and tomorrow in local time, and both bounds are exclusive.
            DateTime beginDate = DateHelper.StartOfDay(DateTime.Now);
            DateTime endDate = DateHelper.EndOfDay(DateTime.Now.AddDays(1));

            return DbSet.Where(x => x.ExamDate > beginDate && x.ExamDate < endDate).ToList();
        }

        /// <summary>
        /// Удаление сущности.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        public override void DeleteAndCommit(Core.Data.Exam entity)
        {
            // Institution protocols (Institution_Guid set) are deleted together with their
            // examinee links. Other exams are only deactivated, and only when no active examinee
            // exam refers to them by Exam_Id or by the institution id and Guid pair. Otherwise
            // ApplicationException is thrown and nothing changes.
            if (entity.Institution_Guid.HasValue)
                DeleteInstitutionProtocol(entity.Id);
            else
                if (!_unitOfWork.DbSet<ExamineeExam>().Where(ee => ee.IsActive &&
                    (ee.Exam_Id == entity.Id ||
                    (ee.InstitutionExam_Id == entity.Institution_Id && ee.Institution_Guid == entity.Institution_Guid)))
                .Any())
                    Deactivate(entity.Id);
                else
                    throw new ApplicationException("Нельзя удалять экзамены с добавленными экзаменуемыми.");
        }

        /// <summary>
        /// Получить список инспекторов постранично с фильтром для редактирования протокола.
        /// </summary>
        /// <param name="start">Стартовый индекс.</param>
        /// <param name="limit">Количество записей.</param>
        /// <param name="sort">Сортировка.</param>
        /// <param name="search">Поиск.</param>
        /// <param name="examclient_Id">Идентификатор учреждения.</param>
        /// <param name="count">Итоговое количество записей.</param>
        /// <returns>Список инспекторов.</returns>
        public List<InspectorView> GetSelectInspectorToProtocolPagging(int start, int limit, string sort, string search, long? examclient_Id, out int count)
        {
            object[] parameters;
            string sqlQuery;
            // The builder fills parameters. The same array serves both the count query and the
            // page query, so search text appended here must not need extra placeholders.
            sqlQuery = Infrastructure.SqlQueryCreater.BuildSelectInspectorToProtocolSqlQuery(examclient_Id, out parameters);
            if (!String.IsNullOrWhiteSpace(search))
                sqlQuery += search;
            // The query is wrapped as a derived table aliased t so its rows can be counted before
            // paging.
            count = _unitOfWork.ExecuteQuery<int>("SELECT COUNT(*) FROM (" + sqlQuery + ") t", parameters).First();

            // With zero rows the paging query is skipped and an empty list is returned.
            if (count > 0)
                return _unitOfWork.ExecuteQuery<InspectorView>(GetPagingWithIndex(sqlQuery, start, limit, sort), parameters).ToList();

            return new List<InspectorView>();
        }
    }
}
