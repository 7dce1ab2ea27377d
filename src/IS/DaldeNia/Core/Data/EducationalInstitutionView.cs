/*
 * Holds a flattened read-only row in which the type and the inspectorate appear by name, and only
 * Inspectorate_Id is kept as a key.
 */
namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwEducationalInstitution.
    /// </summary>
    public class EducationalInstitutionView
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long? Inspectorate_Id { get; set; }
        public string EducationalInstitutionTypeName { get; set; }
        public string InspectorateName { get; set; }
    }
}
