/*
 * Popup view model that lists repair certificates eligible for import and copies the chosen one
 * into the certificate being edited. During construction it resolves its services, fetches "FLV"
 * service documents for the current customer location, device serial number and today's date, and
 * deserializes each XML file. It keeps only conforming repair certificates that are prepared for
 * import, adding each to both AllCerts and Certs. AllCerts holds the full set, while Certs is the
 * visible subset that the four filter properties rebuild on every change. Saving asks for
 * confirmation and then either clones the selection and refreshes the inspection-type screen, or
 * clears an earlier imported inspection type; the popup closes in both cases.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows.Input;
    using System.Xml;

    using Core.Processes;
    using Core.ViewModels;

    using ISFS.WPF.Core;

    using CommonServiceLocator;

    using NorreRo.FLV.Common;
    using NorreRo.FLV.Services;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.FLV.Specification;

    public class ImportFromRepairViewModel : PopupBaseViewModel
    {
        /// <summary>
        /// Resolved from the named registration in the constructor; SetupImportFlow calls it with
        /// ?. so a null service skips cloning.
        /// </summary>
        private readonly ICertificateCloningService _importCloningService;
        private FLVCertificate _selectedCert;
        /// <summary>
        /// Field initializers run before the constructor body, so the dispatcher is ready when the
        /// constructor asks it for a factory.
        /// </summary>
        private readonly ICertificateFactoryDispatcher factoryDispatcher = ServiceLocator.Current.GetInstance<ICertificateFactoryDispatcher>();
        /// <summary>
        /// Passed to the dispatcher so it returns the certificate factory registered for this
        /// assembly.
        /// </summary>
        private readonly Assembly assembly = Assembly.Load("NorreRo.FLV");
        private ICertificateFactory certificateFactory;
        private string _filterInspectionType;
        private string _filterCustomer;
        private string _filterSerialNumber;
        private string _filterCertId;
        private PRIRONOR.Certificates.Common.ArmService.IArmService _armService;

        /// <summary>
        /// Visible subset bound to the list; FilterCerts clears and refills it in place because the
        /// property is get-only.
        /// </summary>
        public ObservableCollection<FLVCertificate> Certs { get; } = new ObservableCollection<FLVCertificate>();
        /// <summary>
        /// Every certificate accepted by DeserializeCert, never filtered, so emptying all filters
        /// restores the full list.
        /// </summary>
        public ObservableCollection<FLVCertificate> AllCerts { get; } = new ObservableCollection<FLVCertificate>();

        public override string TranslationName => "ImportFromRepairsTitle";

        public IEnumerable<EnumListItem<YesNo>> YesNo { get; }

        public IFLVCertificate Certificate { get; private set; }

        public ImportFromRepairViewModel(IFLVCertificate certificate, InspectionTypeViewModel inspectionTypeViewModel)
        {
            Certificate = certificate;
            InspectionTypeViewModel = inspectionTypeViewModel;
            _importCloningService = ServiceLocator.Current.GetInstance<ICertificateCloningService>("FLV-ImportedCertificateCloning");
            // Must be set before GetCerts runs below, since DeserializeCert uses this factory for
            // every document.
            certificateFactory = factoryDispatcher.GetCertificateFactory(assembly);
            YesNo = new[] { PRIRONOR.Certificates.FLV.Models.YesNo.No, PRIRONOR.Certificates.FLV.Models.YesNo.Yes }.EnumListItems(Translations);
            UpdateLists();
            GetCerts();
        }

        /// <summary>
        /// Lazily resolved on first use, which already happens during construction through
        /// GetCerts.
        /// </summary>
        public PRIRONOR.Certificates.Common.ArmService.IArmService ArmService => _armService ?? (_armService = ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.ArmService.IArmService>());

        public InspectionTypeViewModel InspectionTypeViewModel { get; private set; }

        public string CustomerLocationNumber => Certificate.Customer.LocationNumber;

        public string DeviceSerialNumber => Certificate.Device.SerialNumber;

        public string CustomerName => Certificate.Customer.Name;

        /// <summary>
        /// Fills the first placeholder of the translated format string with the customer name.
        /// </summary>
        public string RepairsPerformedFor => string.Format(Translations["RepairsPerformedFor"], CustomerName);

        private void UpdateLists()
        {
            YesNo.Retranslate(Translations);
        }

        /// <summary>
        /// Each filter setter stores the text, notifies the view and immediately rebuilds Certs, so
        /// typing refilters on every keystroke.
        /// </summary>
        public string FilterCertId
        {
            get
            {
                return _filterCertId;
            }
            set
            {
                _filterCertId = value;
                RaisePropertyChanged(() => FilterCertId);
                FilterCerts();
            }
        }

        public string FilterSerialNumber
        {
            get
            {
                return _filterSerialNumber;
            }
            set
            {
                _filterSerialNumber = value;
                RaisePropertyChanged(() => FilterSerialNumber);
                FilterCerts();
            }
        }

        public string FilterCustomer
        {
            get
            {
                return _filterCustomer;
            }
            set
            {
                _filterCustomer = value;
                RaisePropertyChanged(() => FilterCustomer);
                FilterCerts();
            }
        }

        public string FilterInspectionType
        {
            get
            {
                return _filterInspectionType;
            }
            set
            {
                _filterInspectionType = value;
                RaisePropertyChanged(() => FilterInspectionType);
                FilterCerts();
            }
        }

        /// <summary>
        /// A certificate stays visible only if every active condition accepts it; with no filters
        /// set the list is empty, All returns true, and all of AllCerts is shown.
        /// </summary>
        protected void FilterCerts()
        {
            List<Func<FLVCertificate, bool>> conditions = GetFilterConditions();
            Certs.Clear();
            foreach (FLVCertificate cert in AllCerts)
            {
                if (conditions.All(c => c.Invoke(cert)))
                {
                    Certs.Add(cert);
                }
            }
            RaisePropertyChanged(() => Certs);
        }

        /// <summary>
        /// Adds one case-insensitive prefix test per non-null, non-empty filter. For example, a
        /// FilterCertId of "ab" keeps "ABC1" but drops "XAB1".
        /// </summary>
        private List<Func<FLVCertificate, bool>> GetFilterConditions()
        {
            List<Func<FLVCertificate, bool>> conditions = new List<Func<FLVCertificate, bool>>();
            if (!string.IsNullOrEmpty(_filterCertId))
            {
                conditions.Add(x => x.CertificateId.ToLowerInvariant().StartsWith(_filterCertId.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterCustomer))
            {
                conditions.Add(x => x.Customer.Name.ToLowerInvariant().StartsWith(_filterCustomer.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterInspectionType))
            {
                // Matches on the enum's name as text, so "rep" selects Repair; certificates with
                // no inspection type never match while this filter is set.
                conditions.Add(x => x.InspectionData.InspectionType.HasValue && x.InspectionData.InspectionType.Value.ToString().ToLowerInvariant().StartsWith(_filterInspectionType.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterSerialNumber))
            {
                conditions.Add(x => x.Device.SerialNumber.ToLowerInvariant().StartsWith(_filterSerialNumber.ToLowerInvariant()));
            }

            return conditions;
        }

        public override DelegateCommand CancelCommand => new DelegateCommand(new Action(CancelPopup));

        /// <summary>
        /// Enabled only while a certificate is selected.
        /// </summary>
        public ICommand SaveCommand => new DelegateCommand(x => { SaveSelectedCert(); }, x => SelectedCert != null);

        private void SaveSelectedCert()
        {
            // The answer is read before importing; a No answer still goes to SetupImportFlow,
            // which then clears an earlier import instead of cloning.
            bool shouldImport = Microsoft.Windows.Controls.MessageBox.Show(Translations["ImportQuestion"], Translations["ImportCaption"], System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes;
            try
            {
                SetupImportFlow(shouldImport);
            }
            catch (Exception)
            {
                // Errors rethrown by SetupImportFlow end up here, and the popup still closes
                // afterwards.
                Microsoft.Windows.Controls.MessageBox.Show(Translations["ImportError"], Translations["ImportCaption"], System.Windows.MessageBoxButton.OK);
            }
            Close();
        }

        private void CancelPopup()
        {
            Close();
        }

        public FLVCertificate SelectedCert
        {
            get
            {
                return _selectedCert;
            }
            set
            {
                _selectedCert = value;
                RaisePropertyChanged(() => SelectedCert);
            }
        }

        private void GetCerts()
        {
            // Requests only "FLV" documents for this customer location, this device serial number
            // and today's date.
            foreach (var serviceDocumentQueue in ArmService.GetServiceDocumentsByType("FLV", CustomerLocationNumber, DeviceSerialNumber, DateTime.Today))
            {
                DeserializeCert(serviceDocumentQueue);
            }
        }

        private void DeserializeCert(ServiceDocumentQueue serviceDocumentQueue)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(serviceDocumentQueue.FilePath);

            PRIRONOR.Certificates.Common.Models.ICertificate cert = certificateFactory.Deserialize(xDoc, typeof(FLVCertificate));

            // Skips anything that is not an FLV certificate, is non-conforming, is not a Repair
            // inspection, or is not prepared for import; a null InspectionData gives null and
            // fails the Repair test.
            if (cert is FLVCertificate FLVcert && !FLVcert.IsNonConform && FLVcert.InspectionData?.InspectionType == TypeOfInspection.Repair && FLVcert.IsPreparedForImport)
            {
                var device = ArmService.GetDeviceById(serviceDocumentQueue.DeviceId);

                // Added to both lists so the visible list starts out identical to the full list.
                Certs.Add((FLVCertificate)cert);
                AllCerts.Add((FLVCertificate)cert);
            }
        }

        internal void SetupImportFlow(bool shouldImport)
        {
            if (shouldImport)
            {
                try
                {
                    _importCloningService?.CloneCertificate(SelectedCert, Certificate);
                    // Selects the location entry whose Value equals the source certificate's
                    // inspection location; if none matches, the location becomes null.
                    InspectionTypeViewModel.Location = InspectionTypeViewModel.Locations.FirstOrDefault(x => x.Value == SelectedCert.InspectionData.InspectionLocation);
                    InspectionTypeViewModel.OtherLocation = SelectedCert.InspectionData.OtherLocation;
                    // Resets later screens but keeps the certificate data that was just cloned
                    // into it.
                    InspectionTypeViewModel.ClearFollowingScreensWithoutCertificateReset();
                }
                catch (Exception)
                {
                    // On any failure, later screens are fully cleared and the exception is
                    // rethrown so SaveSelectedCert can report it.
                    InspectionTypeViewModel.ClearFollowingScreens();
                    throw;
                }
            }
            else
            {
                // Declining the import changes nothing unless an imported inspection type was set
                // earlier; in that case it is cleared along with the later screens.
                if (Certificate.InspectionData.ImportedInspectionType != null)
                {
                    Certificate.InspectionData.ImportedInspectionType = null;
                    InspectionTypeViewModel.ClearFollowingScreens();
                }
            }
        }
    }
}
