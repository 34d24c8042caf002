/*
 * Builds the popup in which a user picks devices, in one of three modes chosen by the static
 * factories: additional devices limited to two model types, dimensioners with their configuration,
 * or the specifications tied to a certificate. The private constructor stores the mode settings,
 * then loads type translations and the device list from the IArmService obtained through
 * ServiceLocator. It wraps that list in a filtered collection view. Filter changes refresh the
 * view on the dispatcher, and the reload command switches the specification list between this
 * customer location and all locations, rebuilding both list and view. CanClose requires at least
 * one selection, and the validator at the end caps the count.
 */
using FluentValidation;
using ISFS.WPF.Core;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using CommonServiceLocator;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails.SelectionPopup
{
    public class DeviceSelectionPopupViewModel : PopupBaseViewModel
    {
        /// <summary>
        /// Set only by the additional-devices factory; when it has a value, LoadDevices builds
        /// additional-device view models.
        /// </summary>
        private readonly AdditionalDeviceType? additionalDeviceType;
        /// <summary>
        /// Copied into a new list by the constructor; it is empty in specification mode, where
        /// loading ignores it.
        /// </summary>
        private readonly IEnumerable<string> allowedModelTypes;
        /// <summary>
        /// Non-blank only in specification mode, where it switches loading to LoadSpecification,
        /// selects the dimensioner type translations and makes the show-all checkbox visible.
        /// </summary>
        private readonly string certificateCode;
        private readonly string customerLocationCode;
        /// <summary>
        /// Null in additional-devices mode; in the other two modes it is handed to each device view
        /// model as its reference configuration.
        /// </summary>
        private readonly DimensioningConfiguration mainDeviceConfiguration;

        #region CtorAndFactories

        public static DeviceSelectionPopupViewModel CreateAdditionalDevicesPopup(string customerLocationCode,
            AdditionalDeviceType additionalDeviceType)
        {
            return new DeviceSelectionPopupViewModel(showDevicesConfiguration: false, certificateCode: null,
                customerLocationCode: customerLocationCode, mainDeviceConfiguration:null, 
                additionalDeviceType: additionalDeviceType, allowableNumberOfItemsToSelect: 1,
                allowedModelTypes: new []
                {
                    ModelTypes.BeamComparator.GetStringValue(),
                    ModelTypes.CurvedBarScanner.GetStringValue()
                });
        }

        /// <summary>
        /// Runs the synchronous factory, including its service calls, inside Task.Factory.StartNew
        /// and awaits it; the other two async factories follow the same pattern.
        /// </summary>
        public static async Task<DeviceSelectionPopupViewModel> CreateAdditionalDevicesPopupAsync(
            string customerLocationCode, AdditionalDeviceType additionalDeviceType)
        {
            return await Task.Factory.StartNew(() => CreateAdditionalDevicesPopup(customerLocationCode, additionalDeviceType));
        }

        public static DeviceSelectionPopupViewModel CreateDimensionersPopup(string customerLocationCode,
            DimensioningConfiguration mainDeviceConfiguration, int allowedNumberOfDevicesToSelect)
        {
            return new DeviceSelectionPopupViewModel(showDevicesConfiguration: true, certificateCode: null,
                customerLocationCode: customerLocationCode, mainDeviceConfiguration: mainDeviceConfiguration,
                additionalDeviceType: null,
                allowableNumberOfItemsToSelect: allowedNumberOfDevicesToSelect, 
                allowedModelTypes: new[] {ModelTypes.Dimensioning.GetStringValue()});
        }

        public static async Task<DeviceSelectionPopupViewModel> CreateDimensionersPopupAsync(
            string customerLocationCode, DimensioningConfiguration mainDeviceConfiguration,int allowedNumberOfDevicesToSelect)
        {
            return await Task.Factory.StartNew(() => CreateDimensionersPopup(customerLocationCode, mainDeviceConfiguration, allowedNumberOfDevicesToSelect));
        }

        /// <summary>
        /// Specifications are fetched by certificate code rather than by model type, so no model
        /// types are passed and only one item may be chosen.
        /// </summary>
        public static DeviceSelectionPopupViewModel CreateSpecificationPopup(string certificateCode, string customerLocationCode, DimensioningConfiguration mainDeviceConfiguration)
        {
            return new DeviceSelectionPopupViewModel(showDevicesConfiguration: false, certificateCode: certificateCode,
                customerLocationCode: customerLocationCode, mainDeviceConfiguration: mainDeviceConfiguration,
                additionalDeviceType: null,
                allowableNumberOfItemsToSelect: 1, allowedModelTypes: Enumerable.Empty<string>());
        }

        public static async Task<DeviceSelectionPopupViewModel> CreateSpecificationPopupAsync(string certificateCode, string customerLocationCode, DimensioningConfiguration mainDeviceConfiguration)
        {
            return await Task.Factory.StartNew(() => CreateSpecificationPopup(certificateCode, customerLocationCode, mainDeviceConfiguration));
        }

        private DeviceSelectionPopupViewModel(bool showDevicesConfiguration, 
            string certificateCode, string customerLocationCode, DimensioningConfiguration mainDeviceConfiguration,
            AdditionalDeviceType? additionalDeviceType, int allowableNumberOfItemsToSelect, IEnumerable<string> allowedModelTypes)
            : base(null)
        {
            // On a 1920 by 1080 primary screen this gives a popup of 1728 by 810.
            this.Width = SystemParameters.PrimaryScreenWidth * 0.9;
            this.Height = SystemParameters.PrimaryScreenHeight * 0.75;

            this.ShowMessageManagementPanel = true;

            this.Filter = new DeviceFilterViewModel();
            this.ReloadSpecificationCommand = new DelegateCommand(this.ReloadSpecification);

            this.additionalDeviceType = additionalDeviceType;
            this.certificateCode = certificateCode;
            this.customerLocationCode = customerLocationCode;
            this.allowedModelTypes = new List<string>(allowedModelTypes);
            this.mainDeviceConfiguration = mainDeviceConfiguration;
            this.ClearFilterCommand = new DelegateCommand(this.ClearFilter);
            this.ShowDevicesConfiguration = showDevicesConfiguration;
            this.AllowableNumberOfItemsToSelect = allowableNumberOfItemsToSelect;

            //translations need to be loaded before loading the view/data and in this order 
            //because of the strategies used for loading it and the fact that it performs different kind of logic based on this values
            this.TypeTranslations = new TranslationDictionary(showDevicesConfiguration || !string.IsNullOrWhiteSpace(certificateCode)
                ? this.LoadDimensionerTypesTranslations()
                : this.LoadModelTranslations());

            // LoadDevices is an iterator, so no service call runs until the ObservableCollection
            // constructor enumerates it here. ShowAllSpecification is still false, so
            // specification mode starts with this customer location only.
            this.Devices = new ObservableCollection<DeviceViewModel>(this.LoadDevices(this.certificateCode, this.customerLocationCode, this.allowedModelTypes, this.mainDeviceConfiguration, this.additionalDeviceType, this.ShowDevicesConfiguration, showAllSpecification: false));
            // Must come after Devices is assigned, because the view is taken from that collection.
            this.InitializeCollectionViewFiltering();
        }

        #endregion

        public int AllowableNumberOfItemsToSelect { get; private set; }

        private bool allWeightsFilteredOut;
        public bool AllWeightsFilteredOut
        {
            get { return this.allWeightsFilteredOut; }
            set
            {
                this.allWeightsFilteredOut = value;
                this.RaisePropertyChanged(nameof(this.AllWeightsFilteredOut));
            }
        }

        public DelegateCommand ClearFilterCommand { get; private set; }

        public Visibility DeviceConfigurationVisibility
        {
            get
            {
                return this.ShowDevicesConfiguration
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        public ObservableCollection<DeviceViewModel> Devices { get; set; }

        public ICollectionView DevicesView { get; set; }

        public DeviceFilterViewModel Filter { get; set; }

        public double Height { get; private set; }

        /// <summary>
        /// The popup is valid only when the base checks pass and every device, filtered out or not,
        /// is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid
                    ? this.Devices.All(x => x.IsValid)
                    : false;
            }
        }

        public DelegateCommand ReloadSpecificationCommand { get; private set; }

        /// <summary>
        /// SourceCollection is the whole Devices list rather than the filtered view, so a selected
        /// device hidden by the filter still counts.
        /// </summary>
        public IEnumerable<DeviceViewModel> SelectedDevices
        {
            get
            {
                return this.DevicesView.SourceCollection.Cast<DeviceViewModel>().Where(x => x.Selected);
            }
        }

        public int SelectedDevicesCount
        {
            get
            {
                return this.SelectedDevices.Count();
            }
        }

        private bool showAllSpecification;
        public bool ShowAllSpecification
        {
            get { return this.showAllSpecification; }
            set
            {
                this.showAllSpecification = value;
                this.RaisePropertyChanged(nameof(this.ShowAllSpecification));
            }
        }
        public Visibility ShowAllSpecificationCheckbox
        {
            get
            {
                return string.IsNullOrWhiteSpace(this.certificateCode)
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }
        }
        public bool ShowDevicesConfiguration { get; }

        public override string TranslationName
        {
            get { return "dim"; }
        }

        public string TypeHeaderTranslation
        {
            get
            {
                var translationKey = this.ShowDevicesConfiguration
                    ? "ModelType"
                    : "InstrumentType";

                return this.Translations[translationKey];
            }
        }

        public TranslationDictionary TypeTranslations
        {
            get; private set;
        }

        public double Width { get; private set; }

        /// <summary>
        /// Only the lower bound of one selected device is checked here; the upper bound comes from
        /// the validator.
        /// </summary>
        public override bool CanClose()
        {
            return base.CanClose() && this.SelectedDevices.Any();
        }

        /// <summary>
        /// Appends the messages of every device, so per-device problems appear in the popup's own
        /// list.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return base.GetChildMessages().Concat(this.Devices.SelectMany(x => x.Messages));
        }

        /// <summary>
        /// SelectedDevicesCount is computed and has no change notice of its own, so this method
        /// raises that notice and reruns the validator's count rule.
        /// </summary>
        public void SelectedNumberOfDevicesChanged()
        {
            this.RaisePropertyChanged(nameof(this.SelectedDevicesCount));
            this.ValidateProperty(() => this.SelectedDevicesCount);
        }

        /// <summary> A device's errors or messages changed: the popup's list follows. </summary>
        public void UpdateSelectionErrors() => this.RaisePropertyChanged(nameof(this.Messages));

        /// <summary>
        /// Raises the same Messages notification as UpdateSelectionErrors.
        /// </summary>
        public void UpdateSelectionMessages() => this.RaisePropertyChanged(nameof(this.Messages));

        private void ClearFilter()
        {
            this.Filter.Clear();
        }

        /// <summary>
        /// Sets IsBusy, queues the view refresh at Background priority, which WPF runs after input
        /// and rendering work, and awaits it. IsBusy is cleared and SelectedDevices re-announced
        /// only after the refresh has finished.
        /// </summary>
        private async void DeviceFilterChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsBusy = true;
            await Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.DevicesView.Refresh();
            }));

            this.IsBusy = false;
            this.RaisePropertyChanged(nameof(this.SelectedDevices));
        }

        /// <summary>
        /// Items that are not DeviceViewModel are hidden; each device decides for itself whether it
        /// matches the filter.
        /// </summary>
        private bool FilterEquipment(object item)
        {
            var deviceViewModel = item as DeviceViewModel;
            return deviceViewModel != null ? deviceViewModel.MatchesFilter(this.Filter) : false;
        }

        /// <summary>
        /// Also called by ReloadSpecification after Devices has been replaced. The filter is
        /// cleared first, then the default view of the current collection gets the predicate, and
        /// only then is the change handler attached.
        /// </summary>
        private void InitializeCollectionViewFiltering()
        {
            this.Filter.Clear();

            this.DevicesView = CollectionViewSource.GetDefaultView(this.Devices);
            this.DevicesView.Filter = new Predicate<object>(this.FilterEquipment);

            this.Filter.PropertyChanged += this.DeviceFilterChanged;
        }

        /// <summary>
        /// The mode is chosen when enumeration starts, not when the method is called. A non-blank
        /// certificate code loads specifications; otherwise devices are loaded by customer location
        /// and model type, with no specification. Each tuple then becomes a specification,
        /// additional-device or dimensioner view model, checked in that order.
        /// </summary>
        private IEnumerable<DeviceViewModel> LoadDevices(string certificateCode, string customerLocationCode, IEnumerable<string> allowedModelTypes, DimensioningConfiguration mainDeviceConfiguration, AdditionalDeviceType? additionalDeviceType, bool loadDeviceConfiguration, bool showAllSpecification)
        {
            IEnumerable<Tuple<Device, Specification>> devices;        
            
            if(string.IsNullOrWhiteSpace(certificateCode))
            {
                devices = this.LoadDevices(customerLocationCode, allowedModelTypes, loadDeviceConfiguration);
            }
            else
            {
                devices = this.LoadSpecification(certificateCode, customerLocationCode, showAllSpecification);
            }

            foreach (var device in devices)
            {
                // Only LoadSpecification supplies a non-null specification, so this branch runs
                // only in specification mode.
                if (!(device.Item2 is null))
                {
                    yield return DeviceViewModel.CreateDeviceSpecificationViewModel(
                        parentViewModel: this, device: device.Item1, referenceConfiguration: mainDeviceConfiguration, specification: device.Item2);
                    continue;
                }

                // Reached only when there is no specification, so an additional-device type is
                // applied only outside specification mode.
                if (additionalDeviceType.HasValue)
                {
                    yield return DeviceViewModel.CreateAdditionalDeviceViewModel(parentViewModel: this, device: device.Item1, type: additionalDeviceType.Value);
                    continue;
                }

                yield return DeviceViewModel.CreateDimensionerDeviceViewModel(
                        parentViewModel: this, device: device.Item1, referenceConfiguration: mainDeviceConfiguration);

            }
        }

        private IEnumerable<Tuple<Device, Specification>> LoadDevices(string customerLocationCode, IEnumerable<string> modelTypes, bool loadConfiguration)
        {
            // Each device is paired with a null specification, which sends it past the
            // specification branch in LoadDevices.
            return ServiceLocator.Current.GetInstance<IArmService>().GetDevicesByCustomerIdAndModelTypes(customerLocationCode, modelTypes.ToArray(), loadConfiguration).Select(x => new Tuple<Device, Specification>(x, null));
        }

        /// <summary>
        /// Uses the language's Code, while LoadModelTranslations uses its TwoLetterCode.
        /// </summary>
        private Dictionary<string, string> LoadDimensionerTypesTranslations()
        {
            var translationsFromWebservice = ServiceLocator.Current.GetInstance<IArmService>().GetDimensionerTypeTranslations(LanguageInstance.Current.CurrentLanguage.Code);

            // Grouping keeps only the first translation per type name, so duplicate names cannot
            // make ToDictionary throw. For example, rows X to "a" and X to "b" produce the single
            // entry X to "a".
            var groupByType = translationsFromWebservice.GroupBy(translation =>
                translation.TypeName).Select(g => new
            {
                TypeName = g.Key,
                Translation = g.Select(x => x.Translation).FirstOrDefault()
            });

            return groupByType.ToDictionary(x => x.TypeName, y => y.Translation);
        }

        private Dictionary<string, string> LoadModelTranslations()
        {
            var translationsFromWebservice = ServiceLocator.Current.GetInstance<IArmService>().GetModelTypeTranslations(LanguageInstance.Current.CurrentLanguage.TwoLetterCode);

            // Same first-wins grouping as in LoadDimensionerTypesTranslations, keyed by model type
            // name.
            var groupByModel = translationsFromWebservice.GroupBy(translation =>
                translation.ModelTypeName).Select(g => new
                {
                    ModelName = g.Key,
                    Translation = g.Select(x => x.Translation).FirstOrDefault()
                });

            return groupByModel.ToDictionary(x => x.ModelName, y => y.Translation);
        }

        private IEnumerable<Tuple<Device, Specification>> LoadSpecification(string certificateCode, string customerLocationCode, bool showAllSpecification)
        {
            // When ShowAllSpecification is set, null is passed in place of the customer location
            // code; each result supplies its own Device for the tuple.
            return ServiceLocator.Current.GetInstance<IArmService>().GetAllSpecificationsForCertificateForCustomer(certificateCode, showAllSpecification ? null : customerLocationCode).Select(x => new Tuple<Device, Specification>(x.Device, x));
        }

        /// <summary>
        /// Bound to the show-all command. The flag is toggled first, because the load below reads
        /// the new value.
        /// </summary>
        private async void ReloadSpecification()
        {
            this.ShowAllSpecification = !this.ShowAllSpecification;
            this.IsBusy = true;

            // Every current device is deselected before the list is replaced; ToList gives ForEach
            // a copy to iterate.
            this.Devices.ToList().ForEach(x => x.Selected = false);
            // ToList inside the task forces the lazy iterator, and so the service calls, to run
            // there rather than when the collection is built. No additional-device type is passed,
            // so no additional-device view models are built.
            var result = await Task.Factory.StartNew(() =>
            {
                return this.LoadDevices(this.certificateCode, this.customerLocationCode, allowedModelTypes: this.allowedModelTypes,
                    mainDeviceConfiguration: this.mainDeviceConfiguration, additionalDeviceType: null,
                    loadDeviceConfiguration: this.ShowDevicesConfiguration, showAllSpecification: this.ShowAllSpecification)
                    .ToList();
            });

            // The collection is replaced rather than refilled, so the view and filter must be set
            // up again. Devices and DevicesView have no change notices of their own, so both are
            // raised explicitly below.
            this.Devices = new ObservableCollection<DeviceViewModel>(result);
            this.InitializeCollectionViewFiltering();

            this.IsBusy = false;
            this.RaisePropertyChanged(nameof(this.Devices));
            this.RaisePropertyChanged(nameof(this.DevicesView));
        }
    }

    /// <summary>
    /// Limits how many devices may be selected at once.
    /// </summary>
    public class DeviceSelectionPopupViewModelValidator : MiraCalBaseValidator<DeviceSelectionPopupViewModel>
    {
        public DeviceSelectionPopupViewModelValidator()
        {
            // With AllowableNumberOfItemsToSelect at 1, selecting 2 devices fails this rule. The
            // translated text receives the selected count and the limit as its format arguments.
            this.RuleFor(x => x.SelectedDevicesCount).Must((vm, p) =>
               p <= vm.AllowableNumberOfItemsToSelect)
                .WithMessage("{0}",
                vm => string.Format(vm.Translations["SelectedDevicesValidation"], vm.SelectedDevicesCount, vm.AllowableNumberOfItemsToSelect));
        }
    }
}
