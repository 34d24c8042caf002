using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Application.ProgressSummary.Models;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.ProgressSummary.Queries
{
    /// <summary>
    /// MediatR request with no parameters; it returns either the overview or a validation state.
    /// </summary>
    public class GetDevicesWithTestsOverviewQuery : IRequest<Result<DevicesOverviewResponse, IValidationState>>
    {
    }
}

namespace PRIRONOR.Certificates.BTR.Application.ProgressSummary.Queries
{
    /// <summary>
    /// Result of the devices overview query.
    /// </summary>
    public class DevicesOverviewResponse
    {
        /// <summary>
        /// Indicates whether user can add a new device to the list of tested devices
        /// </summary>
        public bool CanAddDevice { get; init; }

        /// <summary>
        /// Indicates whether all device tests have been finished
        /// </summary>
        public bool AllTestsFinished { get; init; }

        /// <summary>
        /// Readonly collection of devices with tests
        /// </summary>
        public IReadOnlyCollection<DeviceTestPreviewDto> Devices { get; init; } = new List<DeviceTestPreviewDto>();
    }
}
