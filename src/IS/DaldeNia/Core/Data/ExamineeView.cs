/*
 * Mirrors Examinee's stored columns as a read-only row. It has no Inspectorate navigation, no
 * password and no education documents. Program prints Number and names from it.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwExaminee.
    /// </summary>
    public class ExamineeView
    {
        public long Id { get; set; }
        public long? Number { get; set; }
        public string FirstName { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public DateTime? BirthDate { get; set; }
        public long? Inspectorate_Id { get; set; }
        public long? ExamClient_Id { get; set; }
        public long? Institution_Id { get; set; }
        public Guid? Institution_Guid { get; set; }
        public bool IsActive { get; set; }
    }
}
