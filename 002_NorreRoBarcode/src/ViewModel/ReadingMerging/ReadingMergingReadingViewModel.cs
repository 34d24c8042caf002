/*
 * Backs one test point's row in the reading-merging grid, holding up to thirteen barcode reader
 * entries that the view binds through fixed numbered properties. The static factory builds the row
 * from a TestPoint model, and the constructor fills it in a required order: result options first,
 * then reader view models, then the numbered Reader slots. Focus on any reader is passed up as
 * focus on this row, and validity and messages are gathered from all readers. ToModel writes the
 * row back, keeping only available readers, and translation updates refresh the group title and
 * option labels.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.Model.Test;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorreRo.Barcode.ViewModel.ReadingMerging
{
    public class ReadingMergingReadingViewModel : BaseTestReadingItemViewModel
    {
        /// <summary>
        /// Kept as a delegate so every read gets the parent's current Translations rather than a
        /// copy taken at construction.
        /// </summary>
        private readonly Func<TranslationDictionary> translationDictionary;

        #region ReaderInfo
        /// <summary>
        /// Backing fields for Reader1 to Reader13, filled by SetReaders; a slot stays null when the
        /// test point has fewer readers than its number.
        /// </summary>
        private BarcodeReaderTestInfoViewModel reader1;
        private BarcodeReaderTestInfoViewModel reader2;
        private BarcodeReaderTestInfoViewModel reader3;
        private BarcodeReaderTestInfoViewModel reader4;
        private BarcodeReaderTestInfoViewModel reader5;
        private BarcodeReaderTestInfoViewModel reader6;
        private BarcodeReaderTestInfoViewModel reader7;
        private BarcodeReaderTestInfoViewModel reader8;
        private BarcodeReaderTestInfoViewModel reader9;
        private BarcodeReaderTestInfoViewModel reader10;
        private BarcodeReaderTestInfoViewModel reader11;
        private BarcodeReaderTestInfoViewModel reader12;
        private BarcodeReaderTestInfoViewModel reader13;
        #endregion

        #region Initialization
        /// <summary>
        /// Builds the row from a TestPoint, unwrapping LocationName and TestPointName, and then
        /// passes the parent to AddIsValidListener once the row is fully built.
        /// </summary>
        public static ReadingMergingReadingViewModel InitializeReadingMergingReadingViewModel(ReadingMergingViewModel baseViewModel, TestPoint<BarcodePosition> readingMergingTestPoint)
        {
            var viewModel = new ReadingMergingReadingViewModel(
                baseViewModel,
                readingMergingTestPoint.TestPointOrderNumber,
                readingMergingTestPoint.LocationName.Value,
                readingMergingTestPoint.TestPointName.Value,
                readingMergingTestPoint.ReadersInfo);
            viewModel.AddIsValidListener(baseViewModel);

            return viewModel;
        }

        private ReadingMergingReadingViewModel(
            BaseReadingBasedTestProcedureViewModel<BarcodePosition> parentListener, 
            int testPointOrder, 
            LocationOption location,
            BarcodePosition barcodePosition,
            List<BarcodeReaderTestInfo> barcodeReaderTestInfoCollection) 
            : base(parentListener, testPointOrder)
        {
            BarcodePosition = barcodePosition;
            Location = location;

            // Must run before InitializeReaderInfoCollection, which looks up each reader's saved
            // result in this collection; in the other order, FirstOrDefault would be called on
            // null and throw whenever a reader has a saved result.
            PassAdjustedFailOptions = new ObservableCollection<EnumListItem<PassAdjustedFailNaOption>>(
                PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(PassAdjustedFailNaOption)).Select(
                    x => new EnumListItem<PassAdjustedFailNaOption>((PassAdjustedFailNaOption)x.Key, x.Value)));

            // SetReaders reads ReadersInfo through the visibility properties, so the list has to
            // be assigned first.
            ReadersInfo = InitializeReaderInfoCollection(barcodeReaderTestInfoCollection);
            SetReaders();

            translationDictionary = () => parentListener.Translations;
            // The parent's event now holds a reference to this row for as long as the parent
            // lives, since the handler is never removed here.
            parentListener.BaseViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
        }
        #endregion

        #region Properties
        public BarcodePosition BarcodePosition { get; }

        public LocationOption Location { get; }

        public List<BarcodeReaderTestInfoViewModel> ReadersInfo { get; }

        /// <summary>
        /// Slot n gets ReadersInfo[n-1] when the list is long enough, otherwise null; with 3
        /// readers, Reader1 to Reader3 are set and Reader4 to Reader13 are null. Readers past the
        /// thirteenth get no slot but still count in IsValid, messages and ToModel.
        /// </summary>
        private void SetReaders()
        {
            Reader1 = ReaderVisibility1 ? ReadersInfo[0] : null;
            Reader2 = ReaderVisibility2 ? ReadersInfo[1] : null;
            Reader3 = ReaderVisibility3 ? ReadersInfo[2] : null;
            Reader4 = ReaderVisibility4 ? ReadersInfo[3] : null;
            Reader5 = ReaderVisibility5 ? ReadersInfo[4] : null;
            Reader6 = ReaderVisibility6 ? ReadersInfo[5] : null;
            Reader7 = ReaderVisibility7 ? ReadersInfo[6] : null;
            Reader8 = ReaderVisibility8 ? ReadersInfo[7] : null;
            Reader9 = ReaderVisibility9 ? ReadersInfo[8] : null;
            Reader10 = ReaderVisibility10 ? ReadersInfo[9] : null;
            Reader11 = ReaderVisibility11 ? ReadersInfo[10] : null;
            Reader12 = ReaderVisibility12 ? ReadersInfo[11] : null;
            Reader13 = ReaderVisibility13 ? ReadersInfo[12] : null;
        }

        /// <summary>
        /// Maps each model reader to a child view model, in the same order, so list index 0 becomes
        /// Reader1.
        /// </summary>
        private List<BarcodeReaderTestInfoViewModel> InitializeReaderInfoCollection(List<BarcodeReaderTestInfo> readersInfo)
        {
            return readersInfo
                .Select(x =>
                {
                    EnumListItem<PassAdjustedFailNaOption> selected = null;
                    if(x.SelectedResult != null)
                    {
                        // Matches the saved result to an option by enum value; if nothing matches,
                        // or there is no saved result, the reader starts with no selection.
                        selected = PassAdjustedFailOptions.FirstOrDefault(p => p.Value == x.SelectedResult.Value);
                    }

                    var readingMergingReaderInfo = BarcodeReaderTestInfoViewModel.InitializeBarcodeReaderTestInfoViewModel(
                        this,
                        x.ReaderId,
                        x.TestPointOrder,
                        x.Available,
                        x.Position.Value,
                        x.ReaderAsciiNumber,
                        selected);
                    // The child's own argument is dropped and this row is reported instead, so the
                    // parent's FocusedPointChanged receives the row and can read its
                    // BarcodePosition and Location.
                    readingMergingReaderInfo.GotFocus += c => OnGotFocus(this);

                    return readingMergingReaderInfo;
                })
                .ToList();
        }

        /// <summary>
        /// Returns Position.Top when no reader exists at the index; with 2 readers, ReaderPosition5
        /// gives Top.
        /// </summary>
        private Position GetReaderPosition(int index)
        {
            if(ReadersInfo != null && ReadersInfo.Count > index)
            {
                return ReadersInfo[index].Position;
            }

            return Position.Top;
        }

        public Position ReaderPosition1 => GetReaderPosition(0);
        public Position ReaderPosition2 => GetReaderPosition(1);
        public Position ReaderPosition3 => GetReaderPosition(2);
        public Position ReaderPosition4 => GetReaderPosition(3);
        public Position ReaderPosition5 => GetReaderPosition(4);
        public Position ReaderPosition6 => GetReaderPosition(5);
        public Position ReaderPosition7 => GetReaderPosition(6);
        public Position ReaderPosition8 => GetReaderPosition(7);
        public Position ReaderPosition9 => GetReaderPosition(8);
        public Position ReaderPosition10 => GetReaderPosition(9);
        public Position ReaderPosition11 => GetReaderPosition(10);
        public Position ReaderPosition12 => GetReaderPosition(11);
        public Position ReaderPosition13 => GetReaderPosition(12);

        /// <summary>
        /// Returns false for a missing reader as well as for one whose Available flag is false.
        /// </summary>
        private bool GetReaderAvailability(int index)
        {
            return ReadersInfo != null && ReadersInfo.Count > index && ReadersInfo[index].Available;
        }

        public bool ReaderAvailability1 => GetReaderAvailability(0);

        public bool ReaderAvailability2 => GetReaderAvailability(1);

        public bool ReaderAvailability3 => GetReaderAvailability(2);

        public bool ReaderAvailability4 => GetReaderAvailability(3);

        public bool ReaderAvailability5 => GetReaderAvailability(4);

        public bool ReaderAvailability6 => GetReaderAvailability(5);

        public bool ReaderAvailability7 => GetReaderAvailability(6);

        public bool ReaderAvailability8 => GetReaderAvailability(7);

        public bool ReaderAvailability9 => GetReaderAvailability(8);

        public bool ReaderAvailability10 => GetReaderAvailability(9);

        public bool ReaderAvailability11 => GetReaderAvailability(10);

        public bool ReaderAvailability12 => GetReaderAvailability(11);

        public bool ReaderAvailability13 => GetReaderAvailability(12);

        /// <summary>
        /// Depends only on how many readers there are, not on Available, so a reader that is
        /// present but unavailable is still visible.
        /// </summary>
        private bool GetReaderVisibility(int index)
        {
            return ReadersInfo != null && ReadersInfo.Count > index;
        }

        public bool ReaderVisibility1 => GetReaderVisibility(0);

        public bool ReaderVisibility2 => GetReaderVisibility(1);

        public bool ReaderVisibility3 => GetReaderVisibility(2);

        public bool ReaderVisibility4 => GetReaderVisibility(3);

        public bool ReaderVisibility5 => GetReaderVisibility(4);

        public bool ReaderVisibility6 => GetReaderVisibility(5);

        public bool ReaderVisibility7 => GetReaderVisibility(6);

        public bool ReaderVisibility8 => GetReaderVisibility(7);

        public bool ReaderVisibility9 => GetReaderVisibility(8);

        public bool ReaderVisibility10 => GetReaderVisibility(9);

        public bool ReaderVisibility11 => GetReaderVisibility(10);

        public bool ReaderVisibility12 => GetReaderVisibility(11);

        public bool ReaderVisibility13 => GetReaderVisibility(12);

        /// <summary>
        /// Each numbered setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public BarcodeReaderTestInfoViewModel Reader1
        {
            get { return reader1; }
            set
            {
                reader1 = value;
                RaisePropertyChanged("Reader1");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader2
        {
            get { return reader2; }
            set
            {
                reader2 = value;
                RaisePropertyChanged("Reader2");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader3
        {
            get { return reader3; }
            set
            {
                reader3 = value;
                RaisePropertyChanged("Reader3");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader4
        {
            get { return reader4; }
            set
            {
                reader4 = value;
                RaisePropertyChanged("Reader4");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader5
        {
            get { return reader5; }
            set
            {
                reader5 = value;
                RaisePropertyChanged("Reader5");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader6
        {
            get { return reader6; }
            set
            {
                reader6 = value;
                RaisePropertyChanged("Reader6");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader7
        {
            get { return reader7; }
            set
            {
                reader7 = value;
                RaisePropertyChanged("Reader7");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader8
        {
            get { return reader8; }
            set
            {
                reader8 = value;
                RaisePropertyChanged("Reader8");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader9
        {
            get { return reader9; }
            set
            {
                reader9 = value;
                RaisePropertyChanged("Reader9");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader10
        {
            get { return reader10; }
            set
            {
                reader10 = value;
                RaisePropertyChanged("Reader10");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader11
        {
            get { return reader11; }
            set
            {
                reader11 = value;
                RaisePropertyChanged("Reader11");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader12
        {
            get { return reader12; }
            set
            {
                reader12 = value;
                RaisePropertyChanged("Reader12");
            }
        }

        public BarcodeReaderTestInfoViewModel Reader13
        {
            get { return reader13; }
            set
            {
                reader13 = value;
                RaisePropertyChanged("Reader13");
            }
        }

        /// <summary>
        /// Holds the localized labels for PassAdjustedFailNaOption; TranslationsUpdated relabels
        /// these items in place.
        /// </summary>
        public ObservableCollection<EnumListItem<PassAdjustedFailNaOption>> PassAdjustedFailOptions { get; set; }

        /// <summary>
        /// Combines the translated title with the translation looked up by the BarcodePosition enum
        /// name; the parent groups rows by this value, so a missing key affects both the label and
        /// the grouping.
        /// </summary>
        public string ReadingMergingTranslation => $"{translationDictionary()["BarcodePositionTitle"]}: {translationDictionary()[BarcodePosition.ToString()]}";

        /// <summary>
        /// Checks the base rules first, then every reader; a row with no readers counts as valid
        /// once the base check passes.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (base.IsValid == false)
                {
                    return false;
                }

                return ReadersInfo.All(x => x.IsValid);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Flattens the messages of all readers into one sequence, in reader order.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return ReadersInfo.SelectMany(x => x.Messages);
        }

        /// <summary>
        /// Unavailable readers are dropped, so the saved test point can have fewer readers than
        /// were loaded.
        /// </summary>
        public TestPoint<BarcodePosition> ToModel()
        {
            return TestPoint<BarcodePosition>.InitializeReadingMergingTestPointForOption(
                TestPointOrder,
                Location,
                ReadersInfo.Where(x => x.Available).Select(x => x.ToModel()).ToList(),
                BarcodePosition);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Raises the title change first and then updates the option labels from the current
        /// dictionary.
        /// </summary>
        private void TranslationsUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged("ReadingMergingTranslation");
            PassAdjustedFailOptions.UpdateEnumListTranslations(translationDictionary());
        }
        #endregion
    }

    /// <summary>
    /// Adds no rules of its own on top of BaseValidator.
    /// </summary>
    public class ReadingMergingReadingViewModelValidator : BaseValidator<ReadingMergingReadingViewModel>
    {

    }
}
