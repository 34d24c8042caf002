namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto
{
    /// <summary>
    /// Represent indication status of reproducibility test restart
    /// </summary>
    public record DynamicReproducibilityAuditIndicationDto(decimal Value, int RangeNo, DateTimeOffset TimeStamp, int Position, string Reason);
}
