/*
 * Builds the exam-registration EF6 model over a connection the caller passes in. The static
 * constructor turns off database initialization once for the type. OnModelCreating puts each
 * entity in the model and names its table by one convention.
 */
using System.Data.Common;
using System.Data.Entity;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// The exam-registration model over an open connection. Every entity maps to the table (or
    /// view) named after its class with "Set" added; foreign keys are the &lt;Name&gt;_Id properties.
    /// </summary>
    public class UnitOfWork : UnitOfWorkBase
    {
        static UnitOfWork()
        {
            // With a null initializer, EF never creates the database for this context and never
            // checks its schema against the model.
            System.Data.Entity.Database.SetInitializer<UnitOfWork>(null);
        }

        public UnitOfWork(DbConnection connection)
            : base(connection)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Each type listed here is in the model, so DbSet<T>() and the DAOs' queries can reach
            // it.
            modelBuilder.Entity<Core.Data.Exam>();
            modelBuilder.Entity<Examinee>();
            modelBuilder.Entity<ExamineeExam>();
            modelBuilder.Entity<ExamineeEducationDocument>();
            modelBuilder.Entity<Exam_ExamClient>();
            modelBuilder.Entity<ExamClientInspector>();
            modelBuilder.Entity<Exam_User>();
            modelBuilder.Entity<Exam_UserView>();
            modelBuilder.Entity<Exam_Role>();
            modelBuilder.Entity<TypeExam>();
            modelBuilder.Entity<ExamStatus>();
            modelBuilder.Entity<EducationalInstitution>();
            modelBuilder.Entity<EducationalInstitutionType>();
            modelBuilder.Entity<Inspectorate>();
            modelBuilder.Entity<Inspector>();
            // The convention covers every entity in the model, including those reached through
            // navigation properties, so Exam_UserView reads Exam_UserViewSet and Inspector reads
            // InspectorSet.
            modelBuilder.Types().Configure(x => x.ToTable(x.ClrType.Name + "Set"));
        }
    }
}
