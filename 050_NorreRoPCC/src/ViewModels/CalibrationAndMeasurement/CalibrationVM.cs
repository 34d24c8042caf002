/*
 * Hosts a calibration screen for a PCC certificate and hands the screen's content to a display
 * model that a factory builds from the certificate, screen name and display option. On entry the
 * display model is notified. When the certificate was resumed, InitializeViewModel loads the
 * stored as-found or as-left calibration into the display model, and Save writes the model's
 * calibration back to the matching certificate property. Validity and child messages are taken
 * from the display model, and moving to the next screen asks the certificate's specification to
 * verify changes.
 */
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement
{
    public class CalibrationVM : BaseVM<IPCCCertificate>
    {
        public ICalibrationDisplayModel DisplayModel { get; }

        /// <summary>
        /// A missing display model makes the screen invalid, because null == true is false.
        /// </summary>
        public override bool IsValid => base.IsValid && (DisplayModel?.IsValid == true);

        #region Constructor

        public CalibrationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ICalibrationDisplayModelFactory calibrationDisplayModelFactory, Options displayOption) :
            base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // The factory receives this instance as the parent, so the display model exists before
            // the event handlers, header and footer below are attached.
            DisplayModel = calibrationDisplayModelFactory.CreateDisplayModel(certificate, screenName, displayOption, this);

            OnMovingNext += () =>
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };
            Header = new HeaderVM(this, ScreenName);
            OnEntering += () => DisplayModel?.OnEnter();

            Footer = new FooterVM(this);
        }


        #endregion Constructor
        #region MiraCalBaseViewModel implementation

        public override System.Collections.Generic.IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return DisplayModel?.Messages ?? Enumerable.Empty<NorreRo.Core.Models.Message>();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var certificate = CurrentCertificate;
            // New certificates keep the display model's defaults; only resumed ones reload saved
            // data.
            if (!certificate.IsResumed || DisplayModel == null) return;

            // Any option other than AsFound reads the as-left calibration here, while Save below
            // writes only for AsFound and AsLeft.
            if (StoredOption == Options.AsFound)
            {
                if (CurrentCertificate.CalibrationAsFound != null)
                {
                    DisplayModel.Resume(CurrentCertificate.CalibrationAsFound);
                }
            }
            else
            {
                if (CurrentCertificate.CalibrationAsLeft != null)
                {
                    DisplayModel.Resume(CurrentCertificate.CalibrationAsLeft);
                }
            }
        }

        public override bool ShouldDisplay()
        {
            // With no display model the screen is skipped, as the conductivity screen is.
            return DisplayModel != null;
        }

        protected override void Save()
        {
            var calibration = DisplayModel?.GetCalibration();
            // A null display model or a null calibration leaves both certificate properties
            // untouched.
            if (calibration == null) return;

            switch (StoredOption)
            {
                case Options.AsFound:
                    CurrentCertificate.CalibrationAsFound = calibration;
                    break;
                case Options.AsLeft:
                    CurrentCertificate.CalibrationAsLeft = calibration;
                    break;
            }
        }

        #endregion MiraCalBaseViewModel implementation
    }
}
