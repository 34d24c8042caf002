/*
 * Builds the conveyor header configuration for a test through a chain of validated steps: wrap the
 * request, load the method selection, pick a read-model source, map it to a DTO, then set its
 * high-resolution flag. Each Bind runs only when the previous step succeeded, so a failure at any
 * point is returned as is and later steps are skipped. The method selection is loaded for every
 * request, though only package-calibration requests read it. The returned DTO has
 * UseHighResolution set by AdjustHighResUsage, whatever the mapper produced.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConveyorHeaderInfo;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo
{
    public class GetConveyorHeaderInfoQueryHandler : IRequestHandler<GetConveyorHeaderInfoQuery, Result<ConveyorHeaderConfigurationDto, IValidationState>>
    {
        #region Private members

        private readonly ICertificateReadModelRepository _readModelCertificateRepository;
        private readonly ITypeMapper<ConveyorHeaderConfigurationReadModel, ConveyorHeaderConfigurationDto> _typeMapper;
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        /// <summary>
        /// Second source of the header read model, used only for package calibration when the
        /// method selection's UseNonAWIControlInstrument is true.
        /// </summary>
        private readonly PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts.INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetupRepository;

        #endregion Private members

        #region Constructors

        public GetConveyorHeaderInfoQueryHandler(ICertificateReadModelRepository readModelCertificateRepository, ITypeMapper<ConveyorHeaderConfigurationReadModel, ConveyorHeaderConfigurationDto> typeMapper, IMethodSelectionRepository methodSelectionRepository, PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts.INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetupRepository)
        {
            _readModelCertificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _nAWIControlInstrumentSetupRepository = nAWIControlInstrumentSetupRepository ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetupRepository));
        }

        #endregion Constructors

        #region IRequestHandler implementation

        public async Task<Result<ConveyorHeaderConfigurationDto, IValidationState>> Handle(GetConveyorHeaderInfoQuery request, CancellationToken cancellationToken)
        {
            // A null request throws ArgumentNullException here, before any repository call, rather
            // than becoming a failed result.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                   .Bind(r => _methodSelectionRepository.GetAsync(cancellationToken))
                   .Bind(x =>
                   {
                       // The && short-circuits, so TestMethods is read only for package
                       // calibration; every other test type, and package calibration with the flag
                       // off, reads the certificate read model for request.ConveyorNumber.
                       if (request.AwiccTestType == AwiccTestType.PackageCalibration && x.TestMethods.UseNonAWIControlInstrument.Value)
                       {
                           // This source takes no conveyor number, so the same header data comes
                           // back whichever conveyor was requested.
                           return _nAWIControlInstrumentSetupRepository.GetConveyorHeaderInfoReadModel(cancellationToken);
                       }
                       else
                       {
                           return _readModelCertificateRepository.GetConveyorHeaderInfoReadModel(request.ConveyorNumber, cancellationToken);
                       }
                   })
                   .Bind(readModel =>
                   {
                       // Tap edits the mapped DTO in place and passes it on, so the mapper's
                       // UseHighResolution value is replaced before the result is returned.
                       return ValidationStateBuilder.Pure(_typeMapper.Map(readModel)).Tap(dto => AdjustHighResUsage(request, readModel, dto));
                   }).ConfigureAwait(false);
        }

        #endregion IRequestHandler implementation

        #region Private methods

        /// <summary>
        /// The switch value itself is unused; each guard tests the test type again. Dynamic, static
        /// and package-calibration tests need both the device-wide flag and their own per-type
        /// flag; any other type uses the device-wide flag alone. Example: Static with
        /// UseHighResolution true and UseHighResolutionForStaticTests false gives false.
        /// </summary>
        private static void AdjustHighResUsage(GetConveyorHeaderInfoQuery request, ConveyorHeaderConfigurationReadModel readModel, ConveyorHeaderConfigurationDto dto) => dto.UseHighResolution = request.AwiccTestType switch
        {
            var _ when request.AwiccTestType == AwiccTestType.Dynamic => readModel.UseHighResolution && readModel.UseHighResolutionForDynamicTests,
            var _ when request.AwiccTestType == AwiccTestType.Static => readModel.UseHighResolution && readModel.UseHighResolutionForStaticTests,
            var _ when request.AwiccTestType == AwiccTestType.PackageCalibration => readModel.UseHighResolution && readModel.UseHighResolutionForPackageCalibrationTests,
            _ => readModel.UseHighResolution
        };

        #endregion Private methods
    }
}
