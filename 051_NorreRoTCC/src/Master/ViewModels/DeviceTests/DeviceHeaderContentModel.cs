/*
 * Builds the header shown during a device test from the current workflow state. The test stage
 * picks the title text. The component id and type feed a device-info panel that loads its data
 * when initialized. Initialize loads that panel before running the base header initialization.
 */
namespace NorreRo.TCC.Master.ViewModels.DeviceTests
{
	using System.Threading;
	using System.Threading.Tasks;

	using Castle.Core.Logging;

	using NorreRo.Common.Domain.Titrators.Extensions;
	using NorreRo.CommonUi.Titrators;
	using NorreRo.Engine.Integration;
	using NorreRo.TCC.Workflow.Tests;

	using PRIRONOR.Certificates.DDD.Core.Application.Base;
	using PRIRONOR.WPF.MVVM.ModelProperty;

	/// <summary>
	/// Device header model
	/// </summary>
	public class DeviceHeaderContentModel : TccHeaderContentModel
	{
		private readonly IHeaderContentTitle _contentTitle;
		private readonly IRequestCourier _courier;
		private readonly ILogger _logger;
		private readonly CommonTitratorTranslations _translations;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="logger">Logger</param>
		/// <param name="translations">CommonTitratorTranslations</param>
		/// <param name="masterTranslations">Master translations</param>
		/// <param name="workflowStateHook">Workflow state hook</param>
		public DeviceHeaderContentModel(
			IRequestCourier courier,
			ILogger logger,
			CommonTitratorTranslations translations,
			MasterTranslations masterTranslations,
			IWorkflowStateHook workflowStateHook)
			: base(masterTranslations, courier)
		{
			_courier = courier.ThrowIfNull(nameof(courier));
			_logger = logger.ThrowIfNull(nameof(logger));
			_translations = translations.ThrowIfNull(nameof(translations));
			// The hook must already hold a DeviceTestWorkflowState with its TestDto when this
			// model is constructed, because the stage, component id and component type are read
			// from it here.
			DeviceTestWorkflowState state = workflowStateHook.GetState<DeviceTestWorkflowState>();
			_contentTitle = new DeviceHeaderContentTitleModel(state.TestDto.Stage, _translations);
			DeviceInfo = new DeviceInfoViewModel(state.TestDto.ComponentId, state.TestDto.ComponentType, _courier, _logger);
		}

		/// <inheritdoc />
		public override IHeaderContentTitle ContentTitle => _contentTitle;

		/// <inheritdoc />
		public DeviceInfoViewModel DeviceInfo { get; }

		/// <inheritdoc />
		public override async Task Initialize(CancellationToken cancellationToken)
		{
			// ConfigureAwait(true) resumes on the captured context, so both steps continue on the
			// caller's thread. The base initialization starts only after device info has finished
			// loading.
			await DeviceInfo.Initialize(cancellationToken).ConfigureAwait(true);
			await base.Initialize(cancellationToken).ConfigureAwait(true);
		}
	}
}
