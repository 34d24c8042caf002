/*
 * Writes a DSens calibration aggregate's overall and per-category test results, together with its
 * polarizations, onto the matching calibration of the matching DSens device in a certificate data
 * model. Both MapAsync overloads mutate the given model through ApplyFrom and return that same
 * instance as a completed task. When no matching calibration exists, or the aggregate has no
 * TestResults, the model is left unchanged and an error is logged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Extensions;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings
{
    public class DSensCalibrationCalibrationWriteMapper : IAsyncTypeMapper<DSensCalibrationAggregate, CertificateDataModel>
    {
        private readonly ILogger _logger;

        public DSensCalibrationCalibrationWriteMapper(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task<CertificateDataModel> MapAsync(DSensCalibrationAggregate source, CancellationToken cancellationToken)
        {
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        public Task<CertificateDataModel> MapAsync(DSensCalibrationAggregate source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            ApplyFrom(source, initial);

            return Task.FromResult(initial);
        }

        private void ApplyFrom(DSensCalibrationAggregate source, CertificateDataModel dataModel)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (dataModel == null)
            {
                throw new ArgumentNullException(nameof(dataModel));
            }

            // SingleOrDefault throws if two devices share the ComponentId. With no matching
            // device, the null-conditional yields null instead of searching any tests.
            var calibration = dataModel.Devices.DSenses
                                       .SingleOrDefault(dSens => dSens.ComponentId == source.Id.ComponentId.Value)
                                       ?.Tests.TryFindCalibration(source.Id.Stage, source.Id.RunOptions);

            // Both the calibration entry and the aggregate's TestResults are required; if either
            // is null, control goes to the logging branch.
            if (calibration != null && source.TestResults != null)
            {
                var testResults = source.TestResults;

                calibration.TestResult = source.TestResult.ToDataModel();
                calibration.PolarizationGainTestResult = testResults.PolarizationGainTestResult.ToDataModel();
                calibration.PolarizationOffsetTestResult = testResults.PolarizationOffsetTestResult.ToDataModel();
                calibration.MeasurementGainTestResult = testResults.MeasurementGainTestResult.ToDataModel();
                calibration.MeasurementOffsetTestResult = testResults.MeasurementOffsetTestResult.ToDataModel();

                // The whole polarization list is replaced with a new read-only list built in
                // source order.
                calibration.Polarizations = source.Polarizations.Select(p => p.ToDataModel()).ToList().AsReadOnly();
            }
            else
            {
                // This branch runs for a missing calibration and also for null TestResults, and in
                // both cases the message gives the same three identifying values.
                _logger.Error($"Could not find {nameof(DSensCalibrationDataModel)} with parameters: " +
                              $"ComponentId:{source.Id.ComponentId.Value}," +
                              $"Stage:{source.Id.Stage}," +
                              $"RunOptions:{source.Id.RunOptions}");
            }
        }
    }
}
