// Stand-in for the maker's framework: one page of a listing.
using System.Collections.Generic;

namespace GALREVAN.Framework.Business
{
    public class Pagination<T>
    {
        public List<T> Content { get; set; }
        public int TotalElements { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }
}
