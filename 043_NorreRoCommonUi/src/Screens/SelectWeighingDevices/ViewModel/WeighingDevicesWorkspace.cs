/*
 * Runs the dialog in which the current customer's weighing devices are chosen. Initialize fetches
 * the customer, locks the customer fields in the filter, queries devices by customer and
 * configured type, and builds one row per available device, with the returned selections
 * pre-checked and sorted first. Rows and filter fields are then wired. Selection changes update
 * _selectedDevices and, under a limit, disable the rows that are not selected. Filter changes
 * refresh the default collection view, the pager total and the shown page. Closing with false
 * clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.ScreenElements.Pager.Models;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using IRequestCourier = PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.ViewModel
{
	public class WeighingDevicesWorkspace : HubValidableWorkspaceModel, IWeighingDevicesWorkspace, IWorkspaceModel
	{
		private readonly IOpinionMapper _opinionMapper;
		private readonly SelectWeighingDevicesOptions _options;
		private readonly IRequestCourier _courier;
		private CancellationTokenSource _weighingDevicesCts;
		private bool _disposed;
		private readonly List<WeighingDeviceDto> _selectedDevices;
		private ObservableCollection<WeighingDeviceViewModel> WeighingDevices { get; }
		/// <summary>
		/// WPF returns the same default view for the same collection, so the Filter predicate set
		/// in the constructor stays on every access.
		/// </summary>
		private ICollectionView WeighingDevicesCollection => CollectionViewSource.GetDefaultView(WeighingDevices);

		public ViewModelProperty<bool> IsBusy { get; }
		public IPager Pager { get; }
		public WeighingDevicesFilterModel Filter { get; }

		/// <summary>
		/// Recomputed on each read: the filtered view is cut down to the pager's current page.
		/// </summary>
		public IEnumerable<WeighingDeviceViewModel> WeighingDevicesDisplay => GetDisplayableWeighingDevices();
		public IReadOnlyCollection<WeighingDeviceDto> SelectedDevices => _selectedDevices;
		ICommand _okCommand;
		/// <summary>
		/// OK closes with true and can execute only while at least one device is selected.
		/// </summary>
		public ICommand OkCommand => (_okCommand ?? (_okCommand = new RelayCommand(() => { Close(true); }, () => SelectedDevices.Count > 0)));

		public WeighingDevicesWorkspace(IOpinionMapper opinionMapper, Castle.Core.Logging.ILogger logger,
			SelectWeighingDevicesOptions options, IRequestCourier courier, IPager pager, WeighingDevicesFilterModel filter,
			SelectWeighingDevicesTranslations translations)
			: base(logger, translations)
		{
			WeighingDevices = new ObservableCollection<WeighingDeviceViewModel>();
			IsBusy = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);

			_selectedDevices = new List<WeighingDeviceDto>();

			_opinionMapper = opinionMapper ?? throw new ArgumentNullException(nameof(opinionMapper));
			_options = options ?? throw new ArgumentNullException(nameof(options));
			_courier = courier ?? throw new ArgumentNullException(nameof(courier));

			if (translations == null) { throw new ArgumentNullException(nameof(translations)); }
			Title = ChangeableString.Create(translations, t => t.Title);

			Pager = pager ?? throw new ArgumentNullException(nameof(pager));
			Filter = filter ?? throw new ArgumentNullException(nameof(filter));

			WeighingDevicesCollection.Filter = Filter.FilterDevices;

			// Moving to another page only re-raises the display property. The filter and the total
			// stay as they are.
			Pager.AfterChange += PageChanged;
		}

		/// <summary>
		/// IsBusy is reset in finally, so the busy state clears even when loading throws or is
		/// cancelled.
		/// </summary>
		public override async Task Initialize(CancellationToken cancellationToken)
		{
			try
			{
				IsBusy.SetValue(true, ValueChangeEvents.All);
				await InitializeInternal(cancellationToken).ConfigureAwait(true);
			}
			finally
			{
				IsBusy.SetValue(false, ValueChangeEvents.All);
			}
		}

		/// <summary>
		/// The customer is fetched first because the device query needs its CustomerId. A failure
		/// at either step is shown as the validation state, and loading stops there.
		/// </summary>
		private async Task InitializeInternal(CancellationToken cancellationToken)
		{
			var customerResult = await GetCustomerData(cancellationToken).ConfigureAwait(true);
			if (!customerResult.IsSuccess)
			{
				ApplyValidationState(customerResult.Error);
				return;
			}

			SetCustomerInfo(customerResult.Value);

			var devicesResult = await GetWeighingDevices(customerResult.Value).ConfigureAwait(true);
			if (devicesResult.IsFailure)
			{
				ApplyValidationState(devicesResult.Error);
				return;
			}

			// Bind calls OnWeighingDevicesResult only on success, and its result becomes the final
			// validation state.
			var devicesPassingResult = devicesResult.Bind(OnWeighingDevicesResult);
			ApplyValidationState(devicesPassingResult);
		}

		private IEnumerable<WeighingDeviceViewModel> GetDisplayableWeighingDevices()
		{
			return WeighingDevicesCollection.OfType<WeighingDeviceViewModel>().Page<WeighingDeviceViewModel>(Pager);
		}

		private void SetCustomerInfo(CustomerDataResponse customer)
		{
			// Values are set with ValueChangeEvents.None and the fields are disabled, so the
			// filter shows the customer without the user being able to change it. A null customer
			// gives null values.
			Filter.CustomerName.SetValue(customer?.Names?.FirstOrDefault(), ValueChangeEvents.None);
			Filter.CustomerName.IsEnabled = false;

			Filter.CustomerId.SetValue(customer?.CustomerId, ValueChangeEvents.None);
			Filter.CustomerId.IsEnabled = false;
		}

		private async Task<Result<GetSelectedWeighingDevicesResponse, IValidationState>> GetWeighingDevices(CustomerDataResponse customer)
		{
			Result<GetSelectedWeighingDevicesResponse, IValidationState> response;
			// DeviceType.Value throws if DeviceType has no value. This happens before the try, so
			// it propagates out of Initialize.
			var request = new GetSelectedWeighingDevicesQuery { CustomerId = customer.CustomerId, Type = _options.DeviceType.Value };

			try
			{
				response = await _courier.Send(request).ConfigureAwait(true);
			}
			catch (OperationCanceledException)
			{
				// Cancellation closes the dialog with false, which also clears the selection.
				Close(false);
				return ValidationStateBuilder.Zero<GetSelectedWeighingDevicesResponse>();
			}
			catch (Exception ex)
			{
				// The exception is logged; the screen gets an empty failure.
				Logger.ErrorFormat(ex, "Error getting weighing devices for customer with id {0}", customer.CustomerId);
				return ValidationStateBuilder.Zero<GetSelectedWeighingDevicesResponse>();
			}

			// A successful response with a null value is turned into the same Zero result that the
			// error paths return.
			return response.IsSuccess && response.Value == null
				? ValidationStateBuilder.Zero<GetSelectedWeighingDevicesResponse>()
				: response;
		}

		private Task<Result<CustomerDataResponse, IValidationState>> GetCustomerData(CancellationToken cancellationToken) =>
			_courier.Send(new GetCustomerDataQuery(), cancellationToken);

		private Result<Unit, IValidationState> OnWeighingDevicesResult(GetSelectedWeighingDevicesResponse devices)
		{
			var viewModels = new List<WeighingDeviceViewModel>();

			foreach (var device in devices.AvailableDevices)
			{
				var viewModel = new WeighingDeviceViewModel(device.Value, _opinionMapper);
				// Locked devices start disabled. Init makes this the initial value that
				// LimitSelectableDevices later restores.
				viewModel.Enabled.Init(!device.Locked);

				viewModels.Add(viewModel);
			}

			foreach (var device in devices.SelectedDevices)
			{
				// Selected entries that match no available device are skipped and never enter
				// _selectedDevices.
				var viewModel = viewModels.FirstOrDefault(x => x.Dto == device.Value);
				if (viewModel != null)
				{
					viewModel.Selected.Init(true);
					_selectedDevices.Add(viewModel.Dto);
				}
			}

			// OrderBy on !Selected puts false keys first, so selected rows come first and keep
			// their order. For example, rows A, B(selected), C become B, A, C.
			foreach (WeighingDeviceViewModel viewModel in viewModels.OrderBy(x => !x.Selected.Value))
			{
				WeighingDevices.Add(viewModel);
			}

			// Handlers are attached only after the Init calls above, so marking the initial
			// selection does not raise SelectionChanged; _selectedDevices is filled directly above.
			SetupSelecting();
			// SetupFiltering also refreshes once, which sets the pager total for the loaded rows.
			SetupFiltering();

			return ValidationStateBuilder.Pure();
		}

		private void PageChanged(object sender, AfterChangeEventArgs e)
		{
			RaisePropertyChanged(nameof(WeighingDevicesDisplay));
		}

		private void SetupSelecting()
		{
			foreach (var device in WeighingDevices)
			{
				device.SelectionChanged += DeviceSelectionChanged;
			}
		}

		private void DisposeSelecting()
		{
			foreach (var device in WeighingDevices)
			{
				device.SelectionChanged -= DeviceSelectionChanged;
			}
		}

		private void DeviceSelectionChanged(object sender, EventArgs e)
		{
			WeighingDeviceViewModel viewModel = sender as WeighingDeviceViewModel;
			// Changes on disabled rows are ignored and never reach _selectedDevices.
			if (viewModel == null || !viewModel.Enabled)
			{
				return;
			}

			UpdateDeviceSelection(viewModel);
		}

		private void UpdateDeviceSelection(WeighingDeviceViewModel viewModel)
		{
			// Single mode always uses a limit of 1. Multiple mode uses the configured
			// SelectionLimit.
			int prevLimit = _options.SelectionMode == WeighingDevicesSelectionMode.Single ? 1 : _options.SelectionLimit;

			int prevCount = _selectedDevices.Count;
			SelectDevice(viewModel);
			int currCount = _selectedDevices.Count;

			// Multiple mode with a limit of 0 or less has no limit, so no rows are ever disabled.
			if (_options.SelectionMode == WeighingDevicesSelectionMode.Single
				|| (_options.SelectionMode == WeighingDevicesSelectionMode.Multiple && _options.SelectionLimit > 0))
			{
				// With a limit of 3, going from 1 to 2 selections returns here. Going from 2 to 3
				// disables the others, and going from 3 to 2 restores them.
				if (prevCount < prevLimit && currCount < prevLimit)
				{
					return;
				}

				LimitSelectableDevices(prevLimit);
			}
		}

		private void SelectDevice(WeighingDeviceViewModel viewModel)
		{
			if (viewModel.Selected)
			{
				// No duplicate check is made. Each true change adds the DTO once more.
				_selectedDevices.Add(viewModel.Dto);
				return;
			}

			_selectedDevices.Remove(viewModel.Dto);
		}

		private void LimitSelectableDevices(int selectionLimit)
		{
			// Below the limit, each row gets its initial Enabled back, so locked devices stay
			// disabled.
			if (_selectedDevices.Count < selectionLimit)
			{
				foreach (var device in WeighingDevices)
				{
					device.Enabled.SetValue(device.Enabled.InitialValue, ValueChangeEvents.Default);
				}
				return;
			}

			foreach (var device in WeighingDevices)
			{
				// At or above the limit, every row whose DTO is not selected is disabled.
				if (_selectedDevices.Any(x => x == device.Dto))
				{
					continue;
				}

				device.Enabled.SetValue(false, ValueChangeEvents.Default);
			}
		}

		private void SetupFiltering()
		{
			// Detaching first keeps repeated calls from subscribing RunFiltering twice.
			DisposeFiltering();

			Filter.SerialNumberFilter.AfterChange += RunFiltering;
			Filter.ManufacturerFilter.AfterChange += RunFiltering;
			Filter.ModelFilter.AfterChange += RunFiltering;

			Filter.DescriptionFilter.AfterChange += RunFiltering;
			Filter.BuildingFilter.AfterChange += RunFiltering;
			Filter.FloorFilter.AfterChange += RunFiltering;
			Filter.RoomFilter.AfterChange += RunFiltering;

			RefreshDevicesCollection();
		}

		private void DisposeFiltering()
		{
			Filter.SerialNumberFilter.AfterChange -= RunFiltering;
			Filter.ManufacturerFilter.AfterChange -= RunFiltering;
			Filter.ModelFilter.AfterChange -= RunFiltering;

			Filter.DescriptionFilter.AfterChange -= RunFiltering;
			Filter.BuildingFilter.AfterChange -= RunFiltering;
			Filter.FloorFilter.AfterChange -= RunFiltering;
			Filter.RoomFilter.AfterChange -= RunFiltering;
		}

		private void RunFiltering(object sender, AfterChangeEventArgs e)
		{
			RefreshDevicesCollection();
		}

		private void RefreshDevicesCollection()
		{
			WeighingDevicesCollection.Refresh();

			// The total is counted from the filtered view, so the page count follows the active
			// filter.
			Pager.SetTotalRecords(WeighingDevicesCollection.OfType<WeighingDeviceViewModel>().Count());
			RaisePropertyChanged(nameof(WeighingDevicesDisplay));
		}

		protected override void Close(bool result)
		{
			if (!result)
			{
				// A negative close leaves SelectedDevices empty for the caller.
				_selectedDevices.Clear();
			}

			base.Close(result);
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// This unhooks the row and filter handlers attached by SetupSelecting and
					// SetupFiltering.
					DisposeSelecting();
					DisposeFiltering();

					_weighingDevicesCts?.Cancel();
					_weighingDevicesCts?.Dispose();
					_weighingDevicesCts = null;

					_disposed = true;
				}
			}

			base.Dispose(disposing);
		}
	}
}
