/*
 * Declares callback-based operations for reading an indication, sending test orders and fetching
 * device configuration, connected device and test-order responses. Every member returns void and
 * passes its result only to an onSuccess delegate that takes a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace NorreRo.CommonUi.Services
{
	public interface IDirectConnectionService
	{
		void UpdateIndication(Action<decimal?> onSuccess, CancellationToken cancellationToken);
		/// <summary>
		/// Adds an onFailure delegate that returns a Task. The indication value is a nullable
		/// decimal, so onSuccess must handle null.
		/// </summary>
		void UpdateIndication(Action<decimal?> onSuccess, Func<Task> onFailure, CancellationToken cancellationToken);

		/// <summary>
		/// TLarsContract appears in no parameter, so callers must give both type arguments
		/// explicitly.
		/// </summary>
		void SendTestOrder<TSendDto, TLarsContract>(TSendDto test, Func<TestSentResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TSendDto : class
			where TLarsContract : class;

		/// <summary>
		/// Same shape as SendTestOrder, with a testName string in front.
		/// </summary>
		void SendTestOrderEx<TSendDto, TLarsContract>(string testName, TSendDto test, Func<TestSentResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TSendDto : class
			where TLarsContract : class;

		void FetchDeviceElectricalConfiguration(Func<DeviceElectricalConfigurationDto, Task> onSuccess, CancellationToken cancellationToken);


		/// <summary>
		/// Takes no input, and TLarsResultContract appears in no parameter, so both type arguments
		/// must be written at the call.
		/// </summary>
		void FetchTestOrderResponse<TLarsResultContract, TResultDto>(Func<TResultDto, Task> onSuccess, CancellationToken cancellationToken)
			where TLarsResultContract : class
			where TResultDto : class;

		void FetchDeviceTestLoadsConfiguration(Func<DeviceTestLoadsConfigurationDto, Task> onSuccess, CancellationToken cancellationToken);
		/// <summary>
		/// Takes a SingleStringParam and, like FetchTestOrderResponse, delivers a TResultDto to
		/// onSuccess.
		/// </summary>
		void DiscardTestOrderOrGetResponse<TLarsResultContract, TResultDto>(SingleStringParam stringParam, Func<TResultDto, Task> onSuccess, CancellationToken cancellationToken) 
			where TLarsResultContract : class where TResultDto : class;


		void FetchConnectedDevice(Func<ConnectedDeviceDto, Task> onSuccess, CancellationToken cancellationToken);
	}
}
