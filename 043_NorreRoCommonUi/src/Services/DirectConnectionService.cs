using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.CommonUi.Screens.BusyDialog;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.Exceptions;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Services
{
	/// <summary>
	/// Sends each request to the device through the direct-connection proxy while the
	/// "waiting for the device" busy dialog is shown. A result goes to the caller's callback; closing
	/// the dialog with cancel cancels the request; a failure is shown in an error dialog.
	/// </summary>
	public class DirectConnectionService : IDirectConnectionService
	{
		private readonly IDirectConnectionProxy _proxy;
		private readonly IBusyDialogFactory _busyDialogFactory;
		private readonly IVisualizationService _visualizationService;
		private readonly IDialogService _dialogService;
		private readonly DirectConnectionTranslations _translations;

		public ILogger Logger { get; set; } = NullLogger.Instance;

		public DirectConnectionService(IDirectConnectionProxy proxy, IBusyDialogFactory busyDialogFactory, IVisualizationService visualizationService,
			IDialogService dialogService, DirectConnectionTranslations translations)
		{
			_proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
			_busyDialogFactory = busyDialogFactory ?? throw new ArgumentNullException(nameof(busyDialogFactory));
			_visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
			_dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));
		}

		public void UpdateIndication(Action<decimal?> onSuccess, CancellationToken cancellationToken)
		{
			UpdateIndication(onSuccess, null, cancellationToken);
		}

		public void UpdateIndication(Action<decimal?> onSuccess, Func<Task> onFailure, CancellationToken cancellationToken)
		{
			_ = Run(token => _proxy.GetCurrentIndication(token), reading =>
			{
				onSuccess?.Invoke(reading.Indication);
				return Task.CompletedTask;
			}, onFailure, cancellationToken);
		}

		public void SendTestOrder<TSendDto, TLarsContract>(TSendDto test, Func<TestSentResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TSendDto : class
			where TLarsContract : class
		{
			_ = Run(token => _proxy.SendTestOrder<TSendDto, TLarsContract>(test, token), onSuccess, null, cancellationToken);
		}

		public void SendTestOrderEx<TSendDto, TLarsContract>(string testName, TSendDto test, Func<TestSentResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TSendDto : class
			where TLarsContract : class
		{
			_ = Run(token => _proxy.SendTestOrderEx<TSendDto, TLarsContract>(testName, test, token), onSuccess, null, cancellationToken);
		}

		public void FetchDeviceElectricalConfiguration(Func<DeviceElectricalConfigurationDto, Task> onSuccess, CancellationToken cancellationToken)
		{
			_ = Run(token => _proxy.GetDeviceElectricalConfiguration(token), onSuccess, null, cancellationToken);
		}

		public void FetchTestOrderResponse<TLarsResultContract, TResultDto>(Func<TResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TLarsResultContract : class
			where TResultDto : class
		{
			_ = Run(token => _proxy.GetTestOrderResult<TLarsResultContract, TResultDto>(token), onSuccess, null, cancellationToken);
		}

		public void FetchDeviceTestLoadsConfiguration(Func<DeviceTestLoadsConfigurationDto, Task> onSuccess, CancellationToken cancellationToken)
		{
			_ = Run(token => _proxy.GetDeviceTestLoadsConfiguration(token), onSuccess, null, cancellationToken);
		}

		public void DiscardTestOrderOrGetResponse<TLarsResultContract, TResultDto>(SingleStringParam stringParam, Func<TResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TLarsResultContract : class
			where TResultDto : class
		{
			_ = Run(token => _proxy.DiscardTestOrder<TLarsResultContract, TResultDto>(stringParam, token), onSuccess, null, cancellationToken);
		}

		public void FetchConnectedDevice(Func<ConnectedDeviceDto, Task> onSuccess, CancellationToken cancellationToken)
		{
			_ = Run(token => _proxy.GetConnectedDevice(token), onSuccess, null, cancellationToken);
		}

		private async Task Run<T>(Func<CancellationToken, Task<DirectConnectionResultDto<T>>> request, Func<T, Task> onSuccess, Func<Task> onFailure,
			CancellationToken cancellationToken)
		{
			var requestCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			var busyDialog = _busyDialogFactory.Create(PredefinedReason.WaitingForDirectConnectionResponse);
			DirectConnectionResultDto<T> result = null;
			Exception failure = null;

			// The dialog is modal: the request runs once it is shown and closes it when done; a
			// dialog closed by the technician (false) means the request was cancelled.
			var completed = _visualizationService.ShowModalWorkspace(busyDialog, async _ =>
			{
				try
				{
					result = await request(requestCancellation.Token).ConfigureAwait(true);
				}
				catch (Exception e)
				{
					failure = e;
				}
				finally
				{
					busyDialog.Stop();
				}
			});

			try
			{
				if (!completed || requestCancellation.IsCancellationRequested || failure is OperationCanceledException)
				{
					// The source is not disposed here: a request still running reads its token.
					requestCancellation.Cancel();
					return;
				}

				requestCancellation.Dispose();

				if (failure != null)
				{
					Logger.Error("Direct connection request failed", failure);
					_dialogService.ShowOkDialog(ChangeableString.Create(_translations.Title), ChangeableString.Create(DescribeFailure(failure)),
						ChangeableString.Create(_translations.Ok));
					if (onFailure != null)
					{
						await onFailure().ConfigureAwait(true);
					}

					return;
				}

				if (onSuccess != null)
				{
					await onSuccess(result.Value).ConfigureAwait(true);
				}
			}
			catch (Exception e)
			{
				// Nothing awaits these calls, so a failing callback is logged here.
				Logger.Error("Direct connection callback failed", e);
			}
		}

		private string DescribeFailure(Exception failure)
		{
			switch (failure)
			{
				case OverlaodException _:
					return _translations.Overload;
				case NotWeihableOrUnreliableValueException _:
					return _translations.NotWeighableOrUnreliableValue;
				case DirectConnectUnavailableException _:
					// No proxy, or no reply (a result asked for before the device has it).
					return _translations.LarsIsUnavailable;
				case DeviceNotMatchDeviceUnderTestException _:
					return _translations.DeviceConfigurationDoesNotMatch;
				case MessageNotRecognizedException _:
					return _translations.LarsMessageNotRecognized;
				case TimeoutException _:
					return _translations.LarsDidNotRespondInTime;
				default:
					return _translations.UnknownFatalError;
			}
		}
	}
}
