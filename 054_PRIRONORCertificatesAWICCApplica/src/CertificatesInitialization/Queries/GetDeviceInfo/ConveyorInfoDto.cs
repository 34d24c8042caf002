/*
 * Describes one conveyor (number, length, instrument type, sum-scale flag and its ranges) as a
 * StatefulObject over ConveyorState that is also a MediatR request returning Result<Unit,
 * IValidationState>, so the same object can be sent through the mediator.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using CSharpFunctionalExtensions;
using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{
    public class ConveyorInfoDto : StatefulObject<ConveyorState>, IRequest<Result<Unit, IValidationState>>
    {
        #region Public properties

        public int Number
        {
            get;
            set;
        }

        public decimal Length
        {
            get;
            set;
        }

        public string InstrumentType
        {
            get;
            set;
        }

        public bool SumScale
        {
            get;
            set;
        }

        public IReadOnlyCollection<RangeInfoDto> Ranges
        {
            get;
            set;
        }

        #endregion Public properties
    }
}
