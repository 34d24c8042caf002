/*
 * Holds the editable system-definition fields for a 5000TOCe certificate as a child of the
 * customer view model, and raises change notifications so bound controls refresh.
 * InitializeViewModel fills the fields either from data saved on a resumed certificate or from the
 * certificate's specification, and stamps a fresh test date on new certificates. When the parent
 * saves, ParentSaved maps the current field values onto a new model from the factory and stores it
 * back on the certificate. InitializeViewModel and the save path are therefore the two ends of one
 * round trip through the type mapper.
 */
using System;
using System.Linq.Expressions;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TypeMapping;

namespace NorreRo.SSTR.ViewModels.Customer
{
    public class SystemDefinition5000TOCeVM : SSTRBaseChildVM<CustomerVM>
    {
        /// <summary>
        /// In the code shown, this is used only in ParentSaved, to create the empty model that the
        /// view model's values are copied into.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        public SystemDefinition5000TOCeVM(ISSTRCertificate certificate,
          IProxy proxy, ICertificateNavigation navigation,
          ILanguageInstance language, string screenName,
          IDateTimeFormatProvider dateTimeFormatProvider,
          ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, CustomerVM parentVm)
            : base(certificate,proxy,navigation,language,screenName,dateTimeFormatProvider,mapper, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // A resumed certificate restores the values saved earlier, including its stored
            // DateOfTest, which is not replaced with the current time.
            if (CurrentCertificate.IsResumed)
            {
                _mapper.Map<SystemDefinitionBase, SystemDefinition5000TOCeVM>
                    (CurrentCertificate.SystemDefinitionData, this);
            }
            else
            {
                // For a new certificate, values are prefilled from the specification only when it
                // is marked for use and its system definition is the 5000TOCe type. The as-cast
                // yields null for any other type, which leaves the fields unset.
                if (CurrentCertificate.Specification.ShouldUse)
                {
                    var systemDefin = CurrentCertificate.Specification.SystemDefinition as SystemDefinition5000TOCe;

                    if (systemDefin != null)
                    {
                        _mapper.Map<SystemDefinition5000TOCe, SystemDefinition5000TOCeVM>(systemDefin, this);
                        // Comments mapped from the specification are cleared, so a new certificate
                        // starts with no comment text.
                        Comments = null;
                    }
                }
                // Each new certificate gets the current local clock time, marked Unspecified so it
                // carries no Local kind. This runs whether or not the specification was used.
                DateOfTest = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);             
            }
        }

        protected override void ParentSaved(object sender, SavedEventArgs args)
        {
            base.ParentSaved(sender, args);
            // The mapper copies into a fresh factory instance rather than into the existing
            // SystemDefinitionData, and the result replaces that property on the certificate.
            SystemDefinition5000TOCe systemDefin = _certificateDataFactory.CreateSystemDefinitionFor5000TOCe();
            CurrentCertificate.SystemDefinitionData = _mapper.Map<SystemDefinition5000TOCeVM, SystemDefinition5000TOCe>(this, systemDefin);
        }


        private DateTime? _dateOfTest;
        public DateTime? DateOfTest
        {
            get
            {
                return _dateOfTest;
            }
            set
            {
                // Assigning an equal value raises no notification. DateTime? equality compares
                // ticks, so a change of Kind alone is ignored.
                if (_dateOfTest != value)
                {
                    _dateOfTest = value;
                    RaisePropertyChanged(() => DateOfTest);
                }
            }
        }

        private string _tocSensorSerialNo;
        public string TOCSensorSerialNo
        {
            get
            {
                return _tocSensorSerialNo;
            }
            set
            {
                if (_tocSensorSerialNo != value)
                {
                    _tocSensorSerialNo = value;
                    RaisePropertyChanged(() => TOCSensorSerialNo);
                }
            }
        }

        private string _comments;
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                if (_comments != value)
                {
                    _comments = value;                    
                    // The setter raises a change for CommentsLength, so the derived count text is
                    // re-read after each edit.
                    RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        public string CommentsLength
        {
            get
            {
                // Formats the current comment length against the 500-character cap: 42 characters
                // give "42/500", and a null or empty comment gives "0/500" because the guard
                // avoids reading Length.
                return string.Format("{0}/{1}", Comments.IsNotNullOrEmpty()? Comments.Length:0, 500);
            }
        }

        /// <summary>
        /// The 770MAX properties below follow the same compare-then-notify pattern as DateOfTest,
        /// so a mapper or binding that writes an unchanged value fires no event.
        /// </summary>
        private string _modelNo770MAX;
        public string ModelNo770MAX
        {
            get
            {
                return _modelNo770MAX;
            }
            set
            {
                if (_modelNo770MAX != value)
                {
                    _modelNo770MAX = value;
                    RaisePropertyChanged(() => ModelNo770MAX);
                }
            }
        }

        private string _serialNo770MAX;
        public string SerialNo770MAX
        {
            get
            {
                return _serialNo770MAX;
            }
            set
            {
                if (_serialNo770MAX != value)
                {
                    _serialNo770MAX = value;
                    RaisePropertyChanged(() => SerialNo770MAX);
                }
            }
        }

        private string _mainProgram770MAX;
        public string MainProgram770MAX
        {
            get
            {
                return _mainProgram770MAX;
            }
            set
            {
                if (_mainProgram770MAX != value)
                {
                    _mainProgram770MAX = value;
                    RaisePropertyChanged(() => MainProgram770MAX);
                }
            }
        }

        private string _measurements770MAX;
        public string Measurements770MAX
        {
            get
            {
                return _measurements770MAX;
            }
            set
            {
                if (_measurements770MAX != value)
                {
                    _measurements770MAX = value;
                    RaisePropertyChanged(() => Measurements770MAX);
                }
            }
        }

        private string _displayRev770MAX;
        public string DisplayRev770MAX
        {
            get
            {
                return _displayRev770MAX;
            }
            set
            {
                if (_displayRev770MAX != value)
                {
                    _displayRev770MAX = value;
                    RaisePropertyChanged(() => DisplayRev770MAX);
                }
            }
        }

        private string _options1_770MAX;
        public string Options1_770MAX
        {
            get
            {
                return _options1_770MAX;
            }
            set
            {
                if (_options1_770MAX != value)
                {
                    _options1_770MAX = value;
                    RaisePropertyChanged(() => Options1_770MAX);
                }
            }
        }

        private string _options2_770MAX;
        public string Options2_770MAX
        {
            get
            {
                return _options2_770MAX;
            }
            set
            {
                if (_options2_770MAX != value)
                {
                    _options2_770MAX = value;
                    RaisePropertyChanged(() => Options2_770MAX);
                }
            }
        }

        private string _tocRev;
        /// <summary>
        /// TOCRev uses the same guarded setter. A property added here should pass its own name to
        /// RaisePropertyChanged so that bindings refresh.
        /// </summary>
        public string TOCRev
        {
            get
            {
                return _tocRev;
            }
            set
            {
                if (_tocRev != value)
                {
                    _tocRev = value;
                    RaisePropertyChanged(() => TOCRev);
                }
            }
        }
    }
}
