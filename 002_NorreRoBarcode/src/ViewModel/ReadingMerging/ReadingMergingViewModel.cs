/*
 * Drives the reading-merging screen by building one ReadingMergingReadingViewModel per test point
 * and showing them through a collection view grouped by each row's translated barcode position
 * title. As focus moves between rows, the illustration path is rebuilt from that row's position
 * and location, and Save writes every row back into the TestProcedure. Reader column visibility is
 * taken from the first row only.
 */
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.Model.Test;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using FluentValidation;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Linq;
using NorreRo.Core.Models;
using System;
using System.Collections;
using System.Collections.Generic;

namespace NorreRo.Barcode.ViewModel.ReadingMerging
{
    public class ReadingMergingViewModel : BaseReadingBasedTestProcedureViewModel<BarcodePosition>
    {
        #region Properties
        /// <summary>
        /// The default view of Readings, which carries the grouping that is refreshed when
        /// translations change.
        /// </summary>
        public ICollectionView GroupedReadingView { get; set; }

        /// <summary>
        /// Placeholders are {0} TestName, {1} TestType, {2} position and {3} location; with no
        /// focused row this gives
        /// /NorreRo.Core;component/Resources/Images/Barcode/ReadingMerging/Position.png.
        /// </summary>
        public override string ImageResourcePath => @"/NorreRo.Core;component/Resources/Images/Barcode/{0}/{1}{2}{3}.png";

        public override string TestType => "Position";

        public override string TestName => "ReadingMerging";

        #endregion

        #region InitializeMethod

        public static ReadingMergingViewModel InitializeReadingMergingViewModelViewModel(
            BaseTestRunViewModel<BarcodeCertificate> baseViewModel, 
            TestProcedure<BarcodePosition> testProcedure)
        {
            return new ReadingMergingViewModel(
                baseViewModel,
                BarcodeTest.ReadingMerging.ToString(),
                testProcedure);
        }

        private ReadingMergingViewModel(BaseTestRunViewModel<BarcodeCertificate> baseViewModel, string screenName, TestProcedure<BarcodePosition> testProcedure) 
            : base(baseViewModel, screenName, testProcedure, false)
        {
            // InitializeReadings is deferred, and the ObservableCollection enumerates it once, so
            // each row is built and subscribed once; enumerating it again would create new,
            // separate rows.
            Readings = new ObservableCollection<BaseTestReadingItemViewModel>(InitializeReadings(testProcedure));
            // Sets the image before any row has focus, with empty position and location.
            ImageUri = GetFormatedImageUri();

            GroupedReadingView = CollectionViewSource.GetDefaultView(Readings);
            // The group key is the property name as a string and must match
            // ReadingMergingTranslation on the row.
            var propertyGroupDescription = new PropertyGroupDescription("ReadingMergingTranslation");
            GroupedReadingView.GroupDescriptions.Add(propertyGroupDescription);
        }
        #endregion

        #region Public Methods
        public override void Save()
        {
            // Assumes every reading is a ReadingMergingReadingViewModel; Cast throws
            // InvalidCastException for any other type.
            TestProcedure.UpdateValues(Readings.Cast<ReadingMergingReadingViewModel>().Select(x => x.ToModel()));
        }
        #endregion Public Methods

        #region Private Methods
        protected override void FocusedPointChanged(BaseTestReadingItemViewModel reading)
        {
            // If the reading is null or not a row, both values are null and the image falls back
            // to the unfocused path.
            var barcodeReadingData = reading as ReadingMergingReadingViewModel;
            ImageUri = GetFormatedImageUri(barcodeReadingData?.BarcodePosition, barcodeReadingData?.Location);
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // Regrouping is needed because the group key itself is a translated string that has
            // just changed.
            GroupedReadingView.Refresh();
        }

        private string GetFormatedImageUri(BarcodePosition? position = null, LocationOption? location = null)
        {
            return string.Format(ImageResourcePath, TestName, TestType, position?.ToString() ?? "", location?.ToString() ?? "");
        }

        private IEnumerable<ReadingMergingReadingViewModel> InitializeReadings(TestProcedure<BarcodePosition> testProcedure)
        {
            return testProcedure.TestPoints
                .Select(x =>
                {
                    var readingMergingReading = ReadingMergingReadingViewModel.InitializeReadingMergingReadingViewModel(this, x);
                    readingMergingReading.GotFocus += FocusedPointChanged;
                    return readingMergingReading;
                });
        }
        #endregion Private Methods

        /// <summary>
        /// Only the first row's reader count decides column visibility; with no rows every column
        /// is hidden, and a later row with more readers gets no extra columns.
        /// </summary>
        public bool ReaderVisibility1 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility1;

        public bool ReaderVisibility2 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility2;

        public bool ReaderVisibility3 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility3;

        public bool ReaderVisibility4 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility4;

        public bool ReaderVisibility5 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility5;

        public bool ReaderVisibility6 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility6;

        public bool ReaderVisibility7 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility7;

        public bool ReaderVisibility8 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility8;

        public bool ReaderVisibility9 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility9;

        public bool ReaderVisibility10 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility10;

        public bool ReaderVisibility11 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility11;

        public bool ReaderVisibility12 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility12;

        public bool ReaderVisibility13 => Readings != null && Readings.Count > 0 && (Readings[0] as ReadingMergingReadingViewModel).ReaderVisibility13;

        public override bool IsValid
        {
            get
            {
                if (base.IsValid == false)
                {
                    return false;
                }

                // Valid only when the base rules pass and every row is valid.
                return Readings.All(x => x.IsValid);
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Readings.SelectMany(x => x.Messages);
        }
    }

    public class ReadingMergingViewModelValidator : BarcodeBaseTestViewModelValidator<ReadingMergingViewModel>
    {
    }
}
