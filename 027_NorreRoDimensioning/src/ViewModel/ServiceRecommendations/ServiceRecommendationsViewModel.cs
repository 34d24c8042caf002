namespace NorreRo.Dimensioning.ViewModel.ServiceRecommendations
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.DIM.Models;

    using NorreRo.Core.ViewModels;
    using NorreRo.Dimensioning.ViewModel;

    /// <summary>
    /// The service recommendations view model.
    /// </summary>
    public class ServiceRecommendationsViewModel : DimensioningBaseTestViewModel
    {
        #region Fields
        /// <summary>
        /// The barcode reader status option.
        /// </summary>
        private GoodRepairReplaceNaOption? barcodeReader;

        /// <summary>
        /// The cables status option.
        /// </summary>
        private GoodRepairReplaceNaOption? cables;

        /// <summary>
        /// The conveyor belt status option.
        /// </summary>
        private GoodRepairReplaceNaOption? conveyorBelt;

        /// <summary>
        /// The conveyor rollers status option.
        /// </summary>
        private GoodRepairReplaceNaOption? conveyorRollers;

        /// <summary>
        /// The dimensioner status option.
        /// </summary>
        private GoodRepairReplaceNaOption? dimensioner;

        /// <summary>
        /// The emergency stop status option.
        /// </summary>
        private GoodRepairReplaceNaOption? emergencyStop;

        /// <summary>
        /// The indicator status option.
        /// </summary>
        private GoodRepairReplaceNaOption? indicator;

        /// <summary>
        /// The increase preventive visit frequency option.
        /// </summary>
        private YesNoNaOption? increasePmVisitsFrequency;

        /// <summary>
        /// The measuring surface status option.
        /// </summary>
        private GoodRepairReplaceNaOption? measuringSurface;

        /// <summary>
        /// The camera status
        /// </summary>
        private GoodRepairReplaceNaOption? camera;

        /// <summary>
        /// The perform comprehensive preventive maintenance option.
        /// </summary>
        private YesNoNaOption? performComprehensivePm;

        /// <summary>
        /// The perform mid re certification option.
        /// </summary>
        private YesNoNaOption? performMidReCertification;

        /// <summary>
        /// The perform software update option.
        /// </summary>
        private YesNoNaOption? performSoftwareUpdate;

        /// <summary>
        /// The perform system calibration option.
        /// </summary>
        private YesNoNaOption? performSystemCalibration;

        /// <summary>
        /// The photo eye status option.
        /// </summary>
        private GoodRepairReplaceNaOption? photoEye;

        /// <summary>
        /// The scale status option.
        /// </summary>
        private GoodRepairReplaceNaOption? scale;

        /// <summary>
        /// The support structure status option.
        /// </summary>
        private GoodRepairReplaceNaOption? supportStructure;

        /// <summary>
        /// The visit frequency option.
        /// </summary>
        private VisitFrequencyOption? visitFrequency;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRecommendationsViewModel"/> class.
        /// </summary>
        /// <param name="baseViewModel">The base view model.</param>
        /// <param name="testProcedure">The test procedure.</param>
        private ServiceRecommendationsViewModel(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            PRIRONOR.Certificates.DIM.Models.ServiceRecommendations testProcedure)
            : base(baseViewModel, 1, DimensioningTest.ServiceRecommendations.ToString())
        {
            // The certificate section is kept as the backing store for Restore and Save; the view
            // model's own fields hold the form state until a forward save.
            this.TestProcedure = testProcedure;
            // Each choice list is built from the enum's string values and cast back by key, so the
            // enum keys must convert to the option types; a key with no matching member would
            // still be cast without error.
            this.VisitsCollection = new ObservableCollection<EnumListItem<VisitFrequencyOption>>(
                PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(VisitFrequencyOption))
                    .Select(x => new EnumListItem<VisitFrequencyOption>((VisitFrequencyOption)x.Key, x.Value)));
            // The status list keeps every GoodRepairReplaceNaOption member, including not
            // applicable, unlike the yes/no list.
            this.GoodRepairReplaceCollection = new ObservableCollection<EnumListItem<GoodRepairReplaceNaOption>>(
                PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(GoodRepairReplaceNaOption))
                    .Select(x => new EnumListItem<GoodRepairReplaceNaOption>((GoodRepairReplaceNaOption)x.Key, x.Value)));
            // Not applicable is filtered out of the yes/no choices, so the form can only offer Yes
            // or No, while the stored values and nullable properties still use the full
            // YesNoNaOption type.
            this.YesNoCollection = new ObservableCollection<EnumListItem<YesNoNaOption>>(
                    PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(YesNoNaOption))
                              .Select(x => new EnumListItem<YesNoNaOption>((YesNoNaOption)x.Key, x.Value))
                              .Where(x => x.Value != YesNoNaOption.Na));
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the children.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // This step has no child view models, so a new empty list is returned on every
                // read.
                return Enumerable.Empty<BaseValidatingViewModel>().ToList();
            }
        }

        /// <summary>
        /// Gets the test procedure.
        /// </summary>
        public PRIRONOR.Certificates.DIM.Models.ServiceRecommendations TestProcedure { get; }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the barcode reader.
        /// </summary>
        public GoodRepairReplaceNaOption? BarcodeReader
        {
            get
            {
                return this.barcodeReader;
            }

            set
            {
                this.barcodeReader = value;
                this.RaisePropertyChanged("BarcodeReader");
            }
        }

        /// <summary>
        /// Gets or sets the cables.
        /// </summary>
        public GoodRepairReplaceNaOption? Cables
        {
            get
            {
                return this.cables;
            }

            set
            {
                this.cables = value;
                this.RaisePropertyChanged("Cables");
            }
        }

        /// <summary>
        /// Gets or sets the conveyor belt.
        /// </summary>
        public GoodRepairReplaceNaOption? ConveyorBelt
        {
            get
            {
                return this.conveyorBelt;
            }

            set
            {
                this.conveyorBelt = value;
                this.RaisePropertyChanged("ConveyorBelt");
            }
        }

        /// <summary>
        /// Gets or sets the conveyor rollers.
        /// </summary>
        public GoodRepairReplaceNaOption? ConveyorRollers
        {
            get
            {
                return this.conveyorRollers;
            }

            set
            {
                this.conveyorRollers = value;
                this.RaisePropertyChanged("ConveyorRollers");
            }
        }

        /// <summary>
        /// Gets or sets the dimensioner.
        /// </summary>
        public GoodRepairReplaceNaOption? Dimensioner
        {
            get
            {
                return this.dimensioner;
            }

            set
            {
                this.dimensioner = value;
                this.RaisePropertyChanged("Dimensioner");
            }
        }

        /// <summary>
        /// Gets or sets the emergency stop.
        /// </summary>
        public GoodRepairReplaceNaOption? EmergencyStop
        {
            get
            {
                return this.emergencyStop;
            }

            set
            {
                this.emergencyStop = value;
                this.RaisePropertyChanged("EmergencyStop");
            }
        }

        /// <summary>
        /// Gets the good repair replace collection.
        /// </summary>
        public ObservableCollection<EnumListItem<GoodRepairReplaceNaOption>> GoodRepairReplaceCollection { get; set; }

        /// <summary>
        /// Gets or sets the indicator.
        /// </summary>
        public GoodRepairReplaceNaOption? Indicator
        {
            get
            {
                return this.indicator;
            }

            set
            {
                this.indicator = value;
                this.RaisePropertyChanged("Indicator");
            }
        }

        /// <summary>
        /// Gets or sets the increase preventive visit frequency.
        /// </summary>
        public YesNoNaOption? IncreasePmVisitsFrequency
        {
            get
            {
                return this.increasePmVisitsFrequency;
            }

            // Setting this answer also raises change notices for VisitFrequencyEnabled and
            // VisitFrequency, because the enabled state is computed from this answer and the bound
            // frequency control must refresh when it turns on or off.
            set
            {
                this.increasePmVisitsFrequency = value;
                this.RaisePropertyChanged("IncreasePmVisitsFrequency");
                this.RaisePropertyChanged("VisitFrequencyEnabled");
                this.RaisePropertyChanged("VisitFrequency");
            }
        }

        /// <summary>
        /// Gets or sets the measuring surface.
        /// </summary>
        public GoodRepairReplaceNaOption? MeasuringSurface
        {
            get
            {
                return this.measuringSurface;
            }

            set
            {
                this.measuringSurface = value;
                this.RaisePropertyChanged("MeasuringSurface");
            }
        }

        /// <summary>
        /// Gets or sets the camera
        /// </summary>
        public GoodRepairReplaceNaOption? Camera 
        {
            get
            {
                return this.camera;
            }

            set
            {
                // Unlike the other properties, this one raises its change notice with nameof,
                // which keeps the name in step if the property is renamed.
                this.camera = value;
                this.RaisePropertyChanged(nameof(Camera));
            }
        }

        /// <summary>
        /// Gets or sets the perform comprehensive preventive maintenance.
        /// </summary>
        public YesNoNaOption? PerformComprehensivePm
        {
            get
            {
                return this.performComprehensivePm;
            }

            set
            {
                this.performComprehensivePm = value;
                this.RaisePropertyChanged("PerformComprehensivePm");
            }
        }

        /// <summary>
        /// Gets or sets the perform mid re certification.
        /// </summary>
        public YesNoNaOption? PerformMidReCertification
        {
            get
            {
                return this.performMidReCertification;
            }

            set
            {
                this.performMidReCertification = value;
                this.RaisePropertyChanged("PerformMidReCertification");
            }
        }

        /// <summary>
        /// Gets or sets the perform software update.
        /// </summary>
        public YesNoNaOption? PerformSoftwareUpdate
        {
            get
            {
                return this.performSoftwareUpdate;
            }

            set
            {
                this.performSoftwareUpdate = value;
                this.RaisePropertyChanged("PerformSoftwareUpdate");
            }
        }

        /// <summary>
        /// Gets or sets the perform system calibration.
        /// </summary>
        public YesNoNaOption? PerformSystemCalibration
        {
            get
            {
                return this.performSystemCalibration;
            }

            set
            {
                this.performSystemCalibration = value;
                this.RaisePropertyChanged("PerformSystemCalibration");
            }
        }

        /// <summary>
        /// Gets or sets the photo eye.
        /// </summary>
        public GoodRepairReplaceNaOption? PhotoEye
        {
            get
            {
                return this.photoEye;
            }

            set
            {
                this.photoEye = value;
                this.RaisePropertyChanged("PhotoEye");
            }
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        public GoodRepairReplaceNaOption? Scale
        {
            get
            {
                return this.scale;
            }

            set
            {
                this.scale = value;
                this.RaisePropertyChanged("Scale");
            }
        }

        /// <summary>
        /// Gets or sets the support structure.
        /// </summary>
        public GoodRepairReplaceNaOption? SupportStructure
        {
            get
            {
                return this.supportStructure;
            }

            set
            {
                this.supportStructure = value;
                this.RaisePropertyChanged("SupportStructure");
            }
        }

        /// <summary>
        /// Gets or sets the visit frequency.
        /// </summary>
        public VisitFrequencyOption? VisitFrequency
        {
            get
            {
                return this.visitFrequency;
            }

            set
            {
                this.visitFrequency = value;
                this.RaisePropertyChanged("VisitFrequency");
            }
        }

        /// <summary>
        /// Gets a value indicating whether visit frequency enabled.
        /// </summary>
        public bool VisitFrequencyEnabled
        {
            get
            {
                // Only an explicit Yes enables the frequency choice; No and an unanswered null
                // both leave it disabled.
                return this.IncreasePmVisitsFrequency == YesNoNaOption.Yes;
            }
        }

        /// <summary>
        /// Gets the visits collection.
        /// </summary>
        public ObservableCollection<EnumListItem<VisitFrequencyOption>> VisitsCollection { get; set; }

        /// <summary>
        /// Gets the yes no collection.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoCollection { get; set; }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// The initialize service recommendations view model.
        /// </summary>
        /// <param name="baseViewModel">
        /// The base view model.
        /// </param>
        /// <param name="testProcedure">
        /// The test procedure.
        /// </param>
        /// <returns>
        /// The <see cref="ServiceRecommendationsViewModel"/>.
        /// </returns>
        public static ServiceRecommendationsViewModel InitializeServiceRecommendationsViewModel(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            PRIRONOR.Certificates.DIM.Models.ServiceRecommendations testProcedure)
        {
            // The constructor is private, so this factory is the only way to create the view
            // model.
            return new ServiceRecommendationsViewModel(baseViewModel, testProcedure);
        }

        /// <summary>
        /// The restore.
        /// </summary>
        public override void Restore()
        {
            // The base restore runs first, then each field is copied from the certificate through
            // its property so every binding is notified of the restored value.
            base.Restore();
            this.ConveyorBelt = this.TestProcedure.ConveyorBeltStatus;
            this.ConveyorRollers = this.TestProcedure.ConveyorRollersStatus;
            this.MeasuringSurface = this.TestProcedure.MeasuringSurfaceStatus;
            this.SupportStructure = this.TestProcedure.SupportStructureStatus;
            // The increase answer is restored before the frequency, so the enabled state is
            // already correct when the frequency value is set; a stored frequency is restored even
            // when the answer is No.
            this.IncreasePmVisitsFrequency = this.TestProcedure.IncreasePmVisitsFrequency;
            this.VisitFrequency = this.TestProcedure.VisitFrequency;
            this.PerformSoftwareUpdate = this.TestProcedure.PerformSoftwareUpdate;
            this.PerformComprehensivePm = this.TestProcedure.PerformComprehensivePm;
            this.PerformSystemCalibration = this.TestProcedure.PerformSystemCalibration;
            this.PerformMidReCertification = this.TestProcedure.PerformMidReCertification;
            this.Dimensioner = this.TestProcedure.DimensionerStatus;
            this.Cables = this.TestProcedure.CablesStatus;
            this.Indicator = this.TestProcedure.IndicatorStatus;
            this.BarcodeReader = this.TestProcedure.BarcodeReaderStatus;
            this.EmergencyStop = this.TestProcedure.EmergencyStopsStatus;
            this.PhotoEye = this.TestProcedure.PhotoEyeStatus;
            this.Camera = this.TestProcedure.CameraStatus;
            this.Scale = this.TestProcedure.ScaleStatus;
        }

        /// <summary>
        /// The save.
        /// </summary>
        public override void Save()
        {
            // Answers are written back only when the wizard moves forward; going back or leaving
            // otherwise keeps the certificate's stored values unchanged, so a technician can step
            // back without committing half-filled answers.
            if (this.NavigationDirection != NavigationDirection.Next)
            {
                return;
            }

            // Every status and yes/no answer is unwrapped with .Value, so each one must have been
            // chosen before a forward move; a null answer throws InvalidOperationException here
            // and any assignments before it have already been written to the certificate.
            this.TestProcedure.ConveyorBeltStatus = this.ConveyorBelt.Value;
            this.TestProcedure.ConveyorRollersStatus = this.ConveyorRollers.Value;
            this.TestProcedure.MeasuringSurfaceStatus = this.MeasuringSurface.Value;
            this.TestProcedure.SupportStructureStatus = this.SupportStructure.Value;
            // The increase-visits answer is saved before the frequency so the stored pair always
            // reflects the same choice, but the frequency itself is taken from the nullable
            // property and may be null even when the answer is Yes.
            this.TestProcedure.IncreasePmVisitsFrequency = this.IncreasePmVisitsFrequency.Value;
            // Visit frequency is stored only when the increase answer is not No; with No it is
            // cleared to null so a frequency picked earlier does not stay on the certificate.
            // Example: Yes and Monthly stores Monthly, No and Monthly stores null. This compares
            // the nullable answer, so only an explicit No clears it.
            this.TestProcedure.VisitFrequency = this.IncreasePmVisitsFrequency != YesNoNaOption.No ? this.VisitFrequency : null;
            this.TestProcedure.PerformSoftwareUpdate = this.PerformSoftwareUpdate.Value;
            this.TestProcedure.PerformComprehensivePm = this.PerformComprehensivePm.Value;
            this.TestProcedure.PerformSystemCalibration = this.PerformSystemCalibration.Value;
            this.TestProcedure.PerformMidReCertification = this.PerformMidReCertification.Value;
            this.TestProcedure.DimensionerStatus = this.Dimensioner.Value;
            this.TestProcedure.CablesStatus = this.Cables.Value;
            this.TestProcedure.IndicatorStatus = this.Indicator.Value;
            this.TestProcedure.BarcodeReaderStatus = this.BarcodeReader.Value;
            this.TestProcedure.EmergencyStopsStatus = this.EmergencyStop.Value;
            this.TestProcedure.PhotoEyeStatus = this.PhotoEye.Value;
            this.TestProcedure.CameraStatus = this.Camera.Value;
            this.TestProcedure.ScaleStatus = this.Scale.Value;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The property translations updated.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            // After the base update, each choice list is retranslated so the displayed option
            // names follow the current language while the bound enum values stay the same.
            base.TranslationsUpdated(sender, e);
            this.YesNoCollection.UpdateEnumListTranslations(this.Translations);
            this.GoodRepairReplaceCollection.UpdateEnumListTranslations(this.Translations);
            this.VisitsCollection.UpdateEnumListTranslations(this.Translations);
        }

        #endregion
    }
}
