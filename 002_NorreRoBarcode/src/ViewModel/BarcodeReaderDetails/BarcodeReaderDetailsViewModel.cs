using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.ViewModel.BarcodeSystemDetails;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;

namespace NorreRo.Barcode.ViewModel.BarcodeReaderDetails
{
    /// <summary>
    /// ViewModel for the "Barcode Reader Details" tab
    /// </summary>
    public class BarcodeReaderDetailsViewModel : BarcodeBaseViewModel
    {
        private const int MaxReadersNumber = 13;

        #region Constructors

        /// <summary>
        /// Empty Constructor for the class. Used in XAML for Designer
        /// </summary>
        public BarcodeReaderDetailsViewModel()
        {
        }

        /// <summary>
        /// Main Constructor for the class
        /// </summary>
        public BarcodeReaderDetailsViewModel(BarcodeCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }
        #endregion

        #region Implementation of inherited abstract and virtual methods

        public override bool IsValid
        {
            get
            {
                // The screen is valid only when every reader is valid as well.
                return base.IsValid && Readers.All(x => x.IsValid);
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Reader messages are appended after the screen's own messages.
            return base.GetChildMessages().Concat(Readers.SelectMany(x => x.Messages));
        }

        /// <summary>
        /// Check if there are any changes from the last time the data was saved
        /// </summary>
        /// <typeparam name="T">Copy's Type. Just accepts the current view model</typeparam>
        /// <param name="copy">Copy of the last saved data</param>
        /// <returns>True if there are changes and false if not</returns>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool result = base.HaveChangesBeenMade(copy);
            BarcodeReaderDetailsViewModel copyViewModel = (copy as BarcodeReaderDetailsViewModel);

            //if cast wasn't successful => changes were made
            if (copyViewModel == null)
            {
                // A copy of another type counts as a changed configuration for Save, yet false is
                // returned to the caller.
                configurationChanged = true;
                return false;
            }

            // Reader differences are combined with the base result, so either one marks the screen
            // as changed.
            result |= !HasTheSameValues(copyViewModel);

            // Remembered so Save can tell whether the configuration changed since the last copy.
            configurationChanged = result;
            return result;
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            // Rebuilds header, footer, commands and readers from the certificate after the base
            // restore; the restored readers are the baseline for change checks.
            InitializeConstructor(ScreenName);
            PreviousCopy = this.Clone();
        }

        /// <summary>
        /// Saves the information modified by the ViewModels and fields
        /// </summary>
        protected override void Save()
        {
            base.Save();

            // Only valid readers are stored; invalid ones are dropped from the certificate.
            CurrentCertificate.Device.Readers = new List<BarcodeReader>(GetReaderModels());

            // An unknown change state counts as changed; the certificate's tests are rebuilt from
            // the readers whichever way the screen is left.
            if (configurationChanged.GetValueOrDefault(true))
            {
                CurrentCertificate.ResetAfterConfigurationChange();
            }

            // The new copy becomes the baseline for later change checks.
            PreviousCopy = this.Clone();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The collection of readers
        /// </summary>
        public ObservableCollection<BarcodeReaderViewModel> Readers { get; set; }

        #endregion
        #region Commands

        /// <summary>
        /// Gets the command for add an <see cref="BarcodeReaderViewModel"/> 
        /// </summary>
        public DelegateCommand AddReaderCommand { get; private set; }

        /// <summary>
        /// Gets the command for add an <see cref="BarcodeReaderViewModel"/> from the Device
        /// </summary>
        public DelegateCommand AddReaderFromDeviceCommand { get; private set; }

        /// <summary>
        /// Gets the command for delete an <see cref="BarcodeReaderViewModel"/>
        /// </summary>
        public DelegateCommand<BarcodeReaderViewModel> DeleteBarcodeReaderCommand { get; private set; }

        #endregion

        #region private Validation methods

        /// <summary>
        /// Get the next next available number. Find the bigger one and add 1
        /// </summary>
        /// <returns>Next number according to the collection of <see cref="BarcodeReaderViewModel"/></returns>
        private int GetNextNumber()
        {
            // The first reader gets 65, which is "A".
            int lastAsciiCode = 65; //Char 65 is "A"
            if (Readers.Count == 0)
            {
                return lastAsciiCode;
            }
            
            // Takes the highest first character among the numbers and returns the next code, so
            // with A, B and D present the result is 69 ("E"), not a gap filler.
            Readers.ForEach(x => { var intValue = x.Number[0]; if (intValue > lastAsciiCode) { lastAsciiCode = intValue; } });
            return ++lastAsciiCode;
        }

        /// <summary>
        /// Gets collection of <see cref="BarcodeReader"/> that are valid
        /// </summary>
        /// <returns>Enumerable of valid readers</returns>
        private IEnumerable<BarcodeReader> GetReaderModels()
        {
            return Readers.Where(x => x.IsValid).Select(reader => reader.ToModel());
        }

        /// <summary>
        /// Compares if the values are the same
        /// </summary>
        /// <param name="copy">The copy</param>
        /// <returns>True if they are the same, false if they are different</returns>
        private bool HasTheSameValues(BarcodeReaderDetailsViewModel copy)
        {
            if (copy.Readers == null && Readers == null)
            {
                return true;
            }

            if (copy.Readers != null && Readers == null)
            {
                return false;
            }

            if (copy.Readers == null && Readers != null)
            {
                return false;
            }

            // A different count means a change without comparing items.
            if (copy.Readers.Count() != Readers.Count())
            {
                return false;
            }

            // Counts are already equal here, so the readers match when every one of them has an
            // equal counterpart under the comparer.
            return copy.Readers.Intersect(Readers, new BarcodeReaderViewModelComparer()).ToList().Count == Readers.Count;
        }

        #endregion

        #region private Methods

        private void InitializeConstructor(string screenName)
        {
            CurrentCertificate.SetCertificateId();

            Header = new BarcodeCertificateHeaderViewModel(this, screenName, true, Options.Uncertainty);
            Footer = new BarcodeGenericCertificateFooterViewModel(this);

            Readers = new ObservableCollection<BarcodeReaderViewModel>();

            AddReaderCommand = new DelegateCommand(AddReader, CanAddReader);
            AddReaderFromDeviceCommand = new DelegateCommand(AddReaderFromDevice, CanAddReaderFromDevice);
            DeleteBarcodeReaderCommand = new DelegateCommand<BarcodeReaderViewModel>(DeleteBarcodeReader, CanDeleteReader);

            InitializeReaders(CurrentCertificate.Device);
        }

        /// <summary>
        /// Method to initialize the readers
        /// </summary>
        /// <param name="device">Device containing all the readers</param>
        private void InitializeReaders(BarcodeDevice device)
        {
            // Replaces the collection created in InitializeConstructor, so bindings rely on the
            // property change raised below.
            Readers = new ObservableCollection<BarcodeReaderViewModel>();
            if (device.Readers.Count > 0)
            {
                foreach (var barcodeReader in device.Readers)
                {
                    if (barcodeReader.FromDevice)
                    {
                        Readers.Add(BarcodeReaderViewModel.CreateBarcodeReaderFromDevice(this, barcodeReader, CurrentCertificate.Device));
                    }
                    else
                    {
                        Readers.Add(BarcodeReaderViewModel.CreateBarcodeReader(this, barcodeReader));
                    }
                }

                // Stored letters are ignored; readers are renumbered in stored order.
                RenumerateNumbers();
            }

            RaisePropertyChanged("Readers");
            this.ValidateProperty(() => Readers);
        }

        /// <summary>
        /// If any of the values inside the list was previously deleted, then re-order the values
        /// </summary>
        private void RenumerateNumbers()
        {
            // Letters are reassigned from "A" in list order, so after a deletion the remaining
            // readers close the gap, e.g. A, C becomes A, B.
            int startNumber = 65; //ASCII code for Letter "A"
            Readers.ForEach(x =>
            {
                x.NumberAsciiValue = startNumber++;
                // Each number is revalidated after it changes so stale number messages are
                // cleared.
                x.ValidateNumber();
            });
        }

        #endregion

        #region Private FUNCTIONALITY. Add and delete

        /// <summary>
        /// Add a new <see cref="BarcodeReaderViewModel"/> to the list of readers
        /// </summary>
        private void AddReader()
        {
            BarcodeReaderViewModel viewModel = BarcodeReaderViewModel.CreateEmptyBarcodeReader(this, GetNextNumber());
            Readers.Add(viewModel);
        }

        /// <summary>
        /// Method to check if a new reader can be added. 
        /// </summary>
        /// <returns>True if a new reader can be added</returns>
        private bool CanAddReader()
        {
            //No message validation is being performed Here
            return Readers.Count < MaxReadersNumber;
        }

        private void AddReaderFromDevice()
        {
            BarcodeReaderViewModel viewModel = BarcodeReaderViewModel.CreateBarcodeReaderFromDevice(this, CurrentCertificate
                .Device, GetNextNumber());

            // Readers from the device go to the top of the list, yet still take the next letter
            // after the highest, so the letters are out of order until the next renumbering.
            Readers.Insert(0, viewModel);
        }

        private bool CanAddReaderFromDevice()
        {
            //No message validation is being performed here
            return Readers.Count < MaxReadersNumber;
        }

        /// <summary>
        /// Remove an specific <see cref="BarcodeReaderViewModel"/> from the collection of readers
        /// </summary>
        /// <param name="viewModel">The view model to remove</param>
        private void DeleteBarcodeReader(BarcodeReaderViewModel viewModel)
        {
            // The reader is removed only after the user confirms; renumbering and validation run
            // inside the same callback.
            ScreenEventManager.RaiseVerifyChange(string.Format(Translations["BarcodeReaderDeleteVerification"], viewModel.Number), () =>
            {
                Readers.Remove(viewModel);
                RenumerateNumbers();
                base.Validate();
            });
        }

        private bool CanDeleteReader(BarcodeReaderViewModel viewModel)
        {
            //No message validation is being performed there

            //It can be deleted until the last item
            return Readers.Count > 1;
        }

        #endregion
    }
}
