// Stand-in for the maker's framework: maps an entity, or each item of a page.
using System.Linq;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Business;

namespace GALREVAN.Framework.Common
{
    public static class AutoMapExtensions
    {
        public static TDest AutoMap<TSource, TDest>(this TSource source)
            => source == null ? default : AutoMapperUtils.GetMapper<TSource, TDest>().Map<TSource, TDest>(source);

        public static Pagination<TDest> AutoMap<TSource, TDest>(this Pagination<TSource> source)
            => new Pagination<TDest>
            {
                Content = source.Content.Select(AutoMap<TSource, TDest>).ToList(),
                TotalElements = source.TotalElements,
                CurrentPage = source.CurrentPage,
                PageSize = source.PageSize
            };
    }
}
