using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// The photo eyes of every lane at one stage.
    /// </summary>
    public sealed class PhotoEyesDataModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public StageDataModel Stage { get; set; }

        public IReadOnlyCollection<PhotoEyeDataModel> PhotoEyesConfiguration { get; set; }
    }
}
