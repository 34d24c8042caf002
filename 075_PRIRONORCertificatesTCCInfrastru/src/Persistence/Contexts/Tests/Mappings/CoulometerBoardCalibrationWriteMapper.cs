/*
 * Copies a coulometer board calibration aggregate's results and measurements onto the matching
 * calibration entry in a certificate data model. Both MapAsync overloads go through ApplyFrom,
 * which mutates the target model in place and returns it as an already completed task. The
 * calibration entry is located by the aggregate's stage and run options. When it is found, its
 * test result, current sets and calculations are overwritten from the aggregate. When it is not
 * found, the model is left untouched and only an error is logged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings
{
    public class CoulometerBoardCalibrationWriteMapper : IAsyncTypeMapper<CoulometerBoardCalibrationAggregate, CertificateDataModel>
    {
        private readonly ILogger _logger;

        public CoulometerBoardCalibrationWriteMapper(ILogger logger)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Delegates to the overload below, using a newly constructed CertificateDataModel as the
        /// target.
        /// </summary>
        public Task<CertificateDataModel> MapAsync(CoulometerBoardCalibrationAggregate source, CancellationToken cancellationToken)
        {
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        /// <summary>
        /// The returned task wraps the same instance that was passed as initial, already modified;
        /// no asynchronous work takes place.
        /// </summary>
        public Task<CertificateDataModel> MapAsync(CoulometerBoardCalibrationAggregate source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            ApplyFrom(source, initial);

            return Task.FromResult(initial);
        }

        private void ApplyFrom(CoulometerBoardCalibrationAggregate source, CertificateDataModel dataModel)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (dataModel == null)
            {
                throw new ArgumentNullException(nameof(dataModel));
            }

            // The match uses only stage and run options inside the coulometer board's tests; the
            // aggregate's ComponentId is not part of the lookup and appears only in the log
            // message below.
            var calibration = dataModel.Devices.CoulometerBoard.Tests.TryFindCalibration(source.Id.Stage, source.Id.RunOptions);

            if (calibration != null)
            {
                calibration.TestResult = source.TestResult.ToDataModel();
                // The stored sets are replaced, not merged: each aggregate measurement group
                // becomes one set in source order, with its current cast to int and its values
                // mapped one by one through Map.
                calibration.EletricCurrentSets = source.Measurements
                    .Select(measurement => new CoulometerBoardCalibrationElectricCurrentSetDataModel
                    {
                        ElectricCurrent = (int)measurement.ElectricCurrent,
                        Measurements = measurement.Values.Select(Map).ToReadOnlyCollection()
                    })
                    .ToArray();

                // Calculations are also rebuilt as a whole, one data model per current, with every
                // error, limit, result and uncertainty value object converted through its own
                // ToDataModel.
                calibration.Calculations = source.Calculations
                    .Select(calculation => new CoulometerBoardCalibrationElectricCurrentSetCalculationDataModel
                    {
                        ElectricCurrent = (int)calculation.ElectricCurrent,
                        Mean = calculation.Mean.ToDataModel(),
                        SystematicError = calculation.SystematicError.ToDataModel(),
                        SystematicErrorMPE = calculation.SystematicErrorMPE.ToDataModel(),
                        SystematicErrorTestResult = calculation.SystematicErrorTestResult.ToDataModel(),
                        RandomError = calculation.RandomError.ToDataModel(),
                        RandomErrorMPE = calculation.RandomErrorMPE.ToDataModel(),
                        RandomErrorTestResult = calculation.RandomErrorTestResult.ToDataModel(),
                        ExpandedUncertainty = calculation.ExpandedUncertainty.ToDataModel()
                    })
                    .ToArray();
            }
            else
            {
                // The caller gets no sign of the miss: the model is returned unchanged and this
                // log line is the only trace.
                _logger.Error($"Could not find {nameof(CoulometerBoardCalibrationDataModel)} with parameters: " +
                              $"ComponentId:{source.Id.ComponentId.Value}," +
                              $"Stage:{source.Id.Stage}," +
                              $"RunOptions:{source.Id.RunOptions}");
            }
        }

        /// <summary>
        /// The null-conditional keeps a missing Value as null rather than throwing, and Index and
        /// Created are copied as they are.
        /// </summary>
        private static CoulometerBoardMeasurementDataModel Map(CoulometerBoardCalibrationMeasurementValue measurement)
        {
            return new CoulometerBoardMeasurementDataModel
            {
                Index = measurement.Index,
                Value = measurement.Value?.ToDataModel(),
                Created = measurement.Created
            };
        }
    }
}
