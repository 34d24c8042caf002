/*
 * Carries the remarks and the optional next calibration date for SetCalibrationInfoCommandHandler.
 */
using System;
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands
{
    public class SetCalibrationInfoCommand : IRequest
    {
        public string Remarks { get; init; }
        public DateTime? NextCalibrationDate { get; init; }
    }
}
