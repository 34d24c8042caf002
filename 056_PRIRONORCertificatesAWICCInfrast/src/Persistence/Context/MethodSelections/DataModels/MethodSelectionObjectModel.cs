/*
 * Pairs a method-selection device descriptor with its persistence data model in one holder.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.DataModels
{
    /// <summary>
    /// Visible only inside this assembly; both properties are settable and start unset.
    /// </summary>
    internal sealed class MethodSelectionObjectModel
    {
        public DeviceDescriptor DeviceDescriptor { get; set; }
        public MethodSelectionDataModel DataModel { get; set; }
    }
}
