/*
 * Edits the condition ratings of one barcode reader: six nullable GoodAcceptablePoorNaOption
 * values plus the reader's BarcodeId. The view model copies values from its SystemCondition model
 * on construction and on Restore. Save writes them back into that model, or builds a new model and
 * adds it when the held model is not yet in the certificate's list. An option list, relabelled
 * when translations change, supplies the choices.
 */
using System.Collections.ObjectModel;
using NorreRo.Barcode.Model;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using FluentValidation;
using System.Linq;
using System.Collections.Generic;

namespace NorreRo.Barcode.ViewModel.SystemConditionReport
{
    public class SystemConditionViewModel : BarcodeBaseTestViewModel
    {
        private GoodAcceptablePoorNaOption? barcodeReadersDevice;
        private GoodAcceptablePoorNaOption? barcodeReadersCables;
        private GoodAcceptablePoorNaOption? barcodeReadersWindowGlass;
        private GoodAcceptablePoorNaOption? barcodeReadersMirror;
        private GoodAcceptablePoorNaOption? barcodeReadersCameraLighting;
        private GoodAcceptablePoorNaOption? barcodeReadersSupportStructure;
        /// <summary>
        /// The model being edited. It may be null when the certificate has no entry for this
        /// reader, in which case the first Save replaces it.
        /// </summary>
        private SystemCondition systemCondition;
        /// <summary>
        /// Character code of the reader's number, shown through BarcodeNumber.
        /// </summary>
        private int barcodeAsciiNumber;

        public SystemConditionViewModel(BarcodeBaseTestContainerViewModel baseViewModel, SystemCondition systemCondition, int barcodeAsciiNumber,
                                        int position, string screenName)
            : base(baseViewModel, position, screenName)
        {

            this.systemCondition = systemCondition;
            this.barcodeAsciiNumber = barcodeAsciiNumber;
            InitializeList();
            InitializeTest();
        }

        /// <summary>
        /// Returns an empty list, so this screen has no child items to validate.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => new List<BaseValidatingViewModel>();

        public override void Save()
        {
            // Membership in the certificate's list decides between updating the held model in
            // place and adding a new one.
            if (CurrentCertificate.TestProcedures.SystemConditions.Contains(systemCondition))
            {
                systemCondition.BarcodeReadersSupportStructure = BarcodeReadersSupportStructure;
                systemCondition.BarcodeId = BarcodeId;
                systemCondition.BarcodeReadersCables = BarcodeReadersCables;
                systemCondition.BarcodeReadersCameraLighting = BarcodeReadersCameraLighting;
                systemCondition.BarcodeReadersDevice = BarcodeReadersDevice;
                systemCondition.BarcodeReadersMirror = BarcodeReadersMirror;
                systemCondition.BarcodeReadersWindowGlass = BarcodeReadersWindowGlass;
            }
            else
            {
                // The added model is kept in the field, so a later Save updates it in place.
                systemCondition = ToModel();
                CurrentCertificate.TestProcedures.SystemConditions.Add(systemCondition);
            }

        }

        protected override void TranslationsUpdated(object sender, System.EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // Passes the shared option list and the updated Translations so the option texts
            // follow them.
            GoodAcceptablePoorNaCollection.UpdateEnumListTranslations(Translations);
        }

        public override void Restore()
        {
            // After the base restore, the ratings are reloaded from the held model, which drops
            // unsaved edits. With no model held, the current values are left as they are.
            base.Restore();
            InitializeTest();
        }

        private void InitializeList()
        {
            // Each enum value and its display text from GetEnumStringValues becomes one item, with
            // the Key cast back to the enum.
            GoodAcceptablePoorNaCollection = new ObservableCollection<EnumListItem<GoodAcceptablePoorNaOption>>(
                Extensions.GetEnumStringValues(typeof(GoodAcceptablePoorNaOption)).Select(
                    x => new EnumListItem<GoodAcceptablePoorNaOption>((GoodAcceptablePoorNaOption)x.Key, x.Value)));
        }

        private void InitializeTest()
        {
            // Without a model, every rating stays null and BarcodeId stays Guid.Empty, so the
            // validator reports each rating as missing.
            if (systemCondition == null)
                return;
            BarcodeId = systemCondition.BarcodeId;
            BarcodeReadersDevice = systemCondition.BarcodeReadersDevice;
            BarcodeReadersCables = systemCondition.BarcodeReadersCables;
            BarcodeReadersWindowGlass = systemCondition.BarcodeReadersWindowGlass;
            BarcodeReadersMirror = systemCondition.BarcodeReadersMirror;
            BarcodeReadersCameraLighting = systemCondition.BarcodeReadersCameraLighting;
            BarcodeReadersSupportStructure = systemCondition.BarcodeReadersSupportStructure;
        }

        public SystemCondition ToModel()
        {
            // Always creates a new model. Save uses it only when the held model is not in the
            // certificate's list.
            return new SystemCondition(BarcodeReadersDevice, BarcodeReadersCables, BarcodeReadersWindowGlass, BarcodeReadersMirror,
                BarcodeReadersCameraLighting, BarcodeReadersSupportStructure, BarcodeId);
        }

        public GoodAcceptablePoorNaOption? BarcodeReadersDevice
        {
            get
            {
                return barcodeReadersDevice;
            }
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // unchanged. The other rating properties below follow the same pattern.
                barcodeReadersDevice = value;
                RaisePropertyChanged(nameof(BarcodeReadersDevice));
            }
        }

        public GoodAcceptablePoorNaOption? BarcodeReadersCables
        {
            get
            {
                return barcodeReadersCables;
            }
            set
            {
                barcodeReadersCables = value;
                RaisePropertyChanged(nameof(BarcodeReadersCables));
            }
        }

        public GoodAcceptablePoorNaOption? BarcodeReadersWindowGlass
        {
            get
            {
                return barcodeReadersWindowGlass;
            }
            set
            {
                barcodeReadersWindowGlass = value;
                RaisePropertyChanged(nameof(BarcodeReadersWindowGlass));
            }
        }

        public GoodAcceptablePoorNaOption? BarcodeReadersMirror
        {
            get
            {
                return barcodeReadersMirror;
            }
            set
            {
                barcodeReadersMirror = value;
                RaisePropertyChanged(nameof(BarcodeReadersMirror));
            }
        }

        public GoodAcceptablePoorNaOption? BarcodeReadersCameraLighting
        {
            get
            {
                return barcodeReadersCameraLighting;
            }
            set
            {
                barcodeReadersCameraLighting = value;
                RaisePropertyChanged(nameof(BarcodeReadersCameraLighting));
            }
        }

        public GoodAcceptablePoorNaOption? BarcodeReadersSupportStructure
        {
            get
            {
                return barcodeReadersSupportStructure;
            }
            set
            {
                barcodeReadersSupportStructure = value;
                RaisePropertyChanged(nameof(BarcodeReadersSupportStructure));
            }
        }

        /// <summary>
        /// Set once in the constructor. TranslationsUpdated passes this same collection for
        /// relabelling.
        /// </summary>
        public ObservableCollection<EnumListItem<GoodAcceptablePoorNaOption>> GoodAcceptablePoorNaCollection { get; set; }

        /// <summary>
        /// Copied from and saved to the model, but it does not raise PropertyChanged.
        /// </summary>
        public System.Guid BarcodeId { get; set; }

        /// <summary>
        /// Casts the stored character code to a char, so 65 becomes "A" and 49 becomes "1".
        /// </summary>
        public string BarcodeNumber => ((char)barcodeAsciiNumber).ToString();

    }
}
