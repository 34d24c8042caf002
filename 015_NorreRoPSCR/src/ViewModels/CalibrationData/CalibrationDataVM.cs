/*
 * Drives the calibration data screen of a certificate: the device model decides whether the screen
 * is shown, a child view model built by a factory supplies validity and messages, and the type
 * mapper fills this view model from the certificate. Leaving the screen asks the certificate's
 * specification to check this view model for changes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.CalibrationData
{
    public class CalibrationDataVM : BaseVM<IPSCRCertificate>
    {
        private readonly IScreenChildFactory _screenChildFactory;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Compared with the upper-cased device model, so "2301na" becomes "2301NA" and the screen
        /// is shown.
        /// </summary>
        private static ReadOnlyCollection<string> AvailableDevices = new System.Collections.Generic.List<string> { "2300NA", "2301NA", "2800SI", "3000CS" }.AsReadOnly();

        public CalibrationDataVM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _screenChildFactory = screenChildFactory;
            // Registered on OnMovingNext so that the specification's change check receives this
            // view model.
            OnMovingNext += () =>
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
            // The factory gets this instance as parent while _mapper is still unassigned; the
            // mapper is first used in InitializeViewModel.
            CalibrationData = _screenChildFactory.CreateCalibrationData(this);
            _mapper = mapper;
        }

        public override bool ShouldDisplay()
        {
            return AvailableDevices.Contains(CurrentCertificate.Device.Model.ToUpper());
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            CalibrationData?.InitializeViewModel();
            // Mapping runs after the child is initialized and copies the certificate's
            // CalibrationData onto this view model.
            _mapper.Map<CalibrationDataBase, CalibrationDataVM>(CurrentCertificate.CalibrationData, this);
        }

        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            var baseMessages = Enumerable.Empty<Message>();
            var childMessages = CalibrationData?.Messages;
            // The union with an empty sequence leaves only the child's messages, with duplicates
            // removed; a null child yields none.
            return baseMessages.Union(childMessages ?? Enumerable.Empty<Message>());
        }

        public override bool IsValid
        {
            // A null child counts as valid, so the base rules alone decide.
            get { return base.IsValid && (CalibrationData?.IsValid ?? true); }
        }

        private BaseVM<IPSCRCertificate> _calibrationData;

        public BaseVM<IPSCRCertificate> CalibrationData
        {
            get { return _calibrationData; }

            set
            {
                // Assigning the same instance again raises no change notification.
                if (ReferenceEquals(_calibrationData, value))
                    return;

                _calibrationData = value;
                RaisePropertyChanged(() => CalibrationData);
            }
        }
    }

    public class CalibrationDataVMValidator : MiraCalBaseValidator<CalibrationDataVM>
    {
        public CalibrationDataVMValidator()
        {
        }
    }
}
