/*
 * The update fields plus the id, application, type and audit fields that QuestionAnswer also
 * carries; tests read them as id, applicationId and createdBy.
 */
using System;

namespace GALREVAN.Dictionary.Models.FAQs
{
    public class QuestionAnswerResponseModel : QuestionAnswerUpdateResquestModel
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Type { get; set; }
        public Guid CreatedBy { get; set; }
        public Guid UpdatedBy { get; set; }
    }
}
