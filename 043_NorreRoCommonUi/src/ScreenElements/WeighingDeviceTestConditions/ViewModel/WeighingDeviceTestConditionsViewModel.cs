/*
 * Backs a screen element holding four test-condition values: two flags, an adjustment weight type
 * and a note. Initialize loads them through a courier query and then attaches change handlers, so
 * every later edit revalidates all four values together. The handlers also keep the flags
 * consistent: turning on SkipAsFoundTesting disables and clears ASensAdjPrioToAsFound, and
 * clearing that flag locks Note and WeightType. Save sends the set command only when some property
 * is dirty. Both validation and saving hand their result to every property. Handlers exist only
 * after Initialize, and Dispose detaches them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions.ViewModel
{
	public class WeighingDeviceTestConditionsViewModel : HubValidableModel, IScreenElement
	{
		private readonly IDataValidator<WeighingDeviceTestConditionsCandidate> _dataValidator;
		private readonly IRequestCourier _courier;
		private bool _isDisposed;

		public ViewModelPropertyEx<bool> SkipAsFoundTesting { get; }
		public ViewModelPropertyEx<bool> ASensAdjPrioToAsFound { get; }
		public ViewModelPropertyEx<AdjustmentWeightType> WeightType { get; }
		public ViewModelPropertyEx<string> Note { get; }

		public WeighingDeviceTestConditionsViewModel(
			ILogger logger,
			IDataValidator<WeighingDeviceTestConditionsCandidate> dataValidator,
			WeighingDeviceTestConditionsTranslations translations,
			IRequestCourier courier)
			: base(logger, translations)
		{
			_dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
			_courier = courier ?? throw new ArgumentNullException(nameof(courier));

			// ReSharper disable VirtualMemberCallInConstructor
			SkipAsFoundTesting = new ViewModelPropertyEx<bool>(nameof(SkipAsFoundTesting), translations);
			ASensAdjPrioToAsFound = new ViewModelPropertyEx<bool>(nameof(ASensAdjPrioToAsFound), translations);
			WeightType = new ViewModelPropertyEx<AdjustmentWeightType>(nameof(WeightType), translations);
			Note = new ViewModelPropertyEx<string>(nameof(Note), translations);

			// Registers the four properties with the base model; Dispose removes these same four.
			AddValidables(Note, SkipAsFoundTesting, ASensAdjPrioToAsFound, WeightType);
			// ReSharper restore VirtualMemberCallInConstructor
		}

		/// <summary>
		/// The handlers are attached only after InitialPopulate, so loading the stored values does
		/// not run them. If the query fails, its error is registered and the properties keep their
		/// defaults.
		/// </summary>
		public override async Task Initialize(CancellationToken cancellationToken)
		{
			(await _courier.Send<WeighingDeviceTestConditionsResponse>(new GetWeighingDeviceTestConditionsQuery(), cancellationToken)
				.ConfigureAwait(true))
				.TapError(RegisterNotifiedResult)
				.Tap(queryResult =>
				{
					SkipAsFoundTesting.InitialPopulate(queryResult.SkipAsFoundTesting);
					ASensAdjPrioToAsFound.InitialPopulate(queryResult.ASensAdjPrioToAsFound);
					WeightType.InitialPopulate(queryResult.WeightType);
					Note.InitialPopulate(queryResult.Note);
				});

			// The &= keeps any disabled state already set, and also disables the adjustment flag
			// when the stored skip value is true.
			ASensAdjPrioToAsFound.IsEnabled &= !SkipAsFoundTesting.Value;

			SkipAsFoundTesting.AfterChange += SkipAsFoundTestingChanged;
			ASensAdjPrioToAsFound.AfterChange += AdjustmentChanged;
			WeightType.AfterChange += AfterChange;
			Note.AfterChange += AfterChange;
		}

		/// <summary>
		/// Shared by WeightType and Note. Any edit to either revalidates the full candidate without
		/// cancellation.
		/// </summary>
		private async void AfterChange(object sender, AfterChangeEventArgs e)
		{
			await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
		}

		/// <summary>
		/// Returns true without contacting the courier when no property has changed since loading.
		/// </summary>
		public Task<bool> Save(CancellationToken cancellationToken)
		{
			return SkipAsFoundTesting.IsDirty ||
				   ASensAdjPrioToAsFound.IsDirty ||
				   WeightType.IsDirty ||
				   Note.IsDirty
				? SendCommand(cancellationToken)
				: Task.FromResult(true);
		}

		public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
		{
			// Finally runs on success and on failure alike, so every property receives the same
			// result and can show or clear its own errors.
			var result = (await _dataValidator
					.ValidateAsync(new WeighingDeviceTestConditionsCandidate
							{
								SkipAsFoundTesting = SkipAsFoundTesting.Value,
								ASensAdjPrioToAsFound = ASensAdjPrioToAsFound.Value,
								WeightType = WeightType.Value,
								Note = Note.Value,
							},
						cancellationToken).ConfigureAwait(true))
				.Finally(resp =>
				{
					SkipAsFoundTesting.RegisterValidatedResult(resp);
					ASensAdjPrioToAsFound.RegisterValidatedResult(resp);
					WeightType.RegisterValidatedResult(resp);
					Note.RegisterValidatedResult(resp);

					return resp;
				});

			// The non-short-circuit & makes base validation run even when candidate validation
			// failed. The method returns true only if both succeed.
			return result.IsSuccess & await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
		}

		private async Task<bool> SendCommand(CancellationToken cancellationToken)
		{
			var result =
				(await _courier.Send(new SetWeighingDeviceTestConditionsCommand
							{
								TestConditions = new WeighingDeviceTestConditionsCandidate
								{
									SkipAsFoundTesting = SkipAsFoundTesting.Value,
									ASensAdjPrioToAsFound = ASensAdjPrioToAsFound.Value,
									WeightType = WeightType.Value,
									Note = Note.Value,
								},
							}, cancellationToken)
						.ConfigureAwait(true));

			// The command result is given to each property, so a rejected command shows on the
			// fields the same way a validation failure does.
			SkipAsFoundTesting.RegisterValidatedResult(result);
			ASensAdjPrioToAsFound.RegisterValidatedResult(result);
			WeightType.RegisterValidatedResult(result);
			Note.RegisterValidatedResult(result);

			return result.IsSuccess;
		}

		private async void SkipAsFoundTestingChanged(object sender, AfterChangeEventArgs e)
		{
			// Enabled state mirrors the skip flag: checking skip disables the adjustment checkbox,
			// and unchecking it re-enables it.
			ASensAdjPrioToAsFound.IsEnabled = !SkipAsFoundTesting.Value;

			if (SkipAsFoundTesting)
			{
				// Forcing the adjustment flag to false with AfterChange lets AdjustmentChanged
				// react and lock Note and WeightType as well.
				ASensAdjPrioToAsFound.Populate(false, ValueChangeEvents.AfterChange);
			}

			await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
		}

		private async void AdjustmentChanged(object sender, EventArgs eventArgs)
		{
			// When the adjustment flag is off, Note becomes null and WeightType becomes BuiltIn,
			// both as locked values. No change events are raised, and this path returns before
			// validating.
			if (!ASensAdjPrioToAsFound)
			{
				Note.Populate(new Lockable<string>(null, true), ValueChangeEvents.None);
				WeightType.Populate(new Lockable<AdjustmentWeightType>(AdjustmentWeightType.BuiltIn, true),
					ValueChangeEvents.None);
				return;
			}

			// Turning the flag back on clears the read-only state set by the locked values above.
			Note.IsReadonly = WeightType.IsReadonly = false;

			// If WeightType is still BuiltIn, for example after being forced there by unchecking,
			// InitialValue is restored without raising events.
			if (WeightType.Value == AdjustmentWeightType.BuiltIn)
			{
				WeightType.Populate(WeightType.InitialValue, ValueChangeEvents.None);
			}

			await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
		}

		/// <summary>
		/// The _isDisposed guard makes repeated calls harmless. Handlers are detached only when
		/// disposing is true, and the base Dispose runs every time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					RemoveValidables(Note, SkipAsFoundTesting, ASensAdjPrioToAsFound, WeightType);

					ASensAdjPrioToAsFound.AfterChange -= AdjustmentChanged;
					SkipAsFoundTesting.AfterChange -= SkipAsFoundTestingChanged;
					WeightType.AfterChange -= AfterChange;
					Note.AfterChange -= AfterChange;
				}
				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
