/*
 * Storage contract for FAQ entries scoped by application id and, for the typed calls, by type. In
 * FaqRepository, lookups and deletes give null when nothing matches, and saves stamp the
 * application, type and user.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.Models.FAQs;
using GALREVAN.Framework.Business;

namespace GALREVAN.Dictionary.Business.FAQs
{
    public interface IFaqRepository
    {
        Task<Pagination<QuestionAnswer>> GetAllAsync(Guid appId, FaqQueryModel query);

        Task<QuestionAnswer> FindAsync(Guid appId, Guid id);

        Task<QuestionAnswer> FindAsync(Guid appId, string type, Guid id);

        Task<QuestionAnswer> SaveAsync(Guid appId, string type, QuestionAnswer entity, Guid userId);

        Task<QuestionAnswer> DeleteAsync(Guid appId, string type, Guid id);
    }
}
