/*
 * Prepares the printout data file for the certificate summary. Technician info from the
 * weighing-device service is first stamped with report settings and assembly versions. Next, the
 * tolerances to apply are read and converted into range tolerance configurations. Finally, the
 * technician info and those configurations go to the printout adjustment service. All steps run in
 * that order inside one validation-result chain, which stops at the first failure and returns its
 * validation state.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.AdjustPrintoutDataFile
{
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Services;
    using PRIRONOR.Certificates.Common.Models.FsmSettings;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;

    public class AdjustPrintoutDataFileHandler : IRequestHandler<AdjustPrintoutDataFileCommand, Result<Unit, IValidationState>>
    {
        private readonly IPrintoutAdjustmentService _printoutAdjustmentService;
        private readonly IServiceProviderReportSettings _serviceProviderReportSettings;
        private readonly IAutomaticWeighingDeviceService _automaticWeighingDeviceService;
        private readonly IAwiccToleranceService _awiccToleranceService;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;


        public AdjustPrintoutDataFileHandler(IPrintoutAdjustmentService printoutAdjustmentService,
                                            IServiceProviderReportSettings serviceProviderReportSettings,
                                            IAutomaticWeighingDeviceService automaticWeighingDeviceService,
                                            IAwiccToleranceService awiccToleranceService,
                                            IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _printoutAdjustmentService = printoutAdjustmentService ?? throw new ArgumentNullException(nameof(printoutAdjustmentService));
            _serviceProviderReportSettings = serviceProviderReportSettings ?? throw new ArgumentNullException(nameof(serviceProviderReportSettings));
            _automaticWeighingDeviceService = automaticWeighingDeviceService ?? throw new ArgumentNullException(nameof(automaticWeighingDeviceService));
            _awiccToleranceService = awiccToleranceService ?? throw new ArgumentNullException(nameof(awiccToleranceService));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        /// <summary>
        /// The chain runs as follows. The tolerance read is wrapped with Pure and then converted.
        /// The converted list is paired with tech in a tuple, so Check can hand both to
        /// AdjustPrintOutDataFile. Check passes the pair on only if the adjustment succeeds. AsUnit
        /// then drops the value, so success yields Unit and any earlier failure is returned
        /// unchanged.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(AdjustPrintoutDataFileCommand request, CancellationToken cancellationToken) => await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(_automaticWeighingDeviceService.GetTechnicianInfo())
            .Tap(tech => {
                // Report settings replace the technician's four service address lines, date format
                // and company title before the tolerances are read.
                tech.ServiceAddress1 = _serviceProviderReportSettings.ReportAddress1;
                tech.ServiceAddress2 = _serviceProviderReportSettings.ReportAddress2;
                tech.ServiceAddress3 = _serviceProviderReportSettings.ReportAddress3;
                tech.ServiceAddress4 = _serviceProviderReportSettings.ReportAddress4;
                tech.DateFormat = _serviceProviderReportSettings.DateFormat;
                tech.Company = _serviceProviderReportSettings.Title;
                // ServiceToolVersion comes from the assembly running this handler, ModelVersion
                // from the assembly that defines CertificateDataModel. Version.ToString() gives
                // the dotted form, for example 1.2.0.0.
                tech.ServiceToolVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                tech.ModelVersion = System.Reflection.Assembly.GetAssembly(typeof(CertificateDataModel)).GetName().Version.ToString();
                }
            ).Bind(async tech => await ValidationStateBuilder.Pure(await _methodSelectionReadModelRepository.GetTolerancesToApplyAsync(cancellationToken).ConfigureAwait(false))
                .Bind(tolerances => _awiccToleranceService.GetConvertedConfigurationList(tolerances, cancellationToken).Map((IEnumerable<RangeToleranceReadModel> confList) => (confList, tech))).ConfigureAwait(false))
                .Check(res => _printoutAdjustmentService.AdjustPrintOutDataFile(res.tech, res.confList, cancellationToken))).ConfigureAwait(false);
    }
}
