using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries
{
    /// <summary>
    /// Init-only properties, so a result can be set only while it is being created.
    /// </summary>
    public class IpcAttributeValues
    {
        public IReadOnlyCollection<string> Manufacturers { get; init; }
        public IReadOnlyCollection<string> Models { get; init; }
        public IReadOnlyCollection<string> OSes { get; init; }
        public IReadOnlyCollection<string> OsRevisions { get; init; }
        public IReadOnlyCollection<string> AppSoftVersions { get; init; }
    }
}
