using System.Collections.Generic;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.Exam
{
    /// <summary>
    /// An examinee's documents with the edits not yet saved.
    /// </summary>
    public class ExamineeEducationDocumentQueryParam : BaseQueryParam
    {
        public long? Examinee_Id { get; set; }
        public List<ExamineeEducationDocument> ChangedEducationDocument { get; set; }
        public List<long> DeletedEducationDocumentIds { get; set; }
    }
}
