/*
 * Exposes three commands that step a burette calibration test through a direct connection: send
 * the configuration, fetch the results, then optionally restart. Two private flags and the
 * externally set State decide which command can run. Sending creates the connection service once
 * and keeps it. Its completion callback marks the connection as established. The fetch callback
 * marks results as loaded only when the config's success handler succeeds. A successful restart
 * clears both flags, so the cycle can begin again with a new send.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.BurCalCert.Lars
{
    public class LarsActionsProviderViewModel: ILarsActionsProvider
    {
		private readonly IDirectConnectionServiceFactory _directConnectionServiceFactory;
		private readonly ILarsActionsConfig _actionsConfig;
        private readonly IRestartTestService _restartTestService;
		private readonly ILogger _logger;
		/// <summary>
		/// Set only by SentTestOrderCompleted and cleared only by a successful restart.
		/// </summary>
		private bool _isConnectionEstablished = false;
        /// <summary>
        /// Set from the outcome of OnTestResultFetchSuccess, so a failed fetch leaves it false and
        /// fetching stays possible.
        /// </summary>
        private bool _areTestResultsLoaded = false;

        private ICommand _getResultsCommand;
		private ICommand _sendConfigurationCommand;
        private ICommand _restartTestCommand;

        public LarsActionsProviderViewModel(IDirectConnectionServiceFactory directConnectionServiceFactory, ILarsActionsConfig actionsConfig, IRestartTestService restartTestService, ILogger logger)
        {
			_directConnectionServiceFactory = directConnectionServiceFactory.ThrowIfNull(nameof(directConnectionServiceFactory));
			_actionsConfig = actionsConfig.ThrowIfNull(nameof(actionsConfig));
            _restartTestService = restartTestService.ThrowIfNull(nameof(restartTestService));
			_logger = logger.ThrowIfNull(nameof(logger));
		}

        /// <summary>
        /// Taken from the factory on the first send; fetching uses the same service.
        /// </summary>
        private IDirectConnectionService Service { get; set; }

        public LarsActionsState State { get; set; }

        /// <summary>
        /// Each command is built on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand GetResultsCommand =>
            _getResultsCommand ?? (_getResultsCommand = new RelayCommand(ExecuteGetResults, CanExecuteGetResults));

        public ICommand SendConfigurationCommand =>
            _sendConfigurationCommand ?? (_sendConfigurationCommand = new RelayCommand(ExecuteSendConfiguration, CanExecuteSendConfiguration));

        public ICommand RestartTestCommand =>
            _restartTestCommand ?? (_restartTestCommand = new RelayCommand(ExecuteRestartTest, CanExecuteRestartTest));

        /// <summary>
        /// Sending is allowed only before any connection or results exist and while State is
        /// SendConfig.
        /// </summary>
        private bool CanExecuteSendConfiguration() => !_isConnectionEstablished && !_areTestResultsLoaded && State == LarsActionsState.SendConfig;

        private async void ExecuteSendConfiguration()
        {
            Result<BuretteCalibrationLarsConfig, IValidationState> larsConfigResult = await _actionsConfig.GetBuretteLarsConfig(CancellationToken.None).ConfigureAwait(true);
            larsConfigResult.Tap(larsConfig =>
            {
                // ??= creates the service only on the first send; later sends reuse it, and
                // ExecuteGetResults relies on it being set.
                Service ??= _directConnectionServiceFactory.CreateService();
                // When the order is sent, the callback runs SentTestOrderCompleted, which sets the
                // connection flag that enables fetching.
                Service.SendTestOrderEx<BuretteCalibrationLarsConfig, PdkRoot>(larsConfig.TestName, larsConfig, dto => SentTestOrderCompleted(dto, CancellationToken.None), CancellationToken.None);
            });
        }

        private bool CanExecuteGetResults() => _isConnectionEstablished && !_areTestResultsLoaded && State == LarsActionsState.FetchResult;

        private void ExecuteGetResults()
        {
            // Fetching before any send leaves Service null, and the call throws here.
            if (Service == null)
                throw new ArgumentException(
                    "DirectConnectionService must be initialized before fetching the Test Order");
            
            Service.FetchTestOrderResponse<PdkRoot, BuretteCalibrationMeasurementsGroupDto>(dto => OnSuccess(dto, CancellationToken.None), CancellationToken.None);
        }

        private bool CanExecuteRestartTest() => _isConnectionEstablished && _areTestResultsLoaded && (bool)_actionsConfig.CanBeRestarted;

        private async void ExecuteRestartTest()
        {
            // The flags are cleared only when the restart service reports true; otherwise the
            // current state stays in place.
            if (await _restartTestService.RestartTest(CancellationToken.None).ConfigureAwait(true))
            {
                _isConnectionEstablished = false;
                _areTestResultsLoaded = false;
            }
        }

        private async Task OnSuccess(BuretteCalibrationMeasurementsGroupDto dto, CancellationToken token)
        {
            // Finally runs whether the handler succeeds or fails, so the flag always reflects the
            // latest outcome.
            await _actionsConfig.OnTestResultFetchSuccess(dto, token)
                .Finally(result => _areTestResultsLoaded = result.IsSuccess).ConfigureAwait(true);
        }

        private async Task SentTestOrderCompleted(TestSentResultDto  c, CancellationToken token = default)
        {
            // The flag is set before the config handler is awaited, so it stays set even if that
            // handler fails.
            _isConnectionEstablished = true;
            await _actionsConfig.OnSentConfigSuccess(token).ConfigureAwait(true);

        }
    }
}
