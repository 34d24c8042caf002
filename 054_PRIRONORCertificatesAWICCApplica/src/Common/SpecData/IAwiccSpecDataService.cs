/*
 * Acts as the single source of the spec data read models a certificate uses: device, articles,
 * method selection, conditions, weight sets, equipment, NAWI setup, maintenance, remarks and
 * per-test definitions. Most getters take no key. Test-specific getters are keyed by lane and
 * conveyor, plus an article id for the dynamic tests or a range number for static repeatability.
 * SaveSpecDataAsync and IgnoreSpecData are the only members that return no data.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData
{
	public interface IAwiccSpecDataService
	{
		/// <summary>
		/// Correction factors come back as a sequence whose content depends on the isGlobal flag
		/// passed in.
		/// </summary>
		Task<IEnumerable<CorrectionFactorSpecDataReadModel>> GetCorrectionFactorsAsync(bool isGlobal, CancellationToken cancellationToken);

		Task<MIDOptionsDto> GetMIDOptionsAsync(CancellationToken cancellationToken);

		Task<ElectricalComponentReadModel> GetElectricalComponentsAsync(CancellationToken cancellationToken);

		Task<IEnumerable<ArticleReadModel>> GetArticles(CancellationToken cancellationToken);

		Task<MethodSelectionReadModel> GetMethodSelectionAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Weight sets come back as a read-only collection, so callers cannot add or remove entries
		/// through it.
		/// </summary>
		Task<IReadOnlyCollection<WeightSetSpecDataReadModel>> GetWeightSetsAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Takes no data argument, so whatever is persisted must already be held by the
		/// implementation.
		/// </summary>
		Task SaveSpecDataAsync(CancellationToken cancellationToken);

		Task<CustomerContactReadModel> GetCustomerContactAsync(CancellationToken cancellationToken);

		Task<string> GetInternalMemo(CancellationToken cancellationToken);

		Task<DeviceReadModel> GetDeviceAsync(CancellationToken cancellationToken);

		/// <summary>
		/// The only getter keyed by range number as well as lane and conveyor.
		/// </summary>
		Task<StaticRepeatabilityTestLoadReadModel> GetStaticRepeatability(int lane, int conveyor, int rangeNo, CancellationToken cancellationToken);

		Task<StaticEccentricitySpecDataReadModel> GetStaticEccentricity(int laneNumber, int conveyorNumber, CancellationToken cancellationToken);

		/// <summary>
		/// The three dynamic test definitions are each keyed by article id, lane and conveyor
		/// together.
		/// </summary>
		Task<DynamicReproducibilitySpecDataReadModel> GetDynamicReproducibilityAsync(string articleId, int laneNumber, int conveyorNumber, CancellationToken cancellationToken);

		Task<DynamicRepeatabilitySpecDataReadModel> GetDynamicRepeatibilityAsync(string articleId, int laneNumber, int conveyorNumber, CancellationToken cancellationToken);

		Task<DynamicEccentricitySpecDataReadModel> GetDynamicEccentricityAsync(string articleId, int laneNumber, int conveyorNumber, CancellationToken cancellationToken);

		Task<PerformanceVerificationQuestionsReadModel> GetPerformanceVerification(CancellationToken cancellationToken);

		/// <summary>
		/// SEOI data is keyed by lane and conveyor only, with no article id.
		/// </summary>
		Task<SEOITestSpecDataReadModel> GetSEOIAsync(int laneNumber, int conveyorNumber, CancellationToken cancellationToken);

		Task<ConditionsReadModel> GetConditions(CancellationToken cancellationToken);

		Task<MethodSelectionCertificateRemarksReadModel> GetMethodSelectionCertificateRemarks(CancellationToken cancellationToken);

		Task<ArticleCertificateRemarksReadModel> GetArticleCertificateRemarks(CancellationToken cancelToken);

		Task<PreventativeMaintenanceReadModel> GetPreventativeMaintenanceAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Photo eyes come back as a read-only collection rather than a single read model.
		/// </summary>
		Task<IReadOnlyCollection<PhotoEyeReadModel>> GetPhotoEyes(CancellationToken cancellationToken);
		Task<NAWIControlInstrumentSetupReadModel> GetNAWISetupAsync(CancellationToken cancellationToken);

		Task<AdditionaEquipmentSetSpecDataReadModel> GetAdditionalEquipmentAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Synchronous and parameterless, unlike every other member here, which all take a
		/// cancellation token.
		/// </summary>
		void IgnoreSpecData();
	}
}
