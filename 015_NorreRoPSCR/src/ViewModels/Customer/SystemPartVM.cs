/*
 * Base child view model for one system part of a certificate, holding a Name, PartNumber and
 * SerialNumber with change notification. When the parent saves, ParentSaved maps the view model
 * into a new SystemPartBase from the factory and appends it to the certificate's system part list.
 * PartName looks up a label for the part's Name in the translations. IsModelValid reports the
 * state of the root CustomerVM, the same condition the validators use to gate their rules.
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
    public class SystemPartVM : BaseChildVM<IPSCRCertificate, BaseVM<IPSCRCertificate>>
        {
        #region Init

        /// <summary>
        /// Protected so subclasses such as SystemPartTagVM can map themselves into their own model
        /// types.
        /// </summary>
        protected readonly ITypeMapper _mapper;
        /// <summary>
        /// Private, so a subclass that needs the factory must keep its own reference.
        /// </summary>
        private readonly PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory _certificateDataFactory;

        public SystemPartVM (IPSCRCertificate certificate,
                             IProxy proxy,
                             ICertificateNavigation navigation,
                             ILanguageInstance language,
                             string screenName,
                             IDateTimeFormatProvider dateTimeFormatProvider,
                             ITypeMapper mapper,
                             ICertificateDataFactory certificateDataFactory,
                             BaseVM<IPSCRCertificate> parentVm) : base (certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
            {
            _mapper             = mapper;
            _certificateDataFactory = certificateDataFactory;
            }

        public override void InitializeViewModel ()
            {
            }

        /// <summary>
        /// Appends one SystemPartBase per call to SystemDefinitionData.SystemParts. Subclasses that
        /// override this without calling base replace this entry with their own type.
        /// </summary>
        protected override void ParentSaved (object sender, SavedEventArgs<IPSCRCertificate> args)
            {
            // The mapper fills the fresh object returned by CreateSystemPart from this view
            // model's properties before it is added.
            CurrentCertificate.SystemDefinitionData.SystemParts.Add (_mapper.Map<SystemPartVM, SystemPartBase> (this, _certificateDataFactory.CreateSystemPart ()));
            }

        #endregion

        #region Fields

        private string _name;
        private string _partNumber;
        private string _serialNumber;

        #endregion

        #region Properties

        /// <summary>
        /// Read-only pass-through to the root CustomerVM. It is false when the root is not a
        /// CustomerVM or is null.
        /// </summary>
        public bool IsModelValid
            {
            get
                {
                return (GetRootParent () as CustomerVM)?.IsModelValid ?? false;
                }
            }

        public string PartName
            {
            // The key is "Label_" followed by Name, so a Name of "Pump" looks up "Label_Pump". A
            // null Name gives the key "Label_". A missing key yields an empty string instead of
            // throwing.
            get { return Translations.ContainsKey ("Label_" + Name) ? Translations["Label_" + Name] : string.Empty; }
            }

        public string Name
            {
            get
                {
                return _name;
                }
            set
                {
                // Assigning an equal string is ignored, so bindings are only notified on real
                // changes.
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged (() => Name);
                }
            }

        public string PartNumber
            {
            get
                {
                return _partNumber;
                }
            set
                {
                // Same early return as Name: PropertyChanged is raised only when the part number
                // actually changes.
                if (_partNumber == value)
                    return;
                _partNumber = value;
                RaisePropertyChanged (() => PartNumber);
                }
            }

        public string SerialNumber
            {
            get
                {
                return _serialNumber;
                }
            set
                {
                // Equal values return before the field is written, keeping notifications to real
                // changes.
                if (_serialNumber == value)
                    return;
                _serialNumber = value;
                RaisePropertyChanged (() => SerialNumber);
                }
            }

        #endregion
        }
    }
