/*
 * One stored FAQ entry as serialized in the JSON file. SaveAsync overwrites ApplicationId, Type
 * and UpdatedBy from its arguments and sets CreatedBy only on insert. Order is the default sort
 * key.
 */
using System;
using System.Collections.Generic;

namespace GALREVAN.Dictionary.Entities
{
    public class QuestionAnswer
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Type { get; set; }
        public string LanguageCode { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public string QuickAnswer { get; set; }
        public int Order { get; set; }
        public bool IsPublished { get; set; }
        public List<LabelObj> LabelsObjs { get; set; }
        public List<RelatedObj> RelatedObjs { get; set; }
        public Guid CreatedBy { get; set; }
        public Guid UpdatedBy { get; set; }
    }
}
