/*
 * Answers a MediatR query for one article's test load calibration by building a
 * TestLoadCalibrationDto from several sources. The handler first reads the device settings, the
 * article's reference weight read model and the method selection read model. It then loads the
 * stored calibration and the NAWI control instrument setup through CSharpFunctionalExtensions
 * result chaining, so a failure from either repository comes back as the IValidationState instead
 * of a dto. On success it sets the nominal weights, manual entry flag and units of measure,
 * switches to the NAWI instrument's unit and device details when method selection asks for it, and
 * hands the calibration and prefilled dto to the type mapper.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibration
{
    /// <summary>
    /// The request carries only the article identifier, and the result holds either the finished
    /// dto or an IValidationState saying why it could not be built.
    /// </summary>
    public record GetTestLoadCalibrationQuery(string ArticleId)
        : IRequest<Result<TestLoadCalibrationDto, IValidationState>>;

    public class GetTestLoadCalibrationQueryHandler : IRequestHandler<GetTestLoadCalibrationQuery, Result<TestLoadCalibrationDto, IValidationState>>
    {
        private readonly IDynamicTestLoadReadModelRepository _testLoadRepository;
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly INAWIControlInstrumentSetupRepository _naWIControlInstrumentSetupRepository;

        /// <summary>
        /// Every dependency is required, so a null argument throws ArgumentNullException when the
        /// handler is constructed rather than later inside Handle.
        /// </summary>
        public GetTestLoadCalibrationQueryHandler(IDynamicTestLoadReadModelRepository testLoadRepository, ITypeMapper typeMapper, ITestLoadCalibrationRepository testLoadCalibrationRepository,
                                                  IMethodSelectionReadModelRepository methodSelectionReadModelRepository, IDeviceSettingsService deviceSettingsService,
                                                  INAWIControlInstrumentSetupRepository nawiSetupRepository)
        {
            _testLoadRepository = testLoadRepository ?? throw new ArgumentNullException(nameof(testLoadRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof (deviceSettingsService));
            _naWIControlInstrumentSetupRepository = nawiSetupRepository ?? throw new ArgumentNullException(nameof(nawiSetupRepository));
        }

        public async Task<Result<TestLoadCalibrationDto, IValidationState>> Handle(GetTestLoadCalibrationQuery request, CancellationToken cancellationToken)
        {
            if (request == null) { throw new ArgumentNullException(nameof(request)); }

            // These three reads run one after another before the calibration is loaded, and the
            // closure below captures their results, so they happen even when the calibration
            // lookup later fails.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            var testRd = await _testLoadRepository.GetArticleReferenceWeightReadModelAsync(request.ArticleId, cancellationToken).ConfigureAwait(false);
            // The dto starts from the article's reference weight read model, and later steps only
            // overwrite chosen properties on this same instance.
            var dto = _typeMapper.Map<PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels.ArticleReferenceWeightReadModel, TestLoadCalibrationDto>(testRd);

            var methodSelection = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);

            // Bind calls the NAWI setup repository only when the calibration lookup succeeded, and
            // Map runs the lambda only when both succeeded; otherwise the first failure's
            // IValidationState is returned as is.
            return await _testLoadCalibrationRepository.GetAsync(request.ArticleId, cancellationToken)
                .Bind(test => _naWIControlInstrumentSetupRepository.GetAsync(cancellationToken)
                .Map(nawi =>
                {
                    //  NominalWeight & WeightIds are a Value Object that represent an array of weights selected to make up the NominalWeight
                    if (test?.Completed ?? false)
                    {
                        // Only a completed calibration replaces the reference weights; an
                        // incomplete or null one leaves the values mapped from the read model.
                        dto.ReferenceWeightsTestLoad = test.NominalWeight.Value;
                        dto.WeightIds = test.NominalWeight.WeightIds;
                    }                     

                    // Manual entry is decided for the ABBA test in particular, from the indication
                    // collect method in the method selection.
                    dto.IsManualEntry = IndicationCollectMethod.IsManualEntryEnabled(methodSelection.IndicationCollectMethod, AwiccTestName.ABBA.Name);
                    dto.AWIUnitOfMeasure = deviceSettings.MassUnitOfMeasure;

                    // Without a NAWI control instrument the test and AWI units are both the
                    // device's mass unit and no conversion is needed.
                    if (!methodSelection.UseNonAWIControlInstrument)
                    {
                    
                        dto.TestUnitOfMeasure = deviceSettings.MassUnitOfMeasure;

                    }
                    else
                    {
                        dto.TestUnitOfMeasure = nawi.WeighingConfiguration.UnitOfMeasure.DisplayName;

                        // The AWI unit string is parsed and NominalGrossWeight is converted into
                        // the instrument's unit, but Tap assigns only on success, so if parsing or
                        // conversion fails NominalGrossWeight keeps its earlier value and the
                        // query still succeeds.
                        MassUnitOfMeasure.Create(dto.AWIUnitOfMeasure).Bind((awiUom) =>
                        {
                            return awiUom.ConvertTo(nawi.WeighingConfiguration.UnitOfMeasure, dto.NominalGrossWeight)
                            .Tap(conv =>
                            {
                                dto.NominalGrossWeight = conv;
                            });
                        });

                        dto.NAWIManufacturer = nawi.Device.Manufacturer;
                        dto.NAWIModel = nawi.Device.Model;
                        dto.NAWISerialNumber = nawi.Device.SerialNumber;

                    }

                    // The mapper gets both the calibration aggregate and the prefilled dto, and
                    // its return value becomes the success value of the whole query.
                    return _typeMapper.Map<TestLoadCalibration, TestLoadCalibrationDto>(test, dto);
                })).ConfigureAwait(false);
        }
    }
}
