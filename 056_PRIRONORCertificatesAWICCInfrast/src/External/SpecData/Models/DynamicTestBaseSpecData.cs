/*
 * Base for the dynamic test types, holding only an optional test identifier.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

public class DynamicTestBaseSpecData
{
    public DynamicTestIdSpecData? DynamicTestId { get; set; }
}
