using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Filters and sorts rows by property names that come from a list's search and sort fields.
    /// </summary>
    public static class DynamicQueryExtensions
    {
        /// <summary>
        /// Keeps the rows whose property holds each searched value: text (type "string" or none)
        /// contains it ignoring case, any other type equals it.
        /// </summary>
        public static IEnumerable<T> WhereDynamic<T>(this IEnumerable<T> source, Dictionary<string, SearchItem> search, Dictionary<string, string> searchType)
        {
            if (search == null)
                return source;

            foreach (var item in search.Where(x => x.Value != null && !string.IsNullOrEmpty(x.Value.Value)))
            {
                var property = typeof(T).GetProperty(item.Key);
                string type = null;
                bool contains = searchType == null || !searchType.TryGetValue(item.Key, out type) || type == "string";
                string value = item.Value.Value;
                source = source.Where(x =>
                {
                    string text = Convert.ToString(property.GetValue(x));
                    return contains
                        ? text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0
                        : string.Equals(text, value, StringComparison.OrdinalIgnoreCase);
                }).ToList();
            }
            return source;
        }

        /// <summary>
        /// Sorts by sort, or else defaultSort: property names separated by commas, each may end
        /// in DESC.
        /// </summary>
        public static IEnumerable<T> OrderDynamic<T>(this IEnumerable<T> source, string sort, string defaultSort)
        {
            string order = string.IsNullOrWhiteSpace(sort) ? defaultSort : sort;
            if (string.IsNullOrWhiteSpace(order))
                return source;

            IOrderedEnumerable<T> sorted = null;
            foreach (var key in order.Split(','))
            {
                var words = key.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var property = typeof(T).GetProperty(words[0]);
                bool descending = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
                Func<T, object> value = x => property.GetValue(x);
                if (sorted == null)
                    sorted = descending ? source.OrderByDescending(value) : source.OrderBy(value);
                else
                    sorted = descending ? sorted.ThenByDescending(value) : sorted.ThenBy(value);
            }
            return sorted;
        }
    }
}
