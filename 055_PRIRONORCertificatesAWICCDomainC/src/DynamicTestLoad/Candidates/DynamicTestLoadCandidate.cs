using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// The packages of a dynamic test load definition with the device settings they are checked against.
    /// </summary>
    public class DynamicTestLoadCandidate
    {
        public IEnumerable<ArticleCandidate> Articles { get; set; }
        public DeviceSettingsCandidate DeviceSettings { get; set; }
    }
}
