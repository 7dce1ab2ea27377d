namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Тип образовательной организации
    /// </summary>
    public class EducationalInstitutionType
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
