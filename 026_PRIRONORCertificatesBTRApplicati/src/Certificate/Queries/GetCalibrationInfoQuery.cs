/*
 * A MediatR query with no parameters that asks for calibration data, and its response. Each
 * editable value in the response is wrapped in a Lockable, and Options holds a date limit.
 */
using System;

using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Queries
{
    public class GetCalibrationInfoQuery : IRequest<Result<GetCalibrationInfoResponse, IValidationState>>
    {
    }

    public class GetCalibrationInfoResponse
    {
        public Lockable<DateTime> CurrentTestDate { get; init; }
        public Lockable<DateTime?> NextTestDate { get; init; }
        public Lockable<string> Remarks { get; init; }
        public CalibrationInfoOptions Options { get; init; }
    }

    public class CalibrationInfoOptions
    {
        /// <summary>
        /// The handler derives this from the resolved current test date, using the specification's
        /// first available next test date.
        /// </summary>
        public DateTime DisplayNextTestDateStart { get; init; }
    }
}
