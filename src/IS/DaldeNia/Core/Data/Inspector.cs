namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An inspector of an inspectorate.
    /// </summary>
    public class Inspector
    {
        public long Id { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        public long? Inspectorate_Id { get; set; }
    }
}
