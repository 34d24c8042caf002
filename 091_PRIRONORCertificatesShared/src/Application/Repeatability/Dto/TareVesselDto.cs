/*
 * Identifier and Desc text of the tare vessel attached to a test point.
 */
namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

public class TareVesselDto
{
    public string Id { get; init; }
    
    public string Desc { get; init; }
}
