/*
 * Application event naming the article whose test load calibrations were removed.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events;

public record TestLoadCalibrationDeleted(string ArticleId) : IApplicationEvent;
