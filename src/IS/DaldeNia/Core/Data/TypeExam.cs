namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An exam type; those of group "1" are the categories.
    /// </summary>
    public class TypeExam
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Groupp { get; set; }
    }
}
