using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries
{
    /// <summary>
    /// The IPC attribute values that the query handler fills in one by one.
    /// </summary>
    public class IpcAttributeValues
    {
        public IReadOnlyCollection<string> Manufacturers { get; set; }
        public IReadOnlyCollection<string> Models { get; set; }
        public IReadOnlyCollection<string> OSes { get; set; }
        public IReadOnlyCollection<string> OsRevisions { get; set; }
        public IReadOnlyCollection<string> AppSoftVersions { get; set; }
    }
}
