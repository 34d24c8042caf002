using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// The ambient temperatures taken during the certificate.
    /// </summary>
    public sealed class AmbientTemperatureDataModel
    {
        public IReadOnlyCollection<TemperatureDataModel> Temperatures { get; set; }
    }
}
