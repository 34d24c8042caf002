/*
 * Drives a three-step LARS test-order exchange through commands bound to a view: send the
 * configuration, fetch the results, then restart. Two private flags form the state that gates each
 * command's CanExecute. Sending sets the connection flag once the send callback runs. Fetching
 * sets the results flag after the actions config has handled the result. A successful restart
 * clears both, so the cycle starts again. The actions config can block all three commands through
 * IsReadOnly, and the restart alone through CanBeRestarted.
 */
namespace NorreRo.TCC.Lars
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows.Input;

	using NorreRo.CommonUi.Services;
	using NorreRo.CommonUi.Titrators.Workflow.Restart;
	using NorreRo.Engine.ViewModels;

	using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
	using PRIRONOR.Certificates.TCC.Application.Lars;
	using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
	using PRIRONOR.WPF.MVVM;

	public class LarsActionsProviderViewModel<TLarsDataConfig, TResultDto> : ViewModel, ILarsActionsProvider
		where TLarsDataConfig : class, ILarsDataConfig
		where TResultDto : class
	{
		private readonly ILarsActionsConfig<TResultDto> _actionsConfig;
		private readonly IDirectConnectionService _directConnectionService;
		private readonly TLarsDataConfig _dataConfig;
		private readonly IRestartTestService _restartTestService;

		/// <summary>
		/// Set only after OnTestResultFetchSuccess completes for a fetched result; cleared only by
		/// a successful restart.
		/// </summary>
		private bool _areTestResultsLoaded;

		/// <summary>
		/// Set when the connection service invokes the send callback; cleared only by a successful
		/// restart.
		/// </summary>
		private bool _isConnectionEstablished;
		private ICommand _sendConfigurationCommand;
		private ICommand _getResultsCommand;
		private ICommand _restartTestCommand;

		public LarsActionsProviderViewModel(
			TLarsDataConfig dataConfig,
			ILarsActionsConfig<TResultDto> actionsConfig,
			IDirectConnectionService directConnectionService,
			IRestartTestService restartTestService)
		{
			_restartTestService = restartTestService ?? throw new ArgumentNullException(nameof(restartTestService));
			_dataConfig = dataConfig ?? throw new ArgumentNullException(nameof(dataConfig));
			_directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
			_actionsConfig = actionsConfig ?? throw new ArgumentNullException(nameof(actionsConfig));
		}

		#region ILarsActionsProvider

		/// <summary>
		/// Created lazily on first read and cached in the field, so every later read returns the
		/// same command instance.
		/// </summary>
		public ICommand SendConfigurationCommand =>
			_sendConfigurationCommand ?? (_sendConfigurationCommand =
				new RelayCommand(ExecuteSendConfiguration, CanExecuteSendConfiguration));

		public ICommand GetResultsCommand =>
			_getResultsCommand ?? (_getResultsCommand =
				new RelayCommand(ExecuteGetResults, CanExecuteGetResults));

		public ICommand RestartTestCommand =>
			_restartTestCommand ?? (_restartTestCommand =
				new RelayCommand(ExecuteRestartTest, CanExecuteRestartTest));

		#endregion ILarsActionsProvider

		#region Private methods

		/// <summary>
		/// Validates the <see cref="SendConfigurationCommand"/>
		/// </summary>
		/// <returns>True | False</returns>
		private bool CanExecuteSendConfiguration()
		{
			// Enabled only in the initial state, with both flags false and a writable config.
			// Example: once the send callback has run, this returns false and GetResults becomes
			// the available step.
			return !_isConnectionEstablished && !_areTestResultsLoaded && !_actionsConfig.IsReadOnly;
		}

		/// <summary>
		/// Validates the <see cref="GetResultsCommand"/>
		/// </summary>
		/// <returns>True | False</returns>
		private bool CanExecuteGetResults()
		{
			return _isConnectionEstablished && !_areTestResultsLoaded && !_actionsConfig.IsReadOnly;
		}

		/// <summary>
		/// Validates the <see cref="RestartTestCommand"/>
		/// </summary>
		/// <returns>True | False</returns>
		private bool CanExecuteRestartTest()
		{
			// Needs both earlier steps done; CanBeRestarted lets the actions config refuse a
			// restart even when both flags allow it.
			return _isConnectionEstablished && _areTestResultsLoaded 
				&& !_actionsConfig.IsReadOnly && _actionsConfig.CanBeRestarted;
		}

		private void ExecuteSendConfiguration()
		{
			// The send outcome arrives through the callback, which sets the connection flag before
			// awaiting the config's success handler.
			_directConnectionService.SendTestOrderEx<TLarsDataConfig, PdkRoot>(
				_dataConfig.TestName,
				_dataConfig,
				dto => SentTestOrderCompleted(dto),
				CancellationToken.None);
		}

		private void ExecuteGetResults()
		{
			_directConnectionService.FetchTestOrderResponse<PdkRoot, TResultDto>(
				dto => OnSuccess(dto, CancellationToken.None),
				CancellationToken.None);
		}

		/// <summary>
		/// Flags are reset only when the restart service returns true; a false result leaves the
		/// commands in the post-results state.
		/// </summary>
		private async void ExecuteRestartTest()
		{
			if (await _restartTestService.RestartTest(CancellationToken.None).ConfigureAwait(true))
			{
				_isConnectionEstablished = false;
				_areTestResultsLoaded = false;
			}
		}

		private async Task SentTestOrderCompleted(TestSentResultDto dto,
			CancellationToken token = default(CancellationToken))
		{
			_isConnectionEstablished = true;
			await _actionsConfig.OnSentConfigSuccess(token).ConfigureAwait(true);
		}

		private async Task OnSuccess(TResultDto dto, CancellationToken token)
		{
			// The results flag is set only after the handler finishes, so if
			// OnTestResultFetchSuccess throws, the flag stays false and GetResults remains
			// enabled.
			await _actionsConfig.OnTestResultFetchSuccess(dto, token).ConfigureAwait(true);
			_areTestResultsLoaded = true;
		}

		#endregion Private methods
	}
}
