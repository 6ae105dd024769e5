// Stand-in for the maker's framework: the JSON envelope around a page.
using GALREVAN.Framework.Business;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponsePagination<T> : ResponseObject<Pagination<T>>
    {
    }
}
