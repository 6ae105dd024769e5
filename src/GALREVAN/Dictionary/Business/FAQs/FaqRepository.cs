/*
 * Keeps the FAQ entries of all applications in one in-memory list. The list is loaded from a JSON
 * file when the repository is built, and the whole file is rewritten after each save or successful
 * delete. Reads and changes of the list happen under a lock on it. Program registers the
 * repository as a singleton, so every request shares this one list. Listing filters by application
 * and the optional query fields, orders through Sort, then cuts out a page. Lookups match
 * application and id, and the typed overloads also require the type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.Models.FAQs;
using GALREVAN.Framework.Business;

namespace GALREVAN.Dictionary.Business.FAQs
{
    // All FAQs in one JSON file (setting FaqsFile), read at start, written on every change.
    public class FaqRepository : IFaqRepository
    {
        /// <summary>
        /// Taken from the FaqsFile setting, or faqs.json relative to the working directory when
        /// that setting is unset.
        /// </summary>
        private readonly string _file;
        private readonly List<QuestionAnswer> _faqs;

        public FaqRepository(IConfiguration configuration)
        {
            _file = configuration["FaqsFile"] ?? "faqs.json";
            // A missing file starts an empty list, and nothing is written until the first save
            // creates the file.
            _faqs = File.Exists(_file) ? JsonConvert.DeserializeObject<List<QuestionAnswer>>(File.ReadAllText(_file)) : new List<QuestionAnswer>();
        }

        public Task<Pagination<QuestionAnswer>> GetAllAsync(Guid appId, FaqQueryModel query)
        {
            lock (_faqs)
            {
                // Each optional criterion applies only when set: a null or empty Type,
                // LanguageCode, Labels or RelatedObjId, or a null IsPublished, skips its test.
                // Labels and RelatedObjId pass on any overlap, and an entry whose own list is null
                // fails that test.
                var faqs = Sort(_faqs.Where(faq => faq.ApplicationId == appId
                    && (string.IsNullOrEmpty(query.Type) || faq.Type == query.Type)
                    && (string.IsNullOrEmpty(query.LanguageCode) || faq.LanguageCode == query.LanguageCode)
                    && (query.IsPublished == null || faq.IsPublished == query.IsPublished)
                    && (!(query.Labels?.Count > 0) || faq.LabelsObjs?.Any(label => query.Labels.Contains(label.Label)) == true)
                    && (!(query.RelatedObjId?.Count > 0) || faq.RelatedObjs?.Any(related => query.RelatedObjId.Contains(related.Id)) == true)), query.Sort).ToList();

                // TotalElements counts every match, not just the page. Example: 3 matches with
                // PageSize 2 and CurrentPage 2 skip 2 and take 1. Skip treats a negative count as
                // 0, so CurrentPage 0 gives the first page.
                return Task.FromResult(new Pagination<QuestionAnswer>
                {
                    Content = faqs.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToList(),
                    TotalElements = faqs.Count,
                    CurrentPage = query.CurrentPage,
                    PageSize = query.PageSize
                });
            }
        }

        public Task<QuestionAnswer> FindAsync(Guid appId, Guid id)
        {
            lock (_faqs)
            {
                return Task.FromResult(_faqs.FirstOrDefault(faq => faq.ApplicationId == appId && faq.Id == id));
            }
        }

        public async Task<QuestionAnswer> FindAsync(Guid appId, string type, Guid id)
        {
            var faq = await FindAsync(appId, id);
            // An entry stored under another type counts as not found, so DeleteAsync also misses
            // it.
            return faq?.Type == type ? faq : null;
        }

        public Task<QuestionAnswer> SaveAsync(Guid appId, string type, QuestionAnswer entity, Guid userId)
        {
            lock (_faqs)
            {
                entity.ApplicationId = appId;
                entity.Type = type;
                entity.UpdatedBy = userId;

                // Existing entries are matched by Id alone, and the stored object is replaced
                // whole, so CreatedBy and every other field come from the passed entity.
                var index = _faqs.FindIndex(faq => faq.Id == entity.Id);
                if (index >= 0)
                {
                    _faqs[index] = entity;
                }
                else
                {
                    // An Id chosen by the caller is kept; only Guid.Empty gets a new one.
                    entity.Id = entity.Id == Guid.Empty ? Guid.NewGuid() : entity.Id;
                    entity.CreatedBy = userId;
                    _faqs.Add(entity);
                }

                // Written inside the lock, after the list has already changed, so a failing write
                // throws with the change still held in memory.
                Write();
                return Task.FromResult(entity);
            }
        }

        public async Task<QuestionAnswer> DeleteAsync(Guid appId, string type, Guid id)
        {
            // Remove compares by reference, since QuestionAnswer has no Equals override. Only the
            // instance that FindAsync returned is taken out, and the file is rewritten only when
            // Remove succeeds.
            var faq = await FindAsync(appId, type, id);
            lock (_faqs)
            {
                if (_faqs.Remove(faq)) Write();
            }

            return faq;
        }

        // Sort: property names split by commas, '-' before one for descending; none sorts by Order.
        private static IEnumerable<QuestionAnswer> Sort(IEnumerable<QuestionAnswer> faqs, string sort)
        {
            IOrderedEnumerable<QuestionAnswer> sorted = null;
            // Names are trimmed and empty ones dropped, and the lookup ignores case, so -order
            // finds Order. Example: "isPublished,-order" puts false before true, then higher Order
            // first within each group.
            foreach (var name in (string.IsNullOrWhiteSpace(sort) ? "Order" : sort).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                // An unknown name throws here, before any ordering runs, and the message quotes
                // the name with its '-'.
                Func<QuestionAnswer, object> key = (typeof(QuestionAnswer).GetProperty(name.TrimStart('-'), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance) ?? throw new ArgumentException("Unknown sort property: " + name)).GetValue;
                var descending = name.StartsWith('-');
                // The first name starts the ordering, and each later name only breaks ties.
                sorted = sorted == null
                    ? (descending ? faqs.OrderByDescending(key) : faqs.OrderBy(key))
                    : (descending ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
            }

            // Null only when no names remain, e.g. sort ",", and then the filtered order is
            // returned unchanged.
            return sorted ?? faqs;
        }

        /// <summary>
        /// Overwrites the file with the entries of every application, indented.
        /// </summary>
        private void Write() => File.WriteAllText(_file, JsonConvert.SerializeObject(_faqs, Formatting.Indented));
    }
}
