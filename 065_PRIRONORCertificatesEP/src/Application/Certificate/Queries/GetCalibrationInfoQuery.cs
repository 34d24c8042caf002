/*
 * Declares a MediatR query with no parameters, answered with an optional next calibration date and
 * remark text.
 */
using System;
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries {
    public class GetCalibrationInfoQuery: IRequest<CalibrationInfoResponse> {
    }

    public class CalibrationInfoResponse {
        public DateTime? NextCalibrationDate { get; init; }
        public string Remarks { get; init; }
    }

}
