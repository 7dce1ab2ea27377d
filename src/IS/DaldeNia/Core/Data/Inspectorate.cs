namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An inspectorate (орган контроля).
    /// </summary>
    public class Inspectorate
    {
        public long Id { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
    }
}
