/*
 * Child view model for a system part that also carries a sensor tag and a firmware/software
 * version, on top of the name, part and serial numbers it inherits from SystemPartVM. Its
 * ParentSaved override replaces the base one. It writes a SystemPartTag, built by the mapper into
 * a fresh object from the factory, into the certificate's system part list.
 */
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Customer
    {
    public class SystemPartTagVM : SystemPartVM
        {
        #region Init

        /// <summary>
        /// Kept here because the base class holds its own copy of the factory in a private field
        /// that this subclass cannot reach.
        /// </summary>
        private readonly PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory _certificateDataFactory;

        public SystemPartTagVM (PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate certificate,
                                IProxy proxy,
                                NorreRo.Core.ICertificateNavigation navigation,
                                ILanguageInstance language,
                                string screenName,
                                IDateTimeFormatProvider dateTimeFormatProvider,
                                PRIRONOR.TypeMapping.ITypeMapper mapper,
                                ICertificateDataFactory certificateDataFactory,
                                BaseVM<IPSCRCertificate> parentVm) : base (certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
            {
            _certificateDataFactory = certificateDataFactory;
            }

        /// <summary>
        /// Does no work when the view model is initialized.
        /// </summary>
        public override void InitializeViewModel ()
            {
            }

        /// <summary>
        /// This override does not call the base version, so each save adds only a SystemPartTag and
        /// no separate SystemPartBase entry.
        /// </summary>
        protected override void ParentSaved (object sender, SavedEventArgs<IPSCRCertificate> args)
            {
            // The mapper copies this view model's values into a new SystemPartTag from the
            // factory, which is then appended. Every call appends one more entry.
            CurrentCertificate.SystemDefinitionData.SystemParts.Add (_mapper.Map<SystemPartTagVM, SystemPartTag> (this, _certificateDataFactory.CreateSystemPartTag ()));
            }

        #endregion

        #region Fields

        private string _sensorTag;
        private string _firmwareSoftwareVersion;

        #endregion

        #region Properties

        public string SensorTag
            {
            get
                {
                return _sensorTag;
                }
            set
                {
                // An unchanged value returns early, so setting the same tag twice raises
                // PropertyChanged only once.
                if (_sensorTag == value)
                    return;
                _sensorTag = value;
                RaisePropertyChanged (() => SensorTag);
                }
            }

        public string FirmwareSoftwareVersion
            {
            get
                {
                return _firmwareSoftwareVersion;
                }
            set
                {
                // Same equality guard as SensorTag: assigning the current value raises no
                // notification.
                if (_firmwareSoftwareVersion == value)
                    return;
                _firmwareSoftwareVersion = value;
                RaisePropertyChanged (() => FirmwareSoftwareVersion);
                }
            }

        #endregion
        }
    }
