/*
 * Builds the header above a dimensioning certificate screen from the current certificate's device
 * data, copied once in the constructor. Conveyor speed is truncated to nine decimals and, like the
 * conveyor unit, falls back to the translated NA text when it is missing. The Option label is
 * derived from a stored option snapshot inside TranslationsUpdated; UpdateCurrentlyPerformedOption
 * replaces the snapshot and reruns that handler so the label changes. The test option is hidden on
 * setup screens.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using System.Windows;

namespace NorreRo.Dimensioning.ViewModel
{
    public class DimensioningCertificateHeaderViewModel : GenericHeaderViewModel<DimensioningCertificate>
    {
        #region Fields

        private const int TruncateToNumberOfDecimals = 9;

        private readonly double? conveyorSpeed;

        private readonly string conveyorUnitOfMeasure;

        private readonly bool isSetupScreen;

        private Options optionSnapshot;

        private string option;

        #endregion Fields

        #region Constructor

        /// <summary> A header for the option the certificate is in now. </summary>
        public DimensioningCertificateHeaderViewModel(MiraCalBaseViewModel<DimensioningCertificate> viewModel, string screenName, bool isSetupScreen = false)
            : this(viewModel, screenName, isSetupScreen, viewModel.CurrentCertificate.CurrentOption)
        {
        }

        /// <summary>
        /// Device values are read once here, so later changes to the certificate's device are not
        /// shown. Only the option snapshot is stored; the Option label is set by
        /// TranslationsUpdated.
        /// </summary>
        public DimensioningCertificateHeaderViewModel(MiraCalBaseViewModel<DimensioningCertificate> viewModel, string screenName, bool isSetupScreen, Options forOption)
            : base(viewModel, screenName)
        {
            this.isSetupScreen = isSetupScreen;

            Model = viewModel.CurrentCertificate.Device.Model;
            SerialNumber = viewModel.CurrentCertificate.Device.SerialNumber;
            UnitOfMeasure = viewModel.CurrentCertificate.Device.Configuration.UnitOfMeasure;

            MaxObjectDimension = viewModel.CurrentCertificate.Device.Configuration.MaxObjectSize;
            MinObjectDimension = viewModel.CurrentCertificate.Device.Configuration.MinObjectSize;
            Readability = viewModel.CurrentCertificate.Device.Configuration.Readability;

            conveyorSpeed = viewModel.CurrentCertificate.Device.Configuration.MaxConveyorSpeed;
            conveyorUnitOfMeasure = viewModel.CurrentCertificate.Device.Configuration.ConveyorSpeedUnitOfMeasure;

            optionSnapshot = forOption;

            CertificateId = viewModel.CurrentCertificate.CertificateId;
        }

        #endregion Constructor

        #region Public Properties

        public string CertificateId { get; private set; }

        /// <summary>
        /// A null speed shows the NA translation instead of a number, and the text is rebuilt
        /// whenever translations change.
        /// </summary>
        public string ConveyorSpeed => conveyorSpeed?.Truncate(TruncateToNumberOfDecimals).ToString() ?? Translations["NA"];

        /// <summary>
        /// Whitespace-only units are treated like missing ones.
        /// </summary>
        public string ConveyorUnitOfMeasure => string.IsNullOrWhiteSpace(conveyorUnitOfMeasure) ? Translations["NA"] : conveyorUnitOfMeasure;

        public Dimension MaxObjectDimension { get; }

        public Dimension MinObjectDimension { get; }

        public string Model { get; }

        public string Option
        {
            get => option;
            set
            {
                option = value;
                RaisePropertyChanged(nameof(Option));
            }
        }

        public Dimension Readability { get; }

        public string SerialNumber { get; }

        /// <summary>
        /// Hidden keeps the element's layout space on setup screens, unlike Collapsed.
        /// </summary>
        public Visibility TestOptionVisibility => isSetupScreen ? Visibility.Hidden : Visibility.Visible;

        public string UnitOfMeasure { get; }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Speed and unit are raised again because their fallback text depends on the current
        /// translations. AdjustedTo shares the AsLeft label, and any other option leaves Option at
        /// its previous value.
        /// </summary>
        protected override void TranslationsUpdated(object sender, System.EventArgs e)
        {
            base.TranslationsUpdated(sender, e);

            RaisePropertyChanged(nameof(ConveyorSpeed));
            RaisePropertyChanged(nameof(ConveyorUnitOfMeasure));

            switch (optionSnapshot)
            {
                case Options.AsFound:
                    Option = Translations["AsFound"];
                    break;

                case Options.AsLeft:
                case Options.AdjustedTo:
                    Option = Translations["AsLeft"];
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reuses the translation handler to relabel Option for the new snapshot.
        /// </summary>
        public void UpdateCurrentlyPerformedOption(Options currentOption)
        {
            optionSnapshot = currentOption;

            TranslationsUpdated(this, System.EventArgs.Empty);
        }

        #endregion Methods
    }
}
