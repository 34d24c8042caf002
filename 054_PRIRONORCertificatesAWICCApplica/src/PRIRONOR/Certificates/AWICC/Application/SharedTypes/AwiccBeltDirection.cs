/*
 * Enumerates belt directions, where zero means no direction was specified.
 */
namespace PRIRONOR.Certificates.AWICC.Application.SharedTypes;

public enum AwiccBeltDirection
{
    NoSpecified = 0,
    Inbound = 1,
    Outbound = 2
}
