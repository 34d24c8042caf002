/*
 * Backs the device-identification screen of an FLV certificate: it copies the certificate's Device
 * record into bindable properties, lets the user edit them, and writes them back.
 * InitializeViewModel builds the option lists, reads stored values and, when no department number
 * is stored, derives one from the customer's postal code; Restore reloads the same fields and
 * takes the first snapshot. Save writes the fields back, nulling those whose controls are hidden
 * for the current inspection type, then re-snapshots through Clone so HaveChangesBeenMade can
 * compare against PreviousCopy. The department flag and department number setters reset each other
 * and revalidate both.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Extensions;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// Implements ICloneable so that Restore and Save can keep a detached copy of the entered
    /// values in PreviousCopy for change detection.
    /// </summary>
    public class DeviceTypeViewModel : FLVBaseViewModel, ICloneable
    {
        /// <summary>
        /// Leaves Header, Footer, YesNo and NationalOrEuropean null; only the two-argument
        /// constructor builds them.
        /// </summary>
        public DeviceTypeViewModel()
        {
        }

        /// <summary>
        /// Builds the header and footer around this instance and the two fixed choice lists; the
        /// order passed in (No before Yes, Europe before National) is the order shown.
        /// </summary>
        public DeviceTypeViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);

            YesNo = this.ListItems(new[] { PRIRONOR.Certificates.FLV.Models.YesNo.No, PRIRONOR.Certificates.FLV.Models.YesNo.Yes });
            NationalOrEuropean = this.ListItems(new[] { PRIRONOR.Certificates.FLV.Models.NationalOrEuropean.Europe, PRIRONOR.Certificates.FLV.Models.NationalOrEuropean.National });
        }

        public override FLVScreen ScreenType => FLVScreen.DeviceType;

        public override void InitializeViewModel()
        {
            // Static and Weighbridge always come first, Hopper is inserted third only when
            // allowed, and Sampling and Point_of_Sale always follow, so list order depends on the
            // inspection.
            var deviceTypes = new List<DeviceType>
            {
                PRIRONOR.Certificates.FLV.Models.DeviceType.Static,
                PRIRONOR.Certificates.FLV.Models.DeviceType.Weighbridge
            };

            // Hopper is offered only for a calibration of an instrument that is not multirange;
            // any other combination leaves it out, and a stored Hopper value then matches no list
            // item.
            if (CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Calibration 
                && CurrentCertificate.Device.InstrumentType != RangeType.Multirange)
            {
                deviceTypes.Add(PRIRONOR.Certificates.FLV.Models.DeviceType.Hopper);
            }

            deviceTypes.Add(PRIRONOR.Certificates.FLV.Models.DeviceType.Sampling);
            deviceTypes.Add(PRIRONOR.Certificates.FLV.Models.DeviceType.Point_of_Sale);
            // The list is built before base initialization and UpdateTranslationsLocal, which
            // retranslate DeviceTypes, so it must exist by then.
            DeviceTypes = this.EnumListItems(deviceTypes);

            // Adds a single N/A option keyed by TranslationKeys.Na.
            NAOptions.Add(new OptionItem<string>(TranslationKeys.Na, this, "Na"));
            
            base.InitializeViewModel();
            // Retranslates the lists, refills TypeApprovalOptions, and tries to fill TypeApproval
            // and DepartmentNumber from the certificate.
            UpdateTranslationsLocal();

            
            Manufacturer = CurrentCertificate.Device.Manufacturer;
            Model = CurrentCertificate.Device.Model;

            // Stores the maximum capacity converted to tonnes; IsPerformPeriodicVisible compares
            // it with 5.0, so a device whose capacity converts to 6.0 tonnes shows the
            // periodic-revision choice on a periodic inspection, while one at 5.0 does not.
            _weightInTonnes = UnitConversionInstance.WeightConverter.Convert(CurrentCertificate.Device.GetMaxCapacity(), CurrentCertificate.Device.UnitOfMeasure, WeightUnit.Ton);

            // A null stored value falls back to Europe, so the European CE fields start visible on
            // a fresh certificate.
            var currentNationalOrEuropean = CurrentCertificate.Device.NationalOrEuropean ?? PRIRONOR.Certificates.FLV.Models.NationalOrEuropean.Europe;
            NationalOrEuropeanSelection = NationalOrEuropean.FirstOrDefault(x => x.Value == currentNationalOrEuropean);
            // Defaults the periodic-revision answer to Yes; the imported branch below overwrites
            // it with the stored value.
            PerformPeriodicRevision = YesNo.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes);

            // Stored device details are copied only when the certificate was imported or carries a
            // device specification; otherwise the fields keep the defaults set above.
            if (CurrentCertificate.ImportedFromOtherCert || CurrentCertificate?.Specification?.DeviceSpec != null)
            {
                DeviceType = DeviceTypes.FirstOrDefault(x => x.Value == (CurrentCertificate?.Device.DeviceType));
                ModelOfIndicator = CurrentCertificate.Device.ModelOfIndicator;
                SerialNumberOfIndicator = CurrentCertificate.Device.SerialNumberOfIndicator;
                PerformPeriodicRevision = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.Device.PerformPeriodicRevision);
                PlatformModel = CurrentCertificate.Device.PlatformModel;
                SerialNumberOfPlatform = CurrentCertificate.Device.PlatformSerialModel;
                NationalOrEuropeanSelection = NationalOrEuropean.FirstOrDefault(x => x.Value == CurrentCertificate.Device.NationalOrEuropean.GetValueOrDefault(PRIRONOR.Certificates.FLV.Models.NationalOrEuropean.Europe));
                CEMarkYear = CurrentCertificate.Device.YearOfCEMark;
                NotifiedBodyCE = CurrentCertificate.Device.NotifiedBodyOfCE;
                ChecksumAndVersionVerified = CurrentCertificate.Device.ChecksumAndVersionVerified;
                SoftwareVersion = CurrentCertificate.Device.SoftwareVersion;
                SoftwareChecksum = CurrentCertificate.Device.SoftwareChecksum;
                TypeApproval = CurrentCertificate.Device.TypeApproval;
                RevisionOfTypeApproval = CurrentCertificate.Device.RevisionOfTypeApproval;
                MtaIdDid = CurrentCertificate.Device.MtaIdDid;
                // A blank stored department number triggers derivation from the postal code; a
                // non-blank one is copied as is.
                if (string.IsNullOrWhiteSpace(CurrentCertificate.Device.DepartmentNumber))
                {
                    TrySelectDepartment();
                }
                else
                {
                    DepartmentNumber = CurrentCertificate.Device.DepartmentNumber;
                }

                Comment = CurrentCertificate.Device.Comment;
            }

            // Bindings are told to re-read visibility once _weightInTonnes has been set, because
            // that field raises no notification of its own.
            RaisePropertyChanged(nameof(IsPerformPeriodicVisible));
        }

        /// <summary>
        /// Starts empty rather than null, so the Retranslate call and FirstOrDefault lookups have a
        /// sequence to work on before InitializeViewModel fills it.
        /// </summary>
        private IEnumerable<EnumListItem<DeviceType>> _deviceTypes = Enumerable.Empty<EnumListItem<DeviceType>>();
        public IEnumerable<EnumListItem<DeviceType>> DeviceTypes
        {
            get { return _deviceTypes; }
            set
            {
                _deviceTypes = value;
                RaisePropertyChanged(nameof(DeviceTypes));
            }
        }

        /// <summary>
        /// Fixed at construction; only the display text of its items changes on retranslation.
        /// </summary>
        public IEnumerable<EnumListItem<YesNo>> YesNo { get; }

        public IEnumerable<EnumListItem<PRIRONOR.Certificates.FLV.Models.NationalOrEuropean>> NationalOrEuropean { get; set; }

        private EnumListItem<DeviceType> _deviceType;
        public EnumListItem<DeviceType> DeviceType
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                RaisePropertyChanged(nameof(DeviceType));
            }
        }

        private EnumListItem<YesNo> _performPeriodicRevision;
        public EnumListItem<YesNo> PerformPeriodicRevision
        {
            get { return _performPeriodicRevision; }
            set
            {
                _performPeriodicRevision = value;
                RaisePropertyChanged(nameof(PerformPeriodicRevision));
            }
        }

        private double _weightInTonnes;

        private string _manufacturer;

        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                RaisePropertyChanged(nameof(Manufacturer));
            }
        }

        private string _model;

        public string Model
        {
            get { return _model; }
            set
            {
                _model = value;
                RaisePropertyChanged(nameof(Model));
            }
        }

        private string _platformModel;

        public string PlatformModel
        {
            get { return _platformModel; }
            set
            {
                _platformModel = value;
                RaisePropertyChanged(nameof(PlatformModel));
            }
        }

        private string _serialNumberOfPlatform;

        public string SerialNumberOfPlatform
        {
            get { return _serialNumberOfPlatform; }
            set
            {
                _serialNumberOfPlatform = value;
                RaisePropertyChanged(nameof(SerialNumberOfPlatform));
            }
        }

        private string _ceMarkYear;

        public string CEMarkYear
        {
            get { return _ceMarkYear; }
            set
            {
                _ceMarkYear = value;
                RaisePropertyChanged(nameof(CEMarkYear));
            }
        }

        /// <summary>
        /// The selected European or national item; the visibility of the CE-mark year and notified
        /// body follows from it.
        /// </summary>
        private EnumListItem<NationalOrEuropean> _nationalOrEuropeanSelection;

        public EnumListItem<NationalOrEuropean> NationalOrEuropeanSelection
        {
            get { return _nationalOrEuropeanSelection; }
            set
            {
                _nationalOrEuropeanSelection = value;
                RaisePropertyChanged(nameof(NationalOrEuropeanSelection));
                // Also notifies the CE-mark fields and IsEuropeanCEVisible, because switching
                // between European and national shows or hides them.
                RaisePropertyChanged(nameof(CEMarkYear));
                RaisePropertyChanged(nameof(NotifiedBodyCE));
                RaisePropertyChanged(nameof(IsEuropeanCEVisible));
            }
        }

        private string _notifiedBodyCE;

        public string NotifiedBodyCE
        {
            get { return _notifiedBodyCE; }
            set
            {
                _notifiedBodyCE = value;
                RaisePropertyChanged(nameof(NotifiedBodyCE));
            }
        }

        private string _softwareVersion;

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                _softwareVersion = value;
                RaisePropertyChanged(nameof(SoftwareVersion));
            }
        }

        private string _softwareChecksum;

        public string SoftwareChecksum
        {
            get { return _softwareChecksum; }
            set
            {
                _softwareChecksum = value;
                RaisePropertyChanged(nameof(SoftwareChecksum));
            }
        }

        private string _typeApproval;

        public string TypeApproval
        {
            get { return _typeApproval; }
            set
            {
                _typeApproval = value;
                RaisePropertyChanged(nameof(TypeApproval));
            }
        }

        private bool _checksumAndVersionVerified;

        public bool ChecksumAndVersionVerified
        {
            get { return _checksumAndVersionVerified; }
            set
            {
                _checksumAndVersionVerified = value;
                RaisePropertyChanged(nameof(ChecksumAndVersionVerified));
            }
        }

        private string _revisionOfTypeApproval;

        public string RevisionOfTypeApproval
        {
            get { return _revisionOfTypeApproval; }
            set
            {
                _revisionOfTypeApproval = value;
                RaisePropertyChanged(nameof(RevisionOfTypeApproval));
            }
        }

        private string _mtaIdDid;

        public string MtaIdDid
        {
            get { return _mtaIdDid; }
            set
            {
                _mtaIdDid = value;
                RaisePropertyChanged(nameof(MtaIdDid));
            }
        }

        /// <summary>
        /// Choices offered for TypeApproval; UpdateLists refills it on every translation change.
        /// </summary>
        public ObservableCollection<string> TypeApprovalOptions { get; } = new ObservableCollection<string>();

        public ObservableCollection<OptionItem<string>> NAOptions { get;private set; } = new ObservableCollection<OptionItem<string>>();

        /// <summary>
        /// Null when the certificate has no customer or the customer has no postal code.
        /// </summary>
        public string CustomerPostalCode => CurrentCertificate?.Customer?.PostalCode;

        /// <summary>
        /// True when the customer's postal code cannot be mapped to a department by
        /// TrySelectDepartment; it is always false outside initial inspections.
        /// </summary>
        public bool IsKnownNotDepartment
        {
            get
            {
                if (IsInitialInspection)
                {
                    var inputPostalCode = CustomerPostalCode;
                    int postalCodeInt;
                    switch (inputPostalCode)
                    {
                        // These three codes return true before any numeric range check, even
                        // though their thousands part, 97, would otherwise return false.
                        case "97133":
                        case "97500":
                        case "97150":
                            return true;
                        default:
                            // Integer division takes the thousands part: "75008" gives 75, in
                            // 1–95, so false. "00500" parses to 500, gives 0, and falls through to
                            // true.
                            if (int.TryParse(inputPostalCode, out postalCodeInt) && (postalCodeInt / 1000) >= 1 && (postalCodeInt / 1000) <= 95)
                            {
                                return false;
                            }
                            // A thousands part of 97, as in "97411", also counts as mappable.
                            if (int.TryParse(inputPostalCode, out postalCodeInt) && (postalCodeInt / 1000) == 97)
                            {
                                return false;
                            }
                            else
                            {
                                // Reached for null, empty or non-numeric codes and for thousands
                                // parts of 0, 96 or above 97, such as "96000" or "98000".
                                return true;
                            }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Kept in step with DepartmentNumber: a non-blank number clears it, and setting it clears
        /// the number.
        /// </summary>
        private bool _customerNotLocatedInDepartment;
        public bool CustomerNotLocatedInDepartment
        {
            get { return _customerNotLocatedInDepartment; }
            set
            {
                _customerNotLocatedInDepartment = value;
                // Any assignment, true or false, discards the department number. It goes through
                // the property, which does not reset the flag because the value is null.
                DepartmentNumber = null;
                RaisePropertyChanged(nameof(CustomerNotLocatedInDepartment));
                // Both properties are revalidated because each one's validity depends on the
                // other.
                this.ValidateProperty(() => CustomerNotLocatedInDepartment);
                this.ValidateProperty(() => DepartmentNumber);
            }
        }

        private string _departmentNumber;
        public string DepartmentNumber
        {
            get { return _departmentNumber; }
            set
            {
                _departmentNumber = value;
                if (!string.IsNullOrWhiteSpace(_departmentNumber))
                {
                    // Writes the field directly, not the property, so the number just set is not
                    // cleared again by the flag's setter.
                    _customerNotLocatedInDepartment = false;
                    RaisePropertyChanged(nameof(CustomerNotLocatedInDepartment));
                }
                RaisePropertyChanged(nameof(DepartmentNumber));
                // Prompts bindings that use IsKnownNotDepartment to re-read it whenever the number
                // changes.
                RaisePropertyChanged(nameof(IsKnownNotDepartment));
                this.ValidateProperty(() => DepartmentNumber);
                this.ValidateProperty(() => CustomerNotLocatedInDepartment);
            }
        }

        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                RaisePropertyChanged(nameof(Comment));
            }
        }

        private string _modelofindicator;
        public string ModelOfIndicator
        {
            get { return _modelofindicator; }
            set
            {
                _modelofindicator = value;
                RaisePropertyChanged(nameof(ModelOfIndicator));
            }
        }

        private string _serialnumberofindicator;
        public string SerialNumberOfIndicator
        {
            get { return _serialnumberofindicator; }
            set
            {
                _serialnumberofindicator = value;
                RaisePropertyChanged(nameof(SerialNumberOfIndicator));
            }
        }

        /// <summary>
        /// The European or national choice can be changed only on inspections other than
        /// calibration and after-repair.
        /// </summary>
        public bool IsNationalOrEuropeanEnabled => (
                    CurrentCertificate.InspectionData.InspectionType != TypeOfInspection.Calibration
                    && CurrentCertificate.InspectionData.InspectionType != TypeOfInspection.AfterRepair
);

        /// <summary>
        /// Depends on _weightInTonnes, which is set only in InitializeViewModel; before that it is
        /// 0 and this is false.
        /// </summary>
        public bool IsPerformPeriodicVisible => ( 
                    CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Periodic
                    && _weightInTonnes > 5.0
);

        /// <summary>
        /// False when nothing is selected, so a null selection hides the CE fields and Save then
        /// stores no CE data.
        /// </summary>
        public bool IsEuropeanCEVisible => NationalOrEuropeanSelection?.Value == PRIRONOR.Certificates.FLV.Models.NationalOrEuropean.Europe;

        public bool IsInitialInspection => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Initial;

        /// <summary>
        /// This screen has no child view models, so it contributes no messages and the
        /// parent-update hooks below do nothing.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Reloads every field from the certificate once the screen is initialized (its lists built,
        /// its defaults set). The first call also keeps a snapshot used for later change detection.
        /// </summary>
        public override void Restore(Options option)
        {
            // The base restore runs first; afterwards each list item is looked up by value, and
            // FirstOrDefault leaves the selection null when the stored value is null or absent
            // from the list.
            base.Restore(option);
            DeviceType = DeviceTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.DeviceType);
            PerformPeriodicRevision = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.Device.PerformPeriodicRevision);
            PlatformModel = CurrentCertificate.Device.PlatformModel;
            SerialNumberOfPlatform = CurrentCertificate.Device.PlatformSerialModel;
            // Unlike InitializeViewModel, no Europe fallback is applied here, so a null stored
            // value leaves nothing selected.
            NationalOrEuropeanSelection = NationalOrEuropean.FirstOrDefault(x => x.Value == CurrentCertificate.Device.NationalOrEuropean);
            CEMarkYear = CurrentCertificate.Device.YearOfCEMark;
            NotifiedBodyCE = CurrentCertificate.Device.NotifiedBodyOfCE;
            SoftwareVersion = CurrentCertificate.Device.SoftwareVersion;
            SoftwareChecksum = CurrentCertificate.Device.SoftwareChecksum;
            TypeApproval = CurrentCertificate.Device.TypeApproval;
            RevisionOfTypeApproval = CurrentCertificate.Device.RevisionOfTypeApproval;
            ChecksumAndVersionVerified = CurrentCertificate.Device.ChecksumAndVersionVerified;
            MtaIdDid = CurrentCertificate.Device.MtaIdDid;
            // The flag's setter clears the number, so it is set first.
            CustomerNotLocatedInDepartment = CurrentCertificate.Device.CustomerNotLocatedInDepartment;
            DepartmentNumber = CurrentCertificate.Device.DepartmentNumber;
            Comment = CurrentCertificate.Device.Comment;
            ModelOfIndicator = CurrentCertificate.Device.ModelOfIndicator;
            SerialNumberOfIndicator = CurrentCertificate.Device.SerialNumberOfIndicator;
            // Only the first restore sets the snapshot; later restores keep it, so changes are
            // measured against the state from the first restore or the last save.
            if (PreviousCopy == null)
            {
                PreviousCopy = (DeviceTypeViewModel)Clone();
            }
        }

        protected override void Save()
        {
            CurrentCertificate.Device.DeviceType = DeviceType?.Value;
            // The periodic-revision answer is kept only while its control is visible; otherwise
            // null is stored, whatever was selected.
            CurrentCertificate.Device.PerformPeriodicRevision = IsPerformPeriodicVisible ? PerformPeriodicRevision?.Value : null;
            CurrentCertificate.Device.PlatformModel = PlatformModel;
            CurrentCertificate.Device.PlatformSerialModel = SerialNumberOfPlatform;
            CurrentCertificate.Device.NationalOrEuropean = NationalOrEuropeanSelection?.Value;
            // CE-mark year and notified body are stored only for a European selection; a national
            // or empty selection writes null for both.
            CurrentCertificate.Device.YearOfCEMark = IsEuropeanCEVisible ? CEMarkYear : null;
            CurrentCertificate.Device.NotifiedBodyOfCE = IsEuropeanCEVisible ? NotifiedBodyCE : null;
            CurrentCertificate.Device.SoftwareVersion = SoftwareVersion;
            CurrentCertificate.Device.SoftwareChecksum = SoftwareChecksum;
            CurrentCertificate.Device.TypeApproval = TypeApproval;
            CurrentCertificate.Device.RevisionOfTypeApproval = RevisionOfTypeApproval;
            CurrentCertificate.Device.MtaIdDid = MtaIdDid;
            // Department data applies only to initial inspections; other inspection types store
            // null and false regardless of what was entered.
            CurrentCertificate.Device.DepartmentNumber = IsInitialInspection ? DepartmentNumber : null;
            CurrentCertificate.Device.CustomerNotLocatedInDepartment = IsInitialInspection ? CustomerNotLocatedInDepartment : false;
            CurrentCertificate.Device.Comment = Comment;
            CurrentCertificate.Device.ModelOfIndicator = ModelOfIndicator;
            CurrentCertificate.Device.SerialNumberOfIndicator = SerialNumberOfIndicator;
            CurrentCertificate.Device.ChecksumAndVersionVerified = ChecksumAndVersionVerified;
            // Drops every failure recorded against this screen before the save completes.
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == ScreenName);
            // The snapshot is taken from the saved values before base.Save runs, so
            // HaveChangesBeenMade reports no change right after saving.
            PreviousCopy = (DeviceTypeViewModel)Clone();
            base.Save();
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            // Lists are rebuilt only when a translation dictionary is present.
            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        private void UpdateTranslationsLocal()
        {
            UpdateLists();
        }

        private void UpdateLists()
        {
            // Refreshes the display text of each list's items in place; the items themselves, and
            // so the current selections, stay the same.
            this.Retranslate(DeviceTypes);
            this.Retranslate(YesNo);
            this.Retranslate(NationalOrEuropean);

            // Cleared first so every call leaves one copy of the fixed list instead of appending
            // another.
            TypeApprovalOptions.Clear();
            TypeApprovalOptions.Add("86.1.06.627.9.2");
            TypeApprovalOptions.Add("90.1.02.627.9.2");
            TypeApprovalOptions.Add("94.00.624.004.0");
            TypeApprovalOptions.Add("CH-W1-09004");
            TypeApprovalOptions.Add("CH-W1-12013");
            TypeApprovalOptions.Add("CH-W1-15016");
            TypeApprovalOptions.Add("CH-W1-17024");
            TypeApprovalOptions.Add("D00-09-021");
            TypeApprovalOptions.Add("D02-09-026");
            TypeApprovalOptions.Add("D03-09-026");
            TypeApprovalOptions.Add("D03-09-005");
            TypeApprovalOptions.Add("D04-09-009");
            TypeApprovalOptions.Add("D05-09-032");
            TypeApprovalOptions.Add("D07 09 001");
            TypeApprovalOptions.Add("D07-09-001");
            TypeApprovalOptions.Add("D07-09-009");
            TypeApprovalOptions.Add("D10-09-010");
            TypeApprovalOptions.Add("D12-09-013");
            TypeApprovalOptions.Add("D93-09-108");
            TypeApprovalOptions.Add("D93-09-144");
            TypeApprovalOptions.Add("D95-09-040");
            TypeApprovalOptions.Add("D97-09-016");
            TypeApprovalOptions.Add("D97-09-027");
            TypeApprovalOptions.Add("D99-09-007");
            TypeApprovalOptions.Add("D99-09-031");
            TypeApprovalOptions.Add("D99-09-030");
            TypeApprovalOptions.Add("E14-00-001");
            TypeApprovalOptions.Add("F-01-A-005");
            TypeApprovalOptions.Add("F-05-A-0869");
            TypeApprovalOptions.Add("F-06-A-0700");
            TypeApprovalOptions.Add("LNE 15484");
            TypeApprovalOptions.Add("LNE 18432");
            TypeApprovalOptions.Add("LNE 21922");
            TypeApprovalOptions.Add("LNE14588");
            TypeApprovalOptions.Add("LNE15484");
            TypeApprovalOptions.Add("LNE18432");
            TypeApprovalOptions.Add("LNE21922");
            TypeApprovalOptions.Add("LNE23948");
            TypeApprovalOptions.Add("LNE27340");
            TypeApprovalOptions.Add("S-SC0092-18");
            TypeApprovalOptions.Add("T10996");
            TypeApprovalOptions.Add("T11018");
            TypeApprovalOptions.Add("T11060");
            TypeApprovalOptions.Add("T2106");
            TypeApprovalOptions.Add("T2206");
            TypeApprovalOptions.Add("T2292");
            TypeApprovalOptions.Add("T2300");
            TypeApprovalOptions.Add("T2381");
            TypeApprovalOptions.Add("T2424");
            TypeApprovalOptions.Add("T2782");
            TypeApprovalOptions.Add("T2867");
            TypeApprovalOptions.Add("T2936");
            TypeApprovalOptions.Add("T5026");
            TypeApprovalOptions.Add("T5156");
            TypeApprovalOptions.Add("T5379");
            TypeApprovalOptions.Add("T5508");
            TypeApprovalOptions.Add("T5627");
            TypeApprovalOptions.Add("T5819");
            TypeApprovalOptions.Add("T5976");
            TypeApprovalOptions.Add("T6234");
            TypeApprovalOptions.Add("T6274");
            TypeApprovalOptions.Add("T6286");
            TypeApprovalOptions.Add("T6294");
            TypeApprovalOptions.Add("T6361");
            TypeApprovalOptions.Add("T6496");
            TypeApprovalOptions.Add("T6844");
            TypeApprovalOptions.Add("T6941");
            TypeApprovalOptions.Add("T6953");
            TypeApprovalOptions.Add("T6989");
            TypeApprovalOptions.Add("T7276");
            TypeApprovalOptions.Add("T7601");
            TypeApprovalOptions.Add("T7782");
            TypeApprovalOptions.Add("T7832");
            TypeApprovalOptions.Add("T7884");
            TypeApprovalOptions.Add("T8030");
            TypeApprovalOptions.Add("T8182");
            TypeApprovalOptions.Add("T8312");
            TypeApprovalOptions.Add("T8410");
            TypeApprovalOptions.Add("T8420");
            TypeApprovalOptions.Add("T8457");
            TypeApprovalOptions.Add("T8635");
            TypeApprovalOptions.Add("T8671");
            TypeApprovalOptions.Add("T8808");
            TypeApprovalOptions.Add("T8889");
            TypeApprovalOptions.Add("UK2521");
            TypeApprovalOptions.Add("UK2625");
            TypeApprovalOptions.Add("UK2737");
            TypeApprovalOptions.Add("UK2856");
            TypeApprovalOptions.Add("UK2863");
            TypeApprovalOptions.Add("UK2879");
            TypeApprovalOptions.Add("UK2888");
            TypeApprovalOptions.Add("UK3016");
            TypeApprovalOptions.Add("UK3034");
            TypeApprovalOptions.Add("UK3054");

            // Both lookups run after the list is refilled, so a stored type approval and
            // department number are reapplied on each translation change, replacing unsaved edits
            // when a stored value exists.
            TrySelectTypeApproval();
            TrySelectDepartment();
        }

        private void TrySelectTypeApproval()
        {
            // Only a non-empty stored value is applied; otherwise the current TypeApproval is left
            // as it is.
            if (!string.IsNullOrEmpty(CurrentCertificate?.Device?.TypeApproval))
            {
                TypeApproval = CurrentCertificate.Device.TypeApproval;
            }
        }

        /// <summary>
        /// Prefers a stored department number and otherwise derives one from the customer's postal
        /// code.
        /// </summary>
        private void TrySelectDepartment()
        {
            if (!string.IsNullOrEmpty(CurrentCertificate?.Device?.DepartmentNumber))
            {
                DepartmentNumber = CurrentCertificate?.Device?.DepartmentNumber;
            }
            else
            {
                // IsKnownNotDepartment lets through only codes that parse to 1000 or more, so the
                // Substring calls below always have enough characters.
                if (IsInitialInspection && !IsKnownNotDepartment && !string.IsNullOrEmpty(CustomerPostalCode))
                {
                    var postCode = CustomerPostalCode;
                    string departmentNumber;
                    // Takes the first three characters: "97411" gives "974".
                    if (postCode.StartsWith("97"))
                    {
                        departmentNumber = postCode.Substring(0, 3);
                    }
                    else if (postCode.StartsWith("200"))
                    {
                        // Prefixes 200, 201, 203, 205 and 207 give "02A", and 202, 204 and 206
                        // give "02B"; a code with prefix 208 or 209 falls to the general rule and
                        // gives "020".
                        departmentNumber = "02A";
                    }
                    else if (postCode.StartsWith("201"))
                    {
                        departmentNumber = "02A";
                    }
                    else if (postCode.StartsWith("203"))
                    {
                        departmentNumber = "02A";
                    }
                    else if (postCode.StartsWith("205"))
                    {
                        departmentNumber = "02A";
                    }
                    else if (postCode.StartsWith("207"))
                    {
                        departmentNumber = "02A";
                    }
                    else if (postCode.StartsWith("202"))
                    {
                        departmentNumber = "02B";
                    }
                    else if (postCode.StartsWith("204"))
                    {
                        departmentNumber = "02B";
                    }
                    else if (postCode.StartsWith("206"))
                    {
                        departmentNumber = "02B";
                    }
                    else
                    {
                        // Takes the first two characters padded to three with a leading zero:
                        // "75008" gives "075" and "1234" gives "012".
                        departmentNumber = postCode.Substring(0, 2).PadLeft(3, '0');
                    }
                    DepartmentNumber = departmentNumber;
                }
            }
        }

        public override bool ShouldDisplay()
        {
            // The screen is skipped only for an imported certificate whose imported data has not
            // been modified.
            return !CurrentCertificate.ImportedFromOtherCert ||
                   (CurrentCertificate.ImportedFromOtherCert && CurrentCertificate.ImportedDataModified);
        }

        private bool _isFocusValid;
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                // Holds the previous value so that validation runs only when the value actually
                // changes, while the change notification is always raised.
                var changed = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(nameof(IsFocusValid));
                if (changed != value)
                {
                    this.ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// Adds the European or national selection to the base comparison. A copy of any other type
        /// yields false, even if the base comparison found changes.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            var changesMade = base.HaveChangesBeenMade(copy);

            var vm = copy as DeviceTypeViewModel;
            if (vm == null)
            {
                return false;
            }

            changesMade = changesMade ||
                   NationalOrEuropeanSelection?.Value != vm.NationalOrEuropeanSelection?.Value;

            return changesMade;
        }

        public object Clone()
        {
            // The copy is built through the two-argument constructor, which gives it its own
            // header, footer and choice lists. Initializer assignments run in the order written,
            // so CustomerNotLocatedInDepartment is set before DepartmentNumber and its clearing of
            // the number does not wipe the copied value.
            return new DeviceTypeViewModel(CurrentCertificate, ScreenName)
            {
                CEMarkYear = CEMarkYear,
                Comment = Comment,
                CustomerNotLocatedInDepartment = CustomerNotLocatedInDepartment,
                DepartmentNumber = DepartmentNumber,
                DeviceType = DeviceType,
                Manufacturer = Manufacturer,
                ModelOfIndicator = ModelOfIndicator,
                MtaIdDid = MtaIdDid,
                NationalOrEuropeanSelection = NationalOrEuropeanSelection,
                NotifiedBodyCE = NotifiedBodyCE,
                PlatformModel = PlatformModel,
                SoftwareChecksum = SoftwareChecksum,
                SoftwareVersion = SoftwareVersion,
                TypeApproval = TypeApproval,
                WaterMarkText = WaterMarkText
            };
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            // The header is disposed only on an explicit dispose, and only if it implements
            // IDisposable.
            if (!isDisposing)
            {
                return;
            }

            (Header as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Translation keys used by this screen; Na keys the single entry in NAOptions.
        /// </summary>
        private static class TranslationKeys
        {
            public const string Na = "Na";
        }
    }
}
