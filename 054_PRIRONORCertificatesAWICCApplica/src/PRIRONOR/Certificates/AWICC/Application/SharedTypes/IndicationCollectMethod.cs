/*
 * Enumerates how indications are collected, with LMDC as the zero value.
 */
namespace PRIRONOR.Certificates.AWICC.Application.SharedTypes;

public enum IndicationCollectMethod
{
    LMDC = 0,
    Manual = 1
}
