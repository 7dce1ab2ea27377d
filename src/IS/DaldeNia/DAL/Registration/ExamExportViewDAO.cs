/*
 * Exports exams for the registration journal from the vwExamExport view, ordered by
 * UpdateTimestamp. GetAll returns every row. GetCurrent returns only rows updated after a given
 * timestamp and normalizes each row's Categories text. Known category codes are detected by
 * substring search and rewritten as a comma-separated list in a fixed order. B to F each collapse
 * two wordings into one letter.
 */
namespace IS.DaldeNia.DAL.Registration
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Consts;
    using IS.DaldeNia.Platform.DAL.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Описывает экзамен в журнале регистрации
    /// </summary>
    public class ExamExportViewDAO : AbstractRegisterDAO<ExamExportView>
    {
        #region .ctor

        public ExamExportViewDAO(UnitOfWorkBase context)
            : base(context)
        { }

        #endregion
        #region abstract
        protected override string registerName
        {
            // Names the register this reader serves, as required by AbstractRegisterDAO.
            get { return LogReportConsts.RegisterExam; }
        }

        protected override string viewName
        {
            // The view that both queries read from.
            get { return "vwExamExport"; }
        }

        /// <summary>
        /// order by to view
        /// </summary>
        protected override string orderBy
        {
            // Used as the ORDER BY column and also as the column GetCurrent filters on.
            get { return "UpdateTimestamp"; }
        }
        #endregion

        public override List<ExamExportView> GetAll()
        {
            // Returns all rows with no filter and leaves Categories as stored.
            return _unitOfWork.ExecuteQuery<ExamExportView>(
                String.Format(@"SELECT * FROM {0} ORDER BY {1}", viewName, orderBy)).ToList();
        }

        /// <summary>
        /// minTimestamp is exclusive: rows with exactly that UpdateTimestamp are skipped.
        /// </summary>
        public List<ExamExportView> GetCurrent(long minTimestamp)
        {
            // The format arguments are ordered view, orderBy, timestamp, so {2} refers to
            // minTimestamp.
            List<ExamExportView> list = _unitOfWork.ExecuteQuery<ExamExportView>(
                String.Format(@"SELECT * FROM {0} WHERE UpdateTimestamp>{2} ORDER BY {1}", 
                viewName, orderBy, minTimestamp.ToString())).ToList();
            foreach (ExamExportView item in list)
            {
                // A row with null Categories ends with an empty string.
                String cat = "";
                if (item.Categories != null)
                {
                    // Each code is matched together with its trailing comma, so one is added
                    // after the code that ends the source text.
                    item.Categories += ",";
                    // This check also matches inside "AIII," and "AIV,", but the result is the
                    // same because each check only appends its own code once.
                    if (item.Categories.IndexOf("AI,") != -1)
                    {
                        cat += "AI, ";
                    }
                    if (item.Categories.IndexOf("AII,") != -1)
                    {
                        cat += "AII, ";
                    }
                    if (item.Categories.IndexOf("AIII,") != -1)
                    {
                        cat += "AIII, ";
                    }
                    if (item.Categories.IndexOf("AIV,") != -1)
                    {
                        cat += "AIV, ";
                    }
                    // B is emitted once whether either wording, or both, is present.
                    if ((item.Categories.IndexOf("B (Безопасная эксплуатация),") != -1) || (item.Categories.IndexOf("B (Эксплуатация машин),") != -1))
                    {
                        cat += "B, ";
                    }
                    if ((item.Categories.IndexOf("C (Безопасная эксплуатация),") != -1) || (item.Categories.IndexOf("C (Эксплуатация машин),") != -1))
                    {
                        cat += "C, ";
                    }
                    if ((item.Categories.IndexOf("D (Безопасная эксплуатация),") != -1) || (item.Categories.IndexOf("D (Эксплуатация машин),") != -1))
                    {
                        cat += "D, ";
                    }
                    if ((item.Categories.IndexOf("E (Безопасная эксплуатация),") != -1) || (item.Categories.IndexOf("E (Эксплуатация машин),") != -1))
                    {
                        cat += "E, ";
                    }
                    if ((item.Categories.IndexOf("F (Безопасная эксплуатация),") != -1) || (item.Categories.IndexOf("F (Эксплуатация машин),") != -1))
                    {
                        cat += "F, ";
                    }
                    if (item.Categories.IndexOf("Эл.пр.,") != -1)
                    {
                        cat += "Эл.пр., ";
                    }
                    if (item.Categories.IndexOf("ТМ,") != -1)
                    {
                        cat += "ТМ, ";
                    }
                    if (item.Categories.IndexOf("ПДД,") != -1)
                    {
                        cat += "ПДД, ";
                    }
                }
                // Drops the trailing ", ". Example: "ПДД,AII" becomes "ПДД,AII,", then cat is
                // "AII, ПДД, ", then "AII, ПДД". The output follows the check order, not the
                // source order.
                if (cat.Length > 0)
                {
                    cat = cat.Substring(0, cat.Length - 2);
                }
                // Categories is overwritten on the returned item, so unknown codes in the source
                // text are lost.
                item.Categories = cat;
            }
            return list;
        }

    }
}
