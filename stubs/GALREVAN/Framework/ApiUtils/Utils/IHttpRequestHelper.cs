// Stand-in for the maker's framework: who calls, as a gateway hands it on.
using System;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public interface IHttpRequestHelper
    {
        UserModel GetUser(HttpRequest request);

        Guid? GetApplicationId(HttpRequest request);
    }
}
