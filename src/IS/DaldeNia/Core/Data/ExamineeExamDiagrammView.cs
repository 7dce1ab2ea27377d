namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A point of a pass-rate diagram: by inspectorate, or by month and year.
    /// </summary>
    public class ExamineeExamDiagrammView
    {
        public long? Inspectorate_Id { get; set; }
        public int? Month { get; set; }
        public int? Year { get; set; }
        public int ExamineeCount { get; set; }
        public decimal PassedPercent { get; set; }
        public decimal AllowedPercent { get; set; }
    }
}
