/*
 * Converts an indication audit item into a historical snapshot of its value, range, reason and
 * confirm time; a null item maps to null.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;

internal static class AuditExtensions
{
    public static HistoricalIndication MapToHistorical(this IndicationAuditItem item)
    {
        if (item is null)
        {
            return null;
        }

        return new HistoricalIndication { Value = item.Value, RangeNumber = item.RangeNumber, Reason = item.Reason, Timestamp = item.ConfirmTime };
    }
}
