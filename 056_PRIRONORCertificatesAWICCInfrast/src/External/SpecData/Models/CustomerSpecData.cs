/*
 * Customer contact details, a service order number and an internal memo, each an optional string.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class CustomerSpecData
{
    public string? Email { get; set; }

    public string? Name { get; set; }

    public string? Phone { get; set; }

    public string? ServiceOrderNo { get; set; }

    public string? InternalMemo { get; set; }
}
