namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// The value searched for in one column.
    /// </summary>
    public class SearchItem
    {
        public string Value { get; set; }
    }
}
