/*
 * Definition of the dynamic test loads: the article list, plus two collections that are left out
 * of JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad
{
    public sealed class DynamicTestLoadDefinitionDataModel
    {
        /// <summary>
        /// JsonIgnore keeps both collections out of serialization, so on a loaded instance they
        /// stay null until code sets them.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyCollection<string> CalibratedTestLoads { get; set; }
        [JsonIgnore]
        public IReadOnlyCollection<KeyValuePair<string, string>> DynamicallyTestedTestLoads { get; set; }
        public ReadOnlyCollection<ArticleDataModel> Articles { get; set; }
    }
}
