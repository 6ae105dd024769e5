/*
 * Serves HTTP endpoints that list, read, create, replace, delete and partly update
 * question-and-answer entries within one application. Every action runs inside the base class's
 * ExecuteFunction, which hands the lambda a user and an optional application id; each action uses
 * that id, or the user's own ApplicationId when it is null. List actions fill an FaqQueryModel and
 * pass it to the repository's GetAllAsync. Single-item actions go through FindAsync, SaveAsync or
 * DeleteAsync. Each action maps its QuestionAnswer result to QuestionAnswerResponseModel. The
 * injected repository is the only state the actions share.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using GALREVAN.Dictionary.Models.FAQs;
using GALREVAN.Dictionary.Business.FAQs;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Business;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.ApiUtils.Utils;
using AutoMapper;
using GALREVAN.Dictionary.Entities;

namespace GALREVAN.Dictionary.Apis.Controllers
{
    /// <summary>
    /// Both routes lead to the same actions, so with version 1.0 a list request works at v1.0/faqs
    /// and at api/v1.0/faqs.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("v{api-version:apiVersion}/faqs")]
    [Route("api/v{api-version:apiVersion}/faqs")]
    [ApiController]
    public class FaQsController : ApiControllerBase
    {
        /// <summary>
        /// Repository behind every action, set once in the constructor.
        /// </summary>
        private readonly IFaqRepository _faqRepository;

        public FaQsController(IHttpRequestHelper httpRequestHelper, ILogger<ApiControllerBase> logger, IFaqRepository faqRepository) 
            : base(httpRequestHelper, logger)
        {
            _faqRepository = faqRepository;
        }

        [HttpGet]
        [ProducesResponseType(typeof(ResponsePagination<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetAll([FromQuery] List<string> labels, [FromQuery] string languageCode, [FromQuery] bool? isPublished, [FromQuery] List<Guid> relatedObjId, [FromQuery] int page = 1, [FromQuery] int size = 20, [FromQuery] string sort = "", [FromQuery] string filter = "{ }")
            => await ExecuteFunction(async (user, applicationId) =>
            {
                // An application id from ExecuteFunction takes priority over the user's own, so
                // one user can query another application when an id is supplied.
                var appId = applicationId ?? user.ApplicationId;

                // The filter string defaults to "{ }", an empty JSON object, which yields a model
                // with default values that the lines below then fill.
                var queryModel = JsonConvert.DeserializeObject<FaqQueryModel>(filter);
                // These assignments run after deserializing, so each query parameter replaces the
                // matching field from the filter JSON, even when the parameter was absent and
                // holds its default.
                queryModel.Labels = labels;
                queryModel.LanguageCode = languageCode;
                queryModel.Sort = sort;
                // Paging defaults to page 1 of size 20, so a PageSize inside the filter JSON is
                // always replaced; for example ?page=3&size=10 gives CurrentPage 3 and PageSize
                // 10.
                queryModel.PageSize = size;
                queryModel.CurrentPage = page;
                // An absent isPublished binds as null and overwrites any IsPublished given in the
                // filter JSON.
                queryModel.IsPublished = isPublished;
                queryModel.RelatedObjId = relatedObjId;

                var data = await _faqRepository.GetAllAsync(appId, queryModel);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        /// <summary>
        /// The body supplies the whole query model, and nothing from the URL is merged in.
        /// </summary>
        [HttpPost("filter")]
        [ProducesResponseType(typeof(ResponsePagination<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetAll([FromBody] FaqQueryModel queryModel)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                var data = await _faqRepository.GetAllAsync(appId, queryModel);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        /// <summary>
        /// Same merging as the list action above, plus the route segment fixes the entry type.
        /// </summary>
        [HttpGet("{type}")]
        [ProducesResponseType(typeof(ResponsePagination<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetAll(string type, [FromQuery] List<string> labels, [FromQuery] string languageCode, [FromQuery] bool? isPublished, [FromQuery] List<Guid> relatedObjId, [FromQuery] int page = 1, [FromQuery] int size = 20, [FromQuery] string sort = "", [FromQuery] string filter = "{ }")
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                var queryModel = JsonConvert.DeserializeObject<FaqQueryModel>(filter);
                // The route type replaces any Type given in the filter JSON.
                queryModel.Type = type;
                queryModel.Labels = labels;
                queryModel.LanguageCode = languageCode;
                queryModel.Sort = sort;
                queryModel.PageSize = size;
                queryModel.CurrentPage = page;
                queryModel.IsPublished = isPublished;
                queryModel.RelatedObjId = relatedObjId;

                var data = await _faqRepository.GetAllAsync(appId, queryModel);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        [HttpPost("filter/{type}")]
        [ProducesResponseType(typeof(ResponsePagination<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetAll(string type, [FromBody] FaqQueryModel queryModel)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                // The route type overwrites whatever Type the body carried.
                queryModel.Type = type;

                var data = await _faqRepository.GetAllAsync(appId, queryModel);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        /// <summary>
        /// Looks an entry up by id alone, without a type, under the literal by-id segment.
        /// </summary>
        [HttpGet("by-id/{id}")]
        [ProducesResponseType(typeof(ResponseObject<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetById(Guid id)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                var data = await _faqRepository.FindAsync(appId, id);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        [HttpGet("{type}/{id}")]
        [ProducesResponseType(typeof(ResponseObject<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> Get(string type, Guid id)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                // Unlike GetById, this lookup also passes the route type to the repository.
                var data = await _faqRepository.FindAsync(appId, type, id);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        [HttpPost("{type}")]
        [ProducesResponseType(typeof(ResponseObject<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public virtual async Task<IActionResult> Create(string type, [FromBody] QuestionAnswerUpdateResquestModel model)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                // The entity is built fresh from the request. Its Id is not set here, and the
                // route type and the user's UserId go to SaveAsync separately.
                var mapper = AutoMapperUtils.GetIgnoreNullMapper<QuestionAnswerUpdateResquestModel, QuestionAnswer>();
                var entity = mapper.Map<QuestionAnswerUpdateResquestModel, QuestionAnswer>(model);

                var data = await _faqRepository.SaveAsync(appId, type, entity, user.UserId);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        [HttpPut("{type}/{id}")]
        [ProducesResponseType(typeof(ResponseObject<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public virtual async Task<IActionResult> UpdateByType(Guid id, string type, [FromBody] QuestionAnswerUpdateResquestModel model)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                // The existing entry is loaded first, so an unknown id or type throws
                // ArgumentException instead of saving.
                var entity = await _faqRepository.FindAsync(appId, type, id);
                if (entity == null) throw new ArgumentException("QuestionAnswerNotFound");

                // Maps the request onto the loaded instance, so properties the mapping does not
                // touch keep their stored values.
                var mapper = AutoMapperUtils.GetMapper<QuestionAnswerUpdateResquestModel, QuestionAnswer>();
                entity = mapper.Map(model, entity);

                // These are set after mapping, so the route id, route type and resolved
                // application id override whatever the mapping wrote.
                entity.Id = id;
                entity.Type = type;
                entity.ApplicationId = appId;

                var data = await _faqRepository.SaveAsync(appId, type, entity, user.UserId);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        [HttpDelete("{type}/{id}")]
        [ProducesResponseType(typeof(ResponseObject<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public virtual async Task<IActionResult> Delete(string type, Guid id)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                // The repository returns a QuestionAnswer, which is mapped and sent back like any
                // other result.
                var data = await _faqRepository.DeleteAsync(appId, type, id);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });

        [HttpPatch("{type}/{id}")]
        [ProducesResponseType(typeof(ResponseObject<QuestionAnswerResponseModel>), StatusCodes.Status200OK)]
        public virtual async Task<IActionResult> PatchUpdate(string type, Guid id, [FromBody] QuestionAnswerPatchUpdateResquestModel model)
            => await ExecuteFunction(async (user, applicationId) =>
            {
                var appId = applicationId ?? user.ApplicationId;

                // A patch needs an existing entry. A missing one throws the same ArgumentException
                // that UpdateByType throws.
                var entity = await _faqRepository.FindAsync(appId, type, id);
                if (entity == null) throw new ArgumentException("QuestionAnswerNotFound");

                // Text fields change only when the request gives non-blank text, so a patch cannot
                // clear them. For example, Answer set to "  " keeps the stored answer.
                if (!string.IsNullOrWhiteSpace(model.LanguageCode))
                {
                    entity.LanguageCode = model.LanguageCode;
                }

                if (!string.IsNullOrWhiteSpace(model.QuickAnswer))
                {
                    entity.QuickAnswer = model.QuickAnswer;
                }

                if (!string.IsNullOrWhiteSpace(model.Question))
                {
                    entity.Question = model.Question;
                }

                if (!string.IsNullOrWhiteSpace(model.Answer))
                {
                    entity.Answer = model.Answer;
                }

                // Nullable fields apply only when present, so IsPublished false is applied, while
                // a missing value leaves the stored one.
                if (model.Order != null)
                {
                    entity.Order = model.Order.Value;
                }

                // Collections are replaced as a whole when not null, so an empty list clears them,
                // and there is no merge with existing items.
                if (model.LabelsObjs != null)
                {
                    entity.LabelsObjs = model.LabelsObjs;
                }

                if (model.RelatedObjs != null)
                {
                    entity.RelatedObjs = model.RelatedObjs;
                }

                if (model.IsPublished != null)
                {
                    entity.IsPublished = model.IsPublished.Value;
                }

                // Saves through the same SaveAsync call that Create and UpdateByType use.
                var data = await _faqRepository.SaveAsync(appId, type, entity, user.UserId);

                return data.AutoMap<QuestionAnswer, QuestionAnswerResponseModel>();
            });
    }
}
