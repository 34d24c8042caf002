/*
 * Describes one range by number, capacity, D and an optional E and high-resolution value; like
 * ConveyorInfoDto it is a StatefulObject, here over RangeState, and a MediatR request returning
 * Result<Unit, IValidationState>.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.StateManager;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{
    public class RangeInfoDto : StatefulObject<RangeState>, IRequest<Result<Unit, IValidationState>>
    {
        #region Public properties

        public int Number { get; set; }

        public decimal Capacity { get; set; }

        public decimal D { get; set; }

        public decimal? E { get; set; }

        public decimal? HighResolutionValue { get; set; }

        #endregion Public properties
    }
}
