/*
 * Holds the initial tests of an XrSc certificate as seven checks, each with an initial condition,
 * an as-left condition and a comment. It copies them to and from the certificate's InitialTests
 * object with AutoMapper. InitializeViewModel loads the stored answers into the view model. Save
 * gives the certificate a number if it has none, then writes the answers back. Each condition is
 * kept in a nullable enum field, while a companion Item property converts between that value and
 * an entry of the PassFailOptions list. Both mapping directions rebuild the static AutoMapper
 * configuration before use, so neither relies on setup done elsewhere.
 */
using AutoMapper;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrSc.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MM = NorreRo.Core.Models;


namespace NorreRo.XrSc.ViewModels
{
    /// <summary>
    /// Screen view model whose state is only the fields below plus what the base class holds; the
    /// certificate itself is reached through CurrentCertificate.
    /// </summary>
    public class InitialTestsViewModel : XrScBaseViewModel
    {
        #region Fields

        /// <summary>
        /// A null condition means the check has not been answered yet; the matching Item property
        /// then returns null as well.
        /// </summary>
        private PassFailOptions? _documentationInitialCondition;
        private PassFailOptions? _cabinetInitialCondition;
        private PassFailOptions? _backgroundRadiationReadingInitialCondition;
        private PassFailOptions? _documentationAsLeftCondition;
        private PassFailOptions? _cabinetAsLeftCondition;
        private PassFailOptions? _backgroundRadiationReadingAsLeftCondition;
        /// <summary>
        /// Free-text comments, one per check, shared by that check's initial and as-left answers.
        /// </summary>
        private string _documentationComments;
        private string _cabinetComments;
        private string _backgroundRadiationReadingComments;
        private PassFailOptions? _safetyInterlockInitialCondition;
        private PassFailOptions? _alarmAndBeaconOperationInitialCondition;
        private PassFailOptions? _radiationLevelsInitialCondition;
        private PassFailOptions? _runningStatusInitialCondition;
        private PassFailOptions? _safetyInterlockAsLeftCondition;
        private PassFailOptions? _alarmAndBeaconOperationAsLeftCondition;
        private PassFailOptions? _radiationLevelsAsLeftCondition;
        private PassFailOptions? _runningStatusAsLeftCondition;
        private string _safetyInterlockComments;
        private string _alarmAndBeaconOperationComments;
        private string _radiationLevelsComments;
        private string _runningStatusComments;
        /// <summary>
        /// Null until UtilitiesWrapper is first read, then holds the resolved instance for the rest
        /// of this view model's life.
        /// </summary>
        private IDsmUtilitiesWrapper _utilitiesWrapper;

        #endregion //Fields

        /// <summary>
        /// Resolved from Proxy.Current on first use only, so the registration must exist by the
        /// time a save needs to build a certificate number; later reads reuse the cached instance.
        /// </summary>
        private IDsmUtilitiesWrapper UtilitiesWrapper
        {
            get { return _utilitiesWrapper ?? (_utilitiesWrapper = Proxy.Current.Get<IDsmUtilitiesWrapper>()); }
        }

        #region Constructor
        /// <summary>
        /// The header receives the screen name as well as this view model; the footer receives only
        /// this view model.
        /// </summary>
        public InitialTestsViewModel(IXrScCertificate certificate, string screenName) : base(certificate, screenName)
        {
            this.Header = new XrScCertificateHeaderViewModel(this, screenName);
            this.Footer = new XrScGenericFooterViewModel(this);
        }

        #endregion //Constructor

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The answers stored in the certificate (a resumed one's) are shown again, so that the
            // next save keeps them.
            InitializeAutoMapper();
            // Mapping onto this goes through the public setters, so each condition assignment also
            // raises the change notice for its Item property and bound controls refresh.
            Mapper.Map(this.CurrentCertificate.InitialTests, this);
        }

        /// <summary>
        /// Runs base.Save first, then assigns the number if needed, and only then copies the
        /// answers, so InitialTests is updated after the number is in place.
        /// </summary>
        protected override void Save()
        {
            base.Save();
            // A number is given only once, on the first save, as XrPv's pre-test screen gives its
            // own: user name, counter padded to three digits, date as MMddyy and the document type
            // code. The certificate is saved and queued under that number.
            if (CurrentCertificate.CertificateId == null)
            {
                // The 000 format pads the counter to at least three digits without cutting it: 7
                // gives 007, 42 gives 042, 1234 stays 1234. MMddyy adds six digits for month, day
                // and two-digit year.
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2:MMddyy}-{3}", UtilitiesWrapper.GetDsmUserName(),
                    CertificateCounterAccess.GetCounter(), DateTime.Now, CurrentCertificate.DocumentTypeCode);
                // The counter is read before it is raised, so this certificate uses the current
                // value and the next certificate gets the next one.
                CertificateCounterAccess.IncrementCounter();
            }
            InitializeAutoMapper();
            // Maps into the existing InitialTests object rather than replacing it; only members
            // whose names match on both types are copied.
            Mapper.Map(this, this.CurrentCertificate.InitialTests);
        }

        /// <summary>
        /// Clears the static Mapper and registers just this one type pair, so any map configured
        /// earlier on the static Mapper is gone once this returns.
        /// </summary>
        private void InitializeAutoMapper()
        {
            // AutoMapper 8 refuses a second Initialize until the static configuration is reset.
            Mapper.Reset();
            Mapper.Initialize(cfg =>
            {
                // ReverseMap also registers the InitialTests-to-view-model direction, which
                // InitializeViewModel loads through; Save maps view model to certificate.
                cfg.CreateMap<InitialTestsViewModel, InitialTests>().ReverseMap();
            });
        }

        #region IErrors Methods


        /// <summary>
        /// Nothing to push to the parent: this screen reports no errors of its own.
        /// </summary>
        public override void UpdateParentErrors()
        {

        }

        /// <summary>
        /// Likewise reports no messages to the parent.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Returns an empty sequence, never null, so callers can enumerate it without a check.
        /// </summary>
        public override IEnumerable<MM.Message> GetChildMessages()
        {
            return Enumerable.Empty<MM.Message>();
        }

        #endregion //IErrors Methods
        /// <summary>
        /// Marks every pass/fail answer as Pass by setting each Item property through reflection
        /// instead of naming the fourteen properties one by one.
        /// </summary>
        private void PassAll()
        {
            // GetType returns the runtime type, so public properties added by a subclass are
            // included as well.
            PropertyInfo[] props = this.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                // Matches only the Item properties; the nullable condition properties and the
                // comment strings are skipped. Each SetValue runs the Item setter, which stores
                // the value and raises the notice. First throws InvalidOperationException if the
                // list holds no Pass entry. The enum is written with its full namespace because a
                // bare PassFailOptions here would bind to the list member used on the same line.
                if (prop.PropertyType == typeof(EnumListItem<PassFailOptions>))
                    prop.SetValue(this, this.PassFailOptions.First(pfo => pfo.Value == PRIRONOR.Certificates.XrSc.Models.PassFailOptions.Pass), null);
            }
        }

        #region Enum Helper Methods
        /// <summary>
        /// Turns a stored condition into the list entry a control can show: null for no answer, and
        /// also null when the list has no entry with that value, since FirstOrDefault is used.
        /// </summary>
        private EnumListItem<PassFailOptions> GetItemFromValue(PassFailOptions? option)
        {
            return option != null ? this.PassFailOptions.FirstOrDefault(y => y.Value == option) : null;
        }

        /// <summary>
        /// Inverse of GetItemFromValue: a cleared selection (null item) becomes a null condition,
        /// meaning the check is unanswered again.
        /// </summary>
        private PassFailOptions? GetValueFromItem(EnumListItem<PassFailOptions> item)
        {
            return item != null ? item.Value : (PassFailOptions?)null;
        }
        #endregion

        #region Composite Properties

        /// <summary>
        /// Every condition property follows this pattern: the setter stores the value and raises
        /// PropertyChanged for the Item property, not for itself. There is no equality check, so
        /// assigning the same value still raises the event.
        /// </summary>
        public PassFailOptions? DocumentationInitialCondition
        {
            get { return _documentationInitialCondition; }
            set
            {
                _documentationInitialCondition = value;
                RaisePropertyChanged(() => this.DocumentationInitialConditionItem);
            }
        }
        /// <summary>
        /// The setter routes through the condition setter, so both kinds of assignment write the
        /// same field and raise the same notice; the getter always recomputes the entry from the
        /// field.
        /// </summary>
        public EnumListItem<PassFailOptions> DocumentationInitialConditionItem
        {
            get { return GetItemFromValue(_documentationInitialCondition); }
            set { this.DocumentationInitialCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? CabinetInitialCondition
        {
            get { return _cabinetInitialCondition; }
            set
            {
                _cabinetInitialCondition = value;
                RaisePropertyChanged(() => this.CabinetInitialConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> CabinetInitialConditionItem
        {
            get { return GetItemFromValue(_cabinetInitialCondition); }
            set { this.CabinetInitialCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? BackgroundRadiationReadingInitialCondition
        {
            get { return _backgroundRadiationReadingInitialCondition; }
            set
            {
                _backgroundRadiationReadingInitialCondition = value;
                RaisePropertyChanged(() => this.BackgroundRadiationReadingInitialConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> BackgroundRadiationReadingInitialConditionItem
        {
            get { return GetItemFromValue(_backgroundRadiationReadingInitialCondition); }
            set { this.BackgroundRadiationReadingInitialCondition = GetValueFromItem(value); }
        }
        /// <summary>
        /// As-left answers are kept in fields separate from the initial ones, so a check can pass
        /// at first and fail as left, or the reverse.
        /// </summary>
        public PassFailOptions? DocumentationAsLeftCondition
        {
            get { return _documentationAsLeftCondition; }
            set
            {
                _documentationAsLeftCondition = value;
                RaisePropertyChanged(() => this.DocumentationAsLeftConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> DocumentationAsLeftConditionItem
        {
            get { return GetItemFromValue(_documentationAsLeftCondition); }
            set { this.DocumentationAsLeftCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? CabinetAsLeftCondition
        {
            get { return _cabinetAsLeftCondition; }
            set
            {
                _cabinetAsLeftCondition = value;
                RaisePropertyChanged(() => this.CabinetAsLeftConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> CabinetAsLeftConditionItem
        {
            get { return GetItemFromValue(_cabinetAsLeftCondition); }
            set { this.CabinetAsLeftCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? BackgroundRadiationReadingAsLeftCondition
        {
            get { return _backgroundRadiationReadingAsLeftCondition; }
            set
            {
                _backgroundRadiationReadingAsLeftCondition = value;
                RaisePropertyChanged(() => this.BackgroundRadiationReadingAsLeftConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> BackgroundRadiationReadingAsLeftConditionItem
        {
            get { return GetItemFromValue(_backgroundRadiationReadingAsLeftCondition); }
            set { this.BackgroundRadiationReadingAsLeftCondition = GetValueFromItem(value); }
        }
        /// <summary>
        /// Comment properties differ from the conditions: they raise the change notice for
        /// themselves, since they have no Item companion.
        /// </summary>
        public string DocumentationComments
        {
            get { return _documentationComments; }
            set
            {
                _documentationComments = value;
                RaisePropertyChanged(() => this.DocumentationComments);
            }
        }
        public string CabinetComments
        {
            get { return _cabinetComments; }
            set
            {
                _cabinetComments = value;
                RaisePropertyChanged(() => this.CabinetComments);
            }
        }
        public string BackgroundRadiationReadingComments
        {
            get { return _backgroundRadiationReadingComments; }
            set
            {
                _backgroundRadiationReadingComments = value;
                RaisePropertyChanged(() => this.BackgroundRadiationReadingComments);
            }
        }
        /// <summary>
        /// The four checks from here on repeat the condition and Item pair pattern of the first
        /// three, with their initial answers listed first.
        /// </summary>
        public PassFailOptions? SafetyInterlockInitialCondition
        {
            get { return _safetyInterlockInitialCondition; }
            set
            {
                _safetyInterlockInitialCondition = value;
                RaisePropertyChanged(() => this.SafetyInterlockInitialConditionItem);
            }
        }
        /// <summary>
        /// Like every Item property, this is what PassAll sets, and it is read back through
        /// GetItemFromValue on each access.
        /// </summary>
        public EnumListItem<PassFailOptions> SafetyInterlockInitialConditionItem
        {
            get { return GetItemFromValue(_safetyInterlockInitialCondition); }
            set { this.SafetyInterlockInitialCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? AlarmAndBeaconOperationInitialCondition
        {
            get { return _alarmAndBeaconOperationInitialCondition; }
            set
            {
                _alarmAndBeaconOperationInitialCondition = value;
                RaisePropertyChanged(() => this.AlarmAndBeaconOperationInitialConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> AlarmAndBeaconOperationInitialConditionItem
        {
            get { return GetItemFromValue(_alarmAndBeaconOperationInitialCondition); }
            set { this.AlarmAndBeaconOperationInitialCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? RadiationLevelsInitialCondition
        {
            get { return _radiationLevelsInitialCondition; }
            set
            {
                _radiationLevelsInitialCondition = value;
                RaisePropertyChanged(() => this.RadiationLevelsInitialConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> RadiationLevelsInitialConditionItem
        {
            get { return GetItemFromValue(_radiationLevelsInitialCondition); }
            set { this.RadiationLevelsInitialCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? RunningStatusInitialCondition
        {
            get { return _runningStatusInitialCondition; }
            set
            {
                _runningStatusInitialCondition = value;
                RaisePropertyChanged(() => this.RunningStatusInitialConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> RunningStatusInitialConditionItem
        {
            get { return GetItemFromValue(_runningStatusInitialCondition); }
            set { this.RunningStatusInitialCondition = GetValueFromItem(value); }
        }
        /// <summary>
        /// As-left answers for the same four checks; each field is read and written only through
        /// its own pair of properties.
        /// </summary>
        public PassFailOptions? SafetyInterlockAsLeftCondition
        {
            get { return _safetyInterlockAsLeftCondition; }
            set
            {
                _safetyInterlockAsLeftCondition = value;
                RaisePropertyChanged(() => this.SafetyInterlockAsLeftConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> SafetyInterlockAsLeftConditionItem
        {
            get { return GetItemFromValue(_safetyInterlockAsLeftCondition); }
            set { this.SafetyInterlockAsLeftCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? AlarmAndBeaconOperationAsLeftCondition
        {
            get { return _alarmAndBeaconOperationAsLeftCondition; }
            set
            {
                _alarmAndBeaconOperationAsLeftCondition = value;
                RaisePropertyChanged(() => this.AlarmAndBeaconOperationAsLeftConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> AlarmAndBeaconOperationAsLeftConditionItem
        {
            get { return GetItemFromValue(_alarmAndBeaconOperationAsLeftCondition); }
            set { this.AlarmAndBeaconOperationAsLeftCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? RadiationLevelsAsLeftCondition
        {
            get { return _radiationLevelsAsLeftCondition; }
            set
            {
                _radiationLevelsAsLeftCondition = value;
                RaisePropertyChanged(() => this.RadiationLevelsAsLeftConditionItem);
            }
        }
        public EnumListItem<PassFailOptions> RadiationLevelsAsLeftConditionItem
        {
            get { return GetItemFromValue(_radiationLevelsAsLeftCondition); }
            set { this.RadiationLevelsAsLeftCondition = GetValueFromItem(value); }
        }
        public PassFailOptions? RunningStatusAsLeftCondition
        {
            get { return _runningStatusAsLeftCondition; }
            set
            {
                _runningStatusAsLeftCondition = value;
                RaisePropertyChanged(() => this.RunningStatusAsLeftConditionItem);
            }
        }
        /// <summary>
        /// Last Item property of the class; the fourteenth that PassAll finds by type.
        /// </summary>
        public EnumListItem<PassFailOptions> RunningStatusAsLeftConditionItem
        {
            get { return GetItemFromValue(_runningStatusAsLeftCondition); }
            set { this.RunningStatusAsLeftCondition = GetValueFromItem(value); }
        }
        /// <summary>
        /// Comments for the last four checks; like the first three, PassAll leaves them unchanged.
        /// </summary>
        public string SafetyInterlockComments
        {
            get { return _safetyInterlockComments; }
            set
            {
                _safetyInterlockComments = value;
                RaisePropertyChanged(() => this.SafetyInterlockComments);
            }
        }
        public string AlarmAndBeaconOperationComments
        {
            get { return _alarmAndBeaconOperationComments; }
            set
            {
                _alarmAndBeaconOperationComments = value;
                RaisePropertyChanged(() => this.AlarmAndBeaconOperationComments);
            }
        }
        public string RadiationLevelsComments
        {
            get { return _radiationLevelsComments; }
            set
            {
                _radiationLevelsComments = value;
                RaisePropertyChanged(() => this.RadiationLevelsComments);
            }
        }
        /// <summary>
        /// Last of the seven comment strings; null until the user types text or InitializeViewModel
        /// loads a stored value.
        /// </summary>
        public string RunningStatusComments
        {
            get { return _runningStatusComments; }
            set
            {
                _runningStatusComments = value;
                RaisePropertyChanged(() => this.RunningStatusComments);
            }
        }
        #endregion //Composite Properties
    }
}
