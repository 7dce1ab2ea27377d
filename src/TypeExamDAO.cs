/*
 * Looks up exam types by name and lists the distinct-named categories in group "1".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class TypeExamDAO : AbstractDAO<TypeExam>
    {
        public TypeExamDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public TypeExam GetTypeExamByName(string title)
        {
            // First throws InvalidOperationException when no type has this name.
            return DbSet.First(x => x.Name == title);
        }

        public List<TypeExam> GetUniqueCategories()
        {
            List<TypeExam> typeExams = GetAll().Where(x => x.Groupp == "1").OrderBy(x => x.Id).ToList();

            List<TypeExam> unique = new List<TypeExam>();
            // Names are compared with ordinal string equality after sorting by Id, so the
            // lowest-Id type of each name is kept: Ids 3 "A", 5 "A", 7 "B" give 3 and 7.
            foreach (TypeExam cat in typeExams)
            {
                if (!unique.Any(x => x.Name.Equals(cat.Name)))
                {
                    unique.Add(cat);
                }
            }

            return unique;
        }
    }
}
