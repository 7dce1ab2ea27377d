namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwInspector.
    /// </summary>
    public class InspectorView
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string InspectorateName { get; set; }
    }
}
