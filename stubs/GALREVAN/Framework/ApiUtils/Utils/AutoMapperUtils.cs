// Stand-in for the maker's framework: AutoMapper mappers made once for each pair of types.
using AutoMapper;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public static class AutoMapperUtils
    {
        public static IMapper GetMapper<TSource, TDest>() => Mappers<TSource, TDest>.Plain;

        public static IMapper GetIgnoreNullMapper<TSource, TDest>() => Mappers<TSource, TDest>.IgnoreNull;

        private static class Mappers<TSource, TDest>
        {
            public static readonly IMapper Plain = new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDest>()).CreateMapper();

            public static readonly IMapper IgnoreNull = new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDest>()
                .ForAllMembers(options => options.Condition((source, destination, member) => member != null))).CreateMapper();
        }
    }
}
