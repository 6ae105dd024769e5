/*
 * Builds the web host with controllers, API versioning, the request helper, and FaqRepository as
 * the FAQ store.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Dictionary.Business.FAQs;
using GALREVAN.Framework.ApiUtils.Utils;

namespace GALREVAN.Dictionary.Apis
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddControllers();
            builder.Services.AddApiVersioning();
            builder.Services.AddSingleton<IHttpRequestHelper, HttpRequestHelper>();
            // Must stay a singleton: the repository reads the file only in its constructor and
            // locks its own list.
            builder.Services.AddSingleton<IFaqRepository, FaqRepository>();

            var app = builder.Build();
            app.MapControllers();
            app.Run();
        }
    }
}
