/*
 * Filter, sort and page options for GetAllAsync. Unset fields apply no filter, and the defaults
 * give the first page of 20, sorted by Order when Sort is empty.
 */
using System;
using System.Collections.Generic;

namespace GALREVAN.Dictionary.Models.FAQs
{
    public class FaqQueryModel
    {
        public string Type { get; set; }
        public List<string> Labels { get; set; }
        public string LanguageCode { get; set; }
        public bool? IsPublished { get; set; }
        public List<Guid> RelatedObjId { get; set; }
        public string Sort { get; set; }
        public int PageSize { get; set; } = 20;
        public int CurrentPage { get; set; } = 1;
    }
}
