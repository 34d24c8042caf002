/*
 * Defines a MediatR query with no parameters. Its response holds an optional calibration date for
 * the as-found tests and one for the as-left tests.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries
{
    public class GetCalibrationDatesQuery : IRequest<CalibrationDatesResponse>
    { }

    public class CalibrationDatesResponse {
        public DateTimeOffset? DateAsFoundTests { get; init; }
        public DateTimeOffset? DateAsLeftTests { get; init; }
    }
}
