/*
 * Declares a disposable factory that builds a lane model from lane info, external-scale and
 * calibrated flags, and a certificate stage.
 */
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.Shared.Enums;
using System;

namespace NorreRo.AWICC.Screens.WorkSummary.ViewModel
{
    public interface ILaneModelFactory : IDisposable
    {
        ILaneModel CreateLaneModel(LaneInfo laneInfo, bool externalScale, bool articlesCalibrated, CertificateStage stage);
    }
}
