/*
 * Backs the service recommendations step of a barcode certificate test run. It holds nullable
 * answers for equipment condition and follow-up actions, which start empty and are bound to option
 * lists built from enums. Restore copies the values from the TestProcedure model into these
 * properties. Save writes them back only when the view model is valid. The visit frequency field
 * depends on the answer to IncreasePmVisitsFrequency, both for enabling it and for what gets
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.ViewModel.ServiceRecommendations
{
    public class ServiceRecommendationsViewModel : BarcodeBaseTestViewModel
    {
        private GoodRepairReplaceNaOption? barcodeReader;
        private GoodRepairReplaceNaOption? cables;
        private GoodRepairReplaceNaOption? camera;
        private GoodRepairReplaceNaOption? lighting;
        private YesNoNaOption? increasePmVisitsFrequency;
        private YesNoNaOption? performSoftwareUpdate;
        private YesNoNaOption? performComprehensivePm;
        private YesNoNaOption? performSystemCalibration;
        private YesNoNaOption? performBackup;
        private VisitFrequencyOption? visitFrequency;

        /// <summary>
        /// The model object that Restore reads from and Save writes into; it is set once in the
        /// constructor.
        /// </summary>
        public NorreRo.Barcode.Model.ServiceRecommendations TestProcedure { get; }

        public GoodRepairReplaceNaOption? BarcodeReader
        {
            get { return this.barcodeReader; }
            set
            {
                this.barcodeReader = value;
                RaisePropertyChanged();
            }
        }

        public GoodRepairReplaceNaOption? Cables
        {
            get { return this.cables; }
            set
            {
                this.cables = value;
                RaisePropertyChanged();
            }
        }

        public GoodRepairReplaceNaOption? Camera
        {
            get { return this.camera; }
            set
            {
                this.camera = value;
                RaisePropertyChanged();
            }
        }

        public GoodRepairReplaceNaOption? Lighting
        {
            get { return this.lighting; }
            set
            {
                this.lighting = value;
                RaisePropertyChanged();
            }
        }

        public YesNoNaOption? IncreasePmVisitsFrequency
        {
            get { return this.increasePmVisitsFrequency; }
            set
            {
                this.increasePmVisitsFrequency = value;
                RaisePropertyChanged();
                // VisitFrequencyEnabled is derived from this property, so its change and the
                // frequency field are re-announced to let bindings re-read both.
                RaisePropertyChanged(nameof(VisitFrequencyEnabled));
                RaisePropertyChanged(nameof(VisitFrequency));

            }
        }

        public YesNoNaOption? PerformSoftwareUpdate
        {
            get { return this.performSoftwareUpdate; }
            set
            {
                this.performSoftwareUpdate = value;
                RaisePropertyChanged();
            }
        }

        public YesNoNaOption? PerformComprehensivePm
        {
            get { return this.performComprehensivePm; }
            set
            {
                this.performComprehensivePm = value;
                RaisePropertyChanged();
            }
        }

        public YesNoNaOption? PerformSystemCalibration
        {
            get { return this.performSystemCalibration; }
            set
            {
                this.performSystemCalibration = value;
                RaisePropertyChanged();
            }
        }

        public YesNoNaOption? PerformBackup
        {
            get { return this.performBackup; }
            set
            {
                this.performBackup = value;
                RaisePropertyChanged();
            }
        }

        public VisitFrequencyOption? VisitFrequency
        {
            get { return this.visitFrequency; }
            set
            {
                this.visitFrequency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True only for Yes. No, Na or no answer keeps the frequency field disabled and, in the
        /// validator, optional.
        /// </summary>
        public bool VisitFrequencyEnabled => IncreasePmVisitsFrequency == YesNoNaOption.Yes;

        public ObservableCollection<EnumListItem<VisitFrequencyOption>> VisitsCollection { get; set; }

        public ObservableCollection<EnumListItem<GoodRepairReplaceNaOption>> GoodRepairReplaceCollection { get; set; }

        public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoCollection { get; set; }

        /// <summary>
        /// Creates a view model whose answers stay null until Restore is called.
        /// </summary>
        public static ServiceRecommendationsViewModel InitializeServiceRecommendationsViewModel(
            BaseTestRunViewModel<BarcodeCertificate> baseViewModel, NorreRo.Barcode.Model.ServiceRecommendations testProcedure)
        {
            return new ServiceRecommendationsViewModel(baseViewModel, testProcedure);
        }

        private ServiceRecommendationsViewModel(BaseTestRunViewModel<BarcodeCertificate> baseViewModel,
            NorreRo.Barcode.Model.ServiceRecommendations testProcedure) : base(baseViewModel, 1,
            BarcodeTest.ServiceRecommendations.ToString())
        {
            TestProcedure = testProcedure;
            // Each list is built from the enum's key/text pairs, and the key is cast back to the
            // enum type so items carry typed values.
            VisitsCollection = new ObservableCollection<EnumListItem<VisitFrequencyOption>>(
                Extensions.GetEnumStringValues(typeof(VisitFrequencyOption)).Select(
                    x => new EnumListItem<VisitFrequencyOption>(
                        (VisitFrequencyOption) x.Key, x.Value)));
            GoodRepairReplaceCollection = new ObservableCollection<EnumListItem<GoodRepairReplaceNaOption>>(
                Extensions.GetEnumStringValues(typeof(GoodRepairReplaceNaOption)).Select(
                    x => new EnumListItem<GoodRepairReplaceNaOption>(
                        (GoodRepairReplaceNaOption) x.Key, x.Value)));
            // Na is filtered out, so the Yes/No pickers offer only Yes and No. A Na value loaded
            // by Restore still shows in the property but has no matching list item.
            YesNoCollection = new ObservableCollection<EnumListItem<YesNoNaOption>>(
                Extensions.GetEnumStringValues(typeof(YesNoNaOption)).Select(
                    x => new EnumListItem<YesNoNaOption>(
                        (YesNoNaOption) x.Key, x.Value)).Where(x => x.Value != YesNoNaOption.Na));
        }

        /// <summary>
        /// Has no child view models; a new empty list is returned on each access.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => Enumerable.Empty<BaseValidatingViewModel>().ToList();

        public override void Restore()
        {
            // Base restoration runs first, then every answer is overwritten from the model,
            // raising change notifications for each.
            base.Restore();
            BarcodeReader = TestProcedure.BarcodeReaderStatus;
            Cables = TestProcedure.CablesStatus;
            Camera = TestProcedure.CameraStatus;
            Lighting = TestProcedure.LightingStatus;
            IncreasePmVisitsFrequency = TestProcedure.IncreasePmVisitsFrequency;
            VisitFrequency = TestProcedure.VisitFrequency;
            PerformSoftwareUpdate = TestProcedure.PerformSoftwareUpdate;
            PerformComprehensivePm = TestProcedure.PerformComprehensivePm;
            PerformSystemCalibration = TestProcedure.PerformSystemCalibration;
            PerformBackup = TestProcedure.PerformBackup;
        }

        public override void Save()
        {
            // Writes nothing unless IsValid. The .Value reads below throw
            // InvalidOperationException for any answer that is still null, so they depend on
            // IsValid being false in that case.
            if (!IsValid)
            {
                return;
            }

            TestProcedure.BarcodeReaderStatus = BarcodeReader.Value;
            TestProcedure.CablesStatus = Cables.Value;
            TestProcedure.CameraStatus = Camera.Value;
            TestProcedure.LightingStatus = Lighting.Value;
            TestProcedure.IncreasePmVisitsFrequency = IncreasePmVisitsFrequency.Value;
            // No clears any frequency picked earlier, so the model stores null. Yes keeps the
            // chosen frequency, and so does Na, since only No is tested here.
            TestProcedure.VisitFrequency = IncreasePmVisitsFrequency == YesNoNaOption.No ? null : VisitFrequency;
            TestProcedure.PerformSoftwareUpdate = PerformSoftwareUpdate.Value;
            TestProcedure.PerformComprehensivePm = PerformComprehensivePm.Value;
            TestProcedure.PerformSystemCalibration = PerformSystemCalibration.Value;
            TestProcedure.PerformBackup = PerformBackup.Value;
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // After the base refresh, the display text of all three option lists is updated to the
            // current translations.
            YesNoCollection.UpdateEnumListTranslations(Translations);
            GoodRepairReplaceCollection.UpdateEnumListTranslations(Translations);
            VisitsCollection.UpdateEnumListTranslations(Translations);
        }
    }
}
