/*
 * Exposes an optional timeout, the ARM, utilities and device service URIs, and two message size
 * limits.
 */
using System;

namespace NorreRo.Core.Service.Processes
{
    public interface IApplicationConfigurationProcess
    {
        TimeSpan? Timeout { get; }
        string ArmServiceUri { get; }
        string UtilitiesServiceUri { get; }
        string DeviceServiceUri { get; }
        int MaxReceivedMessageSize { get; }
        int MaxStringContentLength { get; }
    }
}
