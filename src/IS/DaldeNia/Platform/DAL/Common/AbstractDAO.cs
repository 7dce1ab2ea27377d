using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Record keeping for one entity type; reads go through DbSetView, which a DAO may widen
    /// with the items it loads.
    /// </summary>
    public abstract class AbstractDAO<T> : IAbstractDAO<T> where T : class
    {
        protected readonly UnitOfWorkBase _unitOfWork;

        protected AbstractDAO(UnitOfWorkBase unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        protected DbSet<T> DbSet
        {
            get { return _unitOfWork.DbSet<T>(); }
        }

        protected virtual IQueryable<T> DbSetView
        {
            get { return DbSet; }
        }

        public virtual T Add(T entity)
        {
            return DbSet.Add(entity);
        }

        /// <summary>
        /// A new instance of the type; it is not added.
        /// </summary>
        public virtual T Create()
        {
            return DbSet.Create();
        }

        public virtual void Delete(T entity)
        {
            DbSet.Remove(entity);
        }

        public virtual void Delete(long id)
        {
            Delete(GetById(id));
        }

        public virtual void DeleteAndCommit(T entity)
        {
            Delete(entity);
            _unitOfWork.SaveChanges();
        }

        public virtual void DeleteAndCommit(long id)
        {
            Delete(id);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Takes the entity out of the context's local set: an added one is forgotten, a stored
        /// one is deleted on the next save.
        /// </summary>
        public virtual void DeleteFromLocal(T entity)
        {
            DbSet.Local.Remove(entity);
        }

        public virtual List<T> GetAll()
        {
            return DbSetView.ToList();
        }

        public List<T> GetAll(BaseQueryParam param)
        {
            return GetAllQueryMain(param).ToList();
        }

        protected virtual IQueryable<T> GetAllQueryMain(BaseQueryParam param)
        {
            return DbSetView;
        }

        /// <summary>
        /// The entity with its items (DbSetView), or null.
        /// </summary>
        public virtual T GetById(long id)
        {
            return DbSetView.FirstOrDefault(PropertyIs("Id", id));
        }

        public virtual T GetByIdWithoutItems(long id)
        {
            return DbSet.Find(id);
        }

        /// <summary>
        /// Only what the context already holds; no query is issued.
        /// </summary>
        public virtual T GetLocalById(long id)
        {
            return DbSet.Local.AsQueryable().FirstOrDefault(PropertyIs("Id", id));
        }

        /// <summary>
        /// What the context holds, else a query to the database.
        /// </summary>
        public virtual T GetLocalByIdWithAllowIssueInContext(long id)
        {
            return GetLocalById(id) ?? GetById(id);
        }

        /// <summary>
        /// The errors of the added and changed entities of this type.
        /// </summary>
        public IEnumerable<DbEntityValidationResult> Validate()
        {
            return _unitOfWork.GetValidationErrors().Where(x => x.Entry.Entity is T);
        }

        public DbEntityValidationResult Validate(T item)
        {
            return _unitOfWork.Entry(item).GetValidationResult();
        }

        /// <summary>
        /// True when no other entity of the type holds the name.
        /// </summary>
        public bool IsNameAllowed(long id, string name)
        {
            var self = PropertyIs("Id", id);
            return !DbSet.Where(PropertyIs("Name", name)).Any(Expression.Lambda<Func<T, bool>>(Expression.Not(self.Body), self.Parameters));
        }

        /// <summary>
        /// The rows start + 1 … start + limit of the SQL, numbered in the order of sort.
        /// </summary>
        public virtual string GetPagingWithIndex(string sql, int start, int limit, string sort)
        {
            return "select * from (select row_number() over(order by " + sort + ") as _pagenumber, t.* from (" + sql +
                   ") t) q where _pagenumber between " + (start + 1) + " and " + (start + limit) + " order by _pagenumber";
        }

        private static Expression<Func<T, bool>> PropertyIs(string property, object value)
        {
            var item = Expression.Parameter(typeof(T), "x");
            var member = Expression.Property(item, property);
            return Expression.Lambda<Func<T, bool>>(Expression.Equal(member, Expression.Constant(value, member.Type)), item);
        }
    }
}
