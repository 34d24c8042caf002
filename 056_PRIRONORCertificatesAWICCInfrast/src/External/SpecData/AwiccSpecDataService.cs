using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData
{
    /// <summary>
    /// The spec data of the current certificate's device: what the device's last AWICC certificate
    /// left (<see cref="AwiccSpecData"/>, kept by the device registry under the device and the
    /// certificate code), loaded once and read section by section through the spec-data maps
    /// (AwiccSpecDataProfile and the contexts' profiles). A device with no stored spec data, or spec data set aside, answers
    /// no section. Saving writes the current certificate's device, customer contact, packages,
    /// package remarks, method selection, performance verification, preventive maintenance, electrical components, NAWI control instrument setup and, stored for the next certificate, its weight sets and additional equipment back.
    /// </summary>
    internal sealed class AwiccSpecDataService : IAwiccSpecDataService
    {
        private readonly ICertificateReadModelRepository _certificate;
        private readonly IDynamicTestLoadRepository _dynamicTestLoad;
        private readonly IArticleCertificateRemarksRepository _articleRemarks;
        private readonly ITestEquipmentRepository _testEquipment;
        private readonly IAdditionalEquipmentSetRepository _additionalEquipment;
        private readonly IElectricalComponentsRepository _electricalComponents;
        private readonly INAWIControlInstrumentSetupRepository _nawiSetup;
        private readonly IMethodSelectionRepository _methodSelection;
        private readonly IPerformanceVerificationRepository _performanceVerification;
        private readonly IPreventativeMaintenanceRepository _preventativeMaintenance;
        private readonly ITypeMapper _mapper;
        private AwiccSpecData _specData;
        private bool _ignored;

        public AwiccSpecDataService(ICertificateReadModelRepository certificate, IDynamicTestLoadRepository dynamicTestLoad,
            IArticleCertificateRemarksRepository articleRemarks, ITestEquipmentRepository testEquipment, IAdditionalEquipmentSetRepository additionalEquipment,
            IElectricalComponentsRepository electricalComponents, INAWIControlInstrumentSetupRepository nawiSetup, ITypeMapper mapper,
            IMethodSelectionRepository methodSelection, IPerformanceVerificationRepository performanceVerification, IPreventativeMaintenanceRepository preventativeMaintenance)
        {
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _dynamicTestLoad = dynamicTestLoad ?? throw new ArgumentNullException(nameof(dynamicTestLoad));
            _articleRemarks = articleRemarks ?? throw new ArgumentNullException(nameof(articleRemarks));
            _testEquipment = testEquipment ?? throw new ArgumentNullException(nameof(testEquipment));
            _additionalEquipment = additionalEquipment ?? throw new ArgumentNullException(nameof(additionalEquipment));
            _electricalComponents = electricalComponents ?? throw new ArgumentNullException(nameof(electricalComponents));
            _nawiSetup = nawiSetup ?? throw new ArgumentNullException(nameof(nawiSetup));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _methodSelection = methodSelection ?? throw new ArgumentNullException(nameof(methodSelection));
            _performanceVerification = performanceVerification ?? throw new ArgumentNullException(nameof(performanceVerification));
            _preventativeMaintenance = preventativeMaintenance ?? throw new ArgumentNullException(nameof(preventativeMaintenance));
        }

        public void IgnoreSpecData() => _ignored = true;

        public async Task SaveSpecDataAsync(CancellationToken cancellationToken)
        {
            var specData = await LoadAsync(cancellationToken).ConfigureAwait(false);
            var certificate = await _certificate.GetCertificateReadModel(cancellationToken).ConfigureAwait(false);
            if (certificate.IsFailure)
                return;

            specData.Device = _mapper.Map<DeviceReadModel, DeviceSpecData>(certificate.Value.Device);
            specData.Customer = _mapper.Map<CertificateReadModel, CustomerSpecData>(certificate.Value);
            var definition = await _dynamicTestLoad.GetAsync(cancellationToken).ConfigureAwait(false);
            if (definition.IsSuccess && definition.Value != null)
                specData.Articles = new Collection<ArticleSpecData>(definition.Value.Articles.Select(_mapper.Map<Article, ArticleSpecData>).ToList());
            var remarks = await _articleRemarks.GetAsync(cancellationToken).ConfigureAwait(false);
            if (remarks.IsSuccess && remarks.Value != null)
                specData.ArticleCertificateRemarks = _mapper.Map<ArticleCertificateRemarks, ArticleCertificateRemarksSpecData>(remarks.Value);
            var weightSets = await _testEquipment.GetWeightSetsEquipmentAsync(cancellationToken).ConfigureAwait(false);
            if (weightSets.IsSuccess && weightSets.Value != null && weightSets.Value.StoreForNextCertificate)
                specData.WeightSets = new Collection<WeightSetSpecData>(weightSets.Value.WeightSets.Select(_mapper.Map<WeightSet, WeightSetSpecData>).ToList());
            var additionalEquipment = await _additionalEquipment.GetAsync(cancellationToken).ConfigureAwait(false);
            if (additionalEquipment.IsSuccess && additionalEquipment.Value != null && additionalEquipment.Value.StoreForNextCertificate)
                specData.AdditionalEquipment = _mapper.Map<AdditionalEquipmentSet, AdditionalEquipmentSetSpecData>(additionalEquipment.Value);
            var electricalComponents = await _electricalComponents.GetAsync(cancellationToken).ConfigureAwait(false);
            if (electricalComponents.IsSuccess && electricalComponents.Value != null)
                specData.ElectricalComponents = _mapper.Map<ElectricalComponent, ElectricalComponentsSpecData>(electricalComponents.Value);
            var nawiSetup = await _nawiSetup.GetAsync(cancellationToken).ConfigureAwait(false);
            if (nawiSetup.IsSuccess && nawiSetup.Value != null)
                specData.NAWISetup = _mapper.Map<NAWIControlInstrumentSetup, NAWISetupSpecData>(nawiSetup.Value);
            var methodSelection = await _methodSelection.GetAsync(cancellationToken).ConfigureAwait(false);
            if (methodSelection.IsSuccess && methodSelection.Value != null)
                specData.MethodSelection = _mapper.Map<MethodSelectionEssence, MethodSelectionSpecData>(methodSelection.Value);
            var performanceVerification = await _performanceVerification.GetAsync(cancellationToken).ConfigureAwait(false);
            if (performanceVerification.IsSuccess && performanceVerification.Value != null)
                specData.PerformanceVerification = _mapper.Map<PerformanceVerification, PerformanceVerificationSpecData>(performanceVerification.Value);
            var preventativeMaintenance = await _preventativeMaintenance.GetAsync(cancellationToken).ConfigureAwait(false);
            if (preventativeMaintenance.IsSuccess && preventativeMaintenance.Value != null)
                specData.PreventativeMaintenance = _mapper.Map<PreventativeMaintenance, PreventativeMaintenanceSpecData>(preventativeMaintenance.Value);
            specData.Save();
        }

        public Task<DeviceReadModel> GetDeviceAsync(CancellationToken cancellationToken) =>
            Read(s => s.Device, (DeviceSpecData d) => _mapper.Map<DeviceSpecData, DeviceReadModel>(d), cancellationToken);

        public Task<CustomerContactReadModel> GetCustomerContactAsync(CancellationToken cancellationToken) =>
            Read(s => s.Customer, (CustomerSpecData c) => _mapper.Map<CustomerSpecData, CustomerContactReadModel>(c), cancellationToken);

        public Task<string> GetInternalMemo(CancellationToken cancellationToken) =>
            Read(s => s.Customer, (CustomerSpecData c) => c.InternalMemo, cancellationToken);

        public Task<ElectricalComponentReadModel> GetElectricalComponentsAsync(CancellationToken cancellationToken) =>
            Read(s => s.ElectricalComponents, (ElectricalComponentsSpecData e) => _mapper.Map<ElectricalComponentsSpecData, ElectricalComponentReadModel>(e), cancellationToken);

        public Task<MethodSelectionReadModel> GetMethodSelectionAsync(CancellationToken cancellationToken) =>
            Read(s => s.MethodSelection, (MethodSelectionSpecData m) => _mapper.Map<MethodSelectionSpecData, MethodSelectionReadModel>(m), cancellationToken);

        public Task<MethodSelectionCertificateRemarksReadModel> GetMethodSelectionCertificateRemarks(CancellationToken cancellationToken) =>
            Read(s => s.MethodSelectionCertificateRemarks, (MethodSelectionCertificateRemarksSpecData r) => _mapper.Map<MethodSelectionCertificateRemarksSpecData, MethodSelectionCertificateRemarksReadModel>(r), cancellationToken);

        public Task<MIDOptionsDto> GetMIDOptionsAsync(CancellationToken cancellationToken) =>
            Read(s => s.MIDOptions, (MIDOptionsSpecData m) => _mapper.Map<MIDOptionsSpecData, MIDOptionsDto>(m), cancellationToken);

        public Task<ConditionsReadModel> GetConditions(CancellationToken cancellationToken) =>
            Read(s => s.Conditions, (ConditionsSpecData c) => _mapper.Map<ConditionsSpecData, ConditionsReadModel>(c), cancellationToken);

        public Task<PerformanceVerificationQuestionsReadModel> GetPerformanceVerification(CancellationToken cancellationToken) =>
            Read(s => s.PerformanceVerification, (PerformanceVerificationSpecData p) => _mapper.Map<PerformanceVerificationSpecData, PerformanceVerificationQuestionsReadModel>(p), cancellationToken);

        public Task<PreventativeMaintenanceReadModel> GetPreventativeMaintenanceAsync(CancellationToken cancellationToken) =>
            Read(s => s.PreventativeMaintenance, (PreventativeMaintenanceSpecData p) => _mapper.Map<PreventativeMaintenanceSpecData, PreventativeMaintenanceReadModel>(p), cancellationToken);

        public Task<NAWIControlInstrumentSetupReadModel> GetNAWISetupAsync(CancellationToken cancellationToken) =>
            Read(s => s.NAWISetup, (NAWISetupSpecData n) => _mapper.Map<NAWISetupSpecData, NAWIControlInstrumentSetupReadModel>(n), cancellationToken);

        public Task<IReadOnlyCollection<PhotoEyeReadModel>> GetPhotoEyes(CancellationToken cancellationToken) =>
            Read(s => s.PhotoEyes, (ICollection<PhotoEyeSpecData> p) => (IReadOnlyCollection<PhotoEyeReadModel>)p.Select(_mapper.Map<PhotoEyeSpecData, PhotoEyeReadModel>).ToList(), cancellationToken);

        public Task<IReadOnlyCollection<WeightSetSpecDataReadModel>> GetWeightSetsAsync(CancellationToken cancellationToken) =>
            Read(s => s.WeightSets, (ICollection<WeightSetSpecData> w) => (IReadOnlyCollection<WeightSetSpecDataReadModel>)w.Select(_mapper.Map<WeightSetSpecData, WeightSetSpecDataReadModel>).ToList(), cancellationToken);

        public Task<IEnumerable<CorrectionFactorSpecDataReadModel>> GetCorrectionFactorsAsync(bool isGlobal, CancellationToken cancellationToken) =>
            Read(s => s.CorrectionFactors, (ICollection<CorrectionFactorSpecData> c) => (IEnumerable<CorrectionFactorSpecDataReadModel>)c.Where(f => f.IsGlobal == isGlobal).Select(_mapper.Map<CorrectionFactorSpecData, CorrectionFactorSpecDataReadModel>).ToList(), cancellationToken);

        public Task<StaticRepeatabilityTestLoadReadModel> GetStaticRepeatability(int lane, int conveyor, int rangeNo, CancellationToken cancellationToken) =>
            Read(s => s.StaticRepeatability.FirstOrDefault(t => t.LaneNumber == lane && t.ConveyorNumber == conveyor && t.RangeNo == rangeNo),
                (StaticRepeatabilitySpecData t) => _mapper.Map<StaticRepeatabilitySpecData, StaticRepeatabilityTestLoadReadModel>(t), cancellationToken);

        public Task<StaticEccentricitySpecDataReadModel> GetStaticEccentricity(int laneNumber, int conveyorNumber, CancellationToken cancellationToken) =>
            Read(s => s.StaticEccentricity.FirstOrDefault(t => t.LaneNumber == laneNumber && t.ConveyorNumber == conveyorNumber),
                (StaticEccentricitySpecData t) => _mapper.Map<StaticEccentricitySpecData, StaticEccentricitySpecDataReadModel>(t), cancellationToken);

        public Task<SEOITestSpecDataReadModel> GetSEOIAsync(int laneNumber, int conveyorNumber, CancellationToken cancellationToken) =>
            Read(s => s.SEOI.FirstOrDefault(t => t.LaneNumber == laneNumber && t.ConveyorNumber == conveyorNumber),
                (SEOISpecData t) => _mapper.Map<SEOISpecData, SEOITestSpecDataReadModel>(t), cancellationToken);

        public Task<DynamicReproducibilitySpecDataReadModel> GetDynamicReproducibilityAsync(string articleId, int laneNumber, int conveyorNumber, CancellationToken cancellationToken) =>
            Read(s => s.DynamicReproducibility.FirstOrDefault(t => IsTest(t, articleId, laneNumber, conveyorNumber)),
                (DynamicReproducibilitySpecData t) => _mapper.Map<DynamicReproducibilitySpecData, DynamicReproducibilitySpecDataReadModel>(t), cancellationToken);

        public Task<DynamicRepeatabilitySpecDataReadModel> GetDynamicRepeatibilityAsync(string articleId, int laneNumber, int conveyorNumber, CancellationToken cancellationToken) =>
            Read(s => s.DynamicRepeatability.FirstOrDefault(t => IsTest(t, articleId, laneNumber, conveyorNumber)),
                (DynamicRepeatabilitySpecData t) => _mapper.Map<DynamicRepeatabilitySpecData, DynamicRepeatabilitySpecDataReadModel>(t), cancellationToken);

        public Task<DynamicEccentricitySpecDataReadModel> GetDynamicEccentricityAsync(string articleId, int laneNumber, int conveyorNumber, CancellationToken cancellationToken) =>
            Read(s => s.DynamicEccentricity.FirstOrDefault(t => IsTest(t, articleId, laneNumber, conveyorNumber)),
                (DynamicEccentricitySpecData t) => _mapper.Map<DynamicEccentricitySpecData, DynamicEccentricitySpecDataReadModel>(t), cancellationToken);

        public Task<AdditionaEquipmentSetSpecDataReadModel> GetAdditionalEquipmentAsync(CancellationToken cancellationToken) =>
            Read(s => s.AdditionalEquipment, (AdditionalEquipmentSetSpecData a) => _mapper.Map<AdditionalEquipmentSetSpecData, AdditionaEquipmentSetSpecDataReadModel>(a), cancellationToken);

        /// <summary>
        /// No stored packages (or spec data set aside) answer an empty list.
        /// </summary>
        public async Task<IEnumerable<ArticleReadModel>> GetArticles(CancellationToken cancellationToken) =>
            await Read(s => s.Articles, (ICollection<ArticleSpecData> a) => a.Select(_mapper.Map<ArticleSpecData, ArticleReadModel>).ToList(), cancellationToken).ConfigureAwait(false)
            ?? Enumerable.Empty<ArticleReadModel>();

        public Task<ArticleCertificateRemarksReadModel> GetArticleCertificateRemarks(CancellationToken cancelToken) =>
            Read(s => s.ArticleCertificateRemarks, (ArticleCertificateRemarksSpecData r) => _mapper.Map<ArticleCertificateRemarksSpecData, ArticleCertificateRemarksReadModel>(r), cancelToken);

        private static bool IsTest(DynamicTestBaseSpecData test, string articleId, int laneNumber, int conveyorNumber) =>
            test.DynamicTestId != null && test.DynamicTestId.ArticleId == articleId
            && test.DynamicTestId.LaneNumber == laneNumber && test.DynamicTestId.ConveyorNumber == conveyorNumber;

        /// <summary>
        /// A section of stored spec data that is used and not set aside, mapped; else the default.
        /// </summary>
        private async Task<TResult> Read<TSection, TResult>(Func<AwiccSpecData, TSection> section, Func<TSection, TResult> map, CancellationToken cancellationToken)
            where TSection : class
        {
            var specData = await LoadAsync(cancellationToken).ConfigureAwait(false);
            if (_ignored || !specData.ShouldUse)
                return default;

            var value = section(specData);
            return value == null ? default : map(value);
        }

        private async Task<AwiccSpecData> LoadAsync(CancellationToken cancellationToken)
        {
            if (_specData != null)
                return _specData;

            var deviceId = await _certificate.GetDeviceId(cancellationToken).ConfigureAwait(false);
            var certificate = await _certificate.GetCertificateReadModel(cancellationToken).ConfigureAwait(false);
            if (deviceId.IsFailure || certificate.IsFailure)
                throw new InvalidOperationException("The spec data is read for the current certificate's device, and no certificate is stored.");

            return _specData = SpecificationData.Load<AwiccSpecData>(deviceId.Value, certificate.Value.CertificateCode);
        }
    }
}
