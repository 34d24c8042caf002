/*
 * Supplies the current time as a DateTime through a service.
 */
using System;

namespace NorreRo.Core.Processes
{
    public interface ITimeProviderService
    {
        DateTime Now { get; }
    }
}
