/*
 * Implements IAbstractDAO for Exam_ExamClientDTO, but every member throws NotImplementedException.
 * An instance can therefore be supplied wherever that interface type is required, yet any call on
 * it fails at run time. The class holds no state and takes no unit of work, unlike the DAOs built
 * on AbstractDAO.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam.FakeDAOFroDTOController
{
    public class Exam_ExamClientDTOFakeDAO : IAbstractDAO<Exam_ExamClientDTO>
    {
        public Exam_ExamClientDTO Add(Exam_ExamClientDTO entity)
        {
            throw new NotImplementedException();
        }

        public Exam_ExamClientDTO Create()
        {
            throw new NotImplementedException();
        }

        public void Delete(Exam_ExamClientDTO entity)
        {
            throw new NotImplementedException();
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public void DeleteAndCommit(Exam_ExamClientDTO entity)
        {
            throw new NotImplementedException();
        }

        public void DeleteAndCommit(long id)
        {
            throw new NotImplementedException();
        }

        public void DeleteFromLocal(Exam_ExamClientDTO entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws rather than returning an empty list, so callers cannot treat this as a source
        /// with no rows.
        /// </summary>
        public List<Exam_ExamClientDTO> GetAll()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both GetById and the local lookups below throw for any id, including ids that would
        /// exist elsewhere.
        /// </summary>
        public Exam_ExamClientDTO GetById(long id)
        {
            throw new NotImplementedException();
        }

        public Exam_ExamClientDTO GetByIdWithoutItems(long id)
        {
            throw new NotImplementedException();
        }

        public Exam_ExamClientDTO GetLocalById(long id)
        {
            throw new NotImplementedException();
        }

        public Exam_ExamClientDTO GetLocalByIdWithAllowIssueInContext(long id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both Validate overloads throw, so validation through this interface raises an exception
        /// instead of reporting no errors.
        /// </summary>
        public IEnumerable<DbEntityValidationResult> Validate()
        {
            throw new NotImplementedException();
        }

        public DbEntityValidationResult Validate(Exam_ExamClientDTO item)
        {
            throw new NotImplementedException();
        }
    } 
}
