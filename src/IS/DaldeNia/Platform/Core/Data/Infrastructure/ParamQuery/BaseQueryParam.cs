/*
 * Carries the inspectorate filter that the query parameter classes inherit.
 */
namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    public class BaseQueryParam
    {
        public long? inspectorate_Id { get; set; }
    }
}
