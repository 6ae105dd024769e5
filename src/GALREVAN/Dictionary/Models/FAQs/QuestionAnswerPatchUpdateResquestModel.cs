/*
 * Order and IsPublished are nullable here, unlike the update body, so an omitted value binds as
 * null rather than 0 or false. The test PatchesOnlyGivenFields expects omitted fields to stay
 * unchanged.
 */
using System.Collections.Generic;
using GALREVAN.Dictionary.Entities;

namespace GALREVAN.Dictionary.Models.FAQs
{
    public class QuestionAnswerPatchUpdateResquestModel
    {
        public string LanguageCode { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public string QuickAnswer { get; set; }
        public int? Order { get; set; }
        public bool? IsPublished { get; set; }
        public List<LabelObj> LabelsObjs { get; set; }
        public List<RelatedObj> RelatedObjs { get; set; }
    }
}
