// Stand-in for the maker's framework. No sign-in: the caller comes in headers X-User-Id and X-Application-Id.
using System;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public class HttpRequestHelper : IHttpRequestHelper
    {
        public UserModel GetUser(HttpRequest request)
        {
            Guid.TryParse(request.Headers["X-User-Id"], out var userId);
            Guid.TryParse(request.Headers["X-Application-Id"], out var applicationId);
            return new UserModel { UserId = userId, ApplicationId = applicationId };
        }

        public Guid? GetApplicationId(HttpRequest request)
            => Guid.TryParse(request.Query["applicationId"], out var applicationId) ? applicationId : null;
    }
}
