/*
 * Integration tests that start the API in memory through WebApplicationFactory, point FaqsFile at
 * a fresh temp file and send the caller headers that the request helper reads. Send parses every
 * answer as the response envelope and checks its code against the HTTP status. The other helpers
 * seed entries and extract ids or question lists. The cases cover listing by query string and by
 * body, single reads, update, patch, delete, sorting, paging, and keeping applications apart when
 * a second host reads the same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALREVAN.Dictionary.Apis.Tests
{
    public class FaQsControllerTests : IDisposable
    {
        private const string App = "22222222-2222-2222-2222-222222222222";
        private const string User = "11111111-1111-1111-1111-111111111111";
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own file and tests don't
        /// share entries.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        private readonly List<IDisposable> _hosts = new();
        private readonly HttpClient _client;

        public FaQsControllerTests() => _client = Start(App);

        /// <summary>
        /// Hosts are disposed first so none of them writes the file after it is deleted.
        /// </summary>
        public void Dispose()
        {
            _hosts.ForEach(host => host.Dispose());
            File.Delete(_file);
        }

        private HttpClient Start(string appId)
        {
            // UseSetting feeds FaqsFile into configuration, where the FaqRepository constructor
            // reads it.
            var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(host => host.UseSetting("FaqsFile", _file));
            _hosts.Add(factory);
            var client = factory.CreateClient();
            // X-User-Id becomes CreatedBy and UpdatedBy; X-Application-Id selects the application
            // unless the query gives applicationId.
            client.DefaultRequestHeaders.Add("X-User-Id", User);
            client.DefaultRequestHeaders.Add("X-Application-Id", appId);
            return client;
        }

        private async Task<JToken> Send(HttpMethod method, string url, object body = null, HttpClient client = null)
        {
            var response = await (client ?? _client).SendAsync(new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) });
            var json = JObject.Parse(await response.Content.ReadAsStringAsync());
            // Errors must also come as an envelope whose code equals the status, so a 400 still
            // passes this check.
            Assert.Equal((int)response.StatusCode, (int)json["code"]);
            return json;
        }

        private Task<JToken> Get(string url) => Send(HttpMethod.Get, url);

        /// <summary>
        /// Creates an entry of type general and returns the new id.
        /// </summary>
        private async Task<string> Create(object model) => (string)(await Send(HttpMethod.Post, "/v1/faqs/general", model))["data"]["id"];

        private static string[] Questions(JToken json) => json["data"]["content"].Select(faq => (string)faq["question"]).ToArray();

        /// <summary>
        /// Seeds three entries. q1: general, order 3, en, published, labels a and b. q2: general,
        /// order 1, related to User. q3: type other, order 2, en, published, label c.
        /// </summary>
        private async Task SeedThree()
        {
            await Create(new { question = "q1", order = 3, languageCode = "en", isPublished = true, labelsObjs = new[] { new { label = "a" }, new { label = "b" } } });
            await Create(new { question = "q2", order = 1, relatedObjs = new[] { new { id = User } } });
            await Send(HttpMethod.Post, "/v1/faqs/other", new { question = "q3", order = 2, languageCode = "en", isPublished = true, labelsObjs = new[] { new { label = "c" } } });
        }

        [Fact]
        public async Task ListsByQueryString()
        {
            await SeedThree();
            // Labels b or c match q1 and q3, both en and published; -order then puts q1 (3) before
            // q3 (2).
            Assert.Equal(new[] { "q1", "q3" }, Questions(await Get("/v1/faqs?labels=b&labels=c&languageCode=en&isPublished=true&page=1&size=5&sort=-order&filter={}")));
            // Only q2 carries User in its related objects.
            Assert.Equal(new[] { "q2" }, Questions(await Get("/api/v1/faqs/general?relatedObjId=" + User)));
        }

        [Fact]
        public async Task ListsByBody()
        {
            await SeedThree();
            // Language en keeps q1 and q3, and the default Order sort gives q3 (2) before q1 (3).
            Assert.Equal(new[] { "q3", "q1" }, Questions(await Send(HttpMethod.Post, "/v1/faqs/filter", new { languageCode = "en" })));
            // An empty body filters on type general only, giving q2 (1) before q1 (3).
            Assert.Equal(new[] { "q2", "q1" }, Questions(await Send(HttpMethod.Post, "/api/v1/faqs/filter/general", new { })));
        }

        [Fact]
        public async Task CreatesAndReadsOne()
        {
            var id = await Create(new { question = "q" });
            var faq = (await Get("/v1/faqs/by-id/" + id))["data"];
            // The application and creator come from the request headers, not from the body.
            Assert.Equal(("q", App, User), ((string)faq["question"], (string)faq["applicationId"], (string)faq["createdBy"]));
            Assert.Equal(id, (string)(await Get("/api/v1/faqs/general/" + id))["data"]["id"]);
            // The entry has type general, so a lookup under other yields null data rather than an
            // error.
            Assert.Equal(JTokenType.Null, (await Get("/v1/faqs/other/" + id))["data"].Type);
        }

        [Fact]
        public async Task UpdatesAndRejectsUnknownId()
        {
            var id = await Create(new { question = "q", answer = "a" });
            var faq = (await Send(HttpMethod.Put, "/v1/faqs/general/" + id, new { question = "q2" }))["data"];
            // PUT replaces the whole entry, so the omitted answer comes back null.
            Assert.Equal(("q2", null), ((string)faq["question"], (string)faq["answer"]));
            var error = await Send(HttpMethod.Put, "/v1/faqs/general/" + Guid.NewGuid(), new { });
            // An unknown id is expected as a 400 envelope carrying the message
            // QuestionAnswerNotFound.
            Assert.Equal((400, "QuestionAnswerNotFound"), ((int)error["code"], (string)error["message"]));
        }

        [Fact]
        public async Task PatchesOnlyGivenFields()
        {
            var id = await Create(new { question = "q", answer = "a", order = 5 });
            var faq = (await Send(HttpMethod.Patch, "/v1/faqs/general/" + id, new { answer = "b", isPublished = true }))["data"];
            // Omitted question and order keep their values q and 5.
            Assert.Equal(("q", "b", 5, true), ((string)faq["question"], (string)faq["answer"], (int)faq["order"], (bool)faq["isPublished"]));
        }

        [Fact]
        public async Task Deletes()
        {
            var id = await Create(new { question = "q" });
            Assert.Equal(id, (string)(await Send(HttpMethod.Delete, "/v1/faqs/general/" + id))["data"]["id"]);
            // After delete, lookup by id gives null data.
            Assert.Equal(JTokenType.Null, (await Get("/v1/faqs/by-id/" + id))["data"].Type);
        }

        [Fact]
        public async Task SortsAndPages()
        {
            await SeedThree();
            // IsPublished ascending puts unpublished q2 first; then q1 (order 3) comes before q3
            // (order 2).
            Assert.Equal(new[] { "q2", "q1", "q3" }, Questions(await Get("/v1/faqs?sort=isPublished,-order")));
            // The ArgumentException from Sort surfaces as the envelope message.
            Assert.Equal("Unknown sort property: nope", (string)(await Get("/v1/faqs?sort=nope"))["message"]);
            var page = await Get("/v1/faqs?size=2&page=2");
            // The default Order sort gives q2, q3, q1; page 2 of size 2 skips two and leaves q1,
            // while totalElements stays 3.
            Assert.Equal(new[] { "q1" }, Questions(page));
            Assert.Equal(3, (int)page["data"]["totalElements"]);
        }

        [Fact]
        public async Task KeepsApplicationsApartAndAcrossRestarts()
        {
            await Create(new { question = "q" });
            // A second host on the same file, with a random application header; its repository
            // loads the entry the first host wrote.
            var other = Start(Guid.NewGuid().ToString());
            // Without applicationId the header's random application sees nothing; with it, App's
            // entry appears.
            Assert.Empty(Questions(await Send(HttpMethod.Get, "/v1/faqs", null, other)));
            Assert.Equal(new[] { "q" }, Questions(await Send(HttpMethod.Get, "/v1/faqs?applicationId=" + App, null, other)));
        }
    }
}
