/*
 * Exposes the current Range to code that depends on device ranges.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.FLV.ViewModels
{
    internal interface IDeviceRangesDependent
    {
        Range CurrentRange { get; }
    }
}
