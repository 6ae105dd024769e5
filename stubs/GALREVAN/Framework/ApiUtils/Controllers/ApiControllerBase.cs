// Stand-in for the maker's framework: runs a controller's function for the caller and wraps its result.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Controllers
{
    public abstract class ApiControllerBase : ControllerBase
    {
        private readonly IHttpRequestHelper _httpRequestHelper;
        private readonly ILogger<ApiControllerBase> _logger;

        protected ApiControllerBase(IHttpRequestHelper httpRequestHelper, ILogger<ApiControllerBase> logger)
        {
            _httpRequestHelper = httpRequestHelper;
            _logger = logger;
        }

        protected async Task<IActionResult> ExecuteFunction<T>(Func<UserModel, Guid?, Task<T>> function)
        {
            try
            {
                var data = await function(_httpRequestHelper.GetUser(Request), _httpRequestHelper.GetApplicationId(Request));
                return Ok(new ResponseObject<T> { Code = StatusCodes.Status200OK, Message = "Success", Data = data });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                return BadRequest(new ResponseObject<object> { Code = StatusCodes.Status400BadRequest, Message = ex.Message });
            }
        }
    }
}
