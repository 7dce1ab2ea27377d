namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// Per inspectorate: the protocols, examinees and passed sittings of the period.
    /// </summary>
    public class ExamsReport1View
    {
        public int InspectorateCode { get; set; }
        public string InspectorateName { get; set; }
        public int ProtocolCount { get; set; }
        public int ExamineeCount { get; set; }
        public int PassedCount { get; set; }
    }
}
