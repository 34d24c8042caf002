/*
 * Holds one barcode reader's entry in a test reading: its id, availability, position, numeric code
 * and the chosen pass/fail result. Instances are built only through the static factory, which
 * constructs the view model and then registers the parent as a listener on its validity. Error and
 * message refreshes are forwarded to the parent passed in, and ToModel turns the edited state back
 * into a BarcodeReaderTestInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.Model.Test;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.ViewModel.ReadingMerging
{
    public class BarcodeReaderTestInfoViewModel : BaseTestReadingItemViewModel
    {
        /// <summary>
        /// Delegates to the parent's UpdateParentErrors and UpdateParentMessages, captured once in
        /// the constructor so the overrides below can forward to that parent.
        /// </summary>
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private EnumListItem<PassAdjustedFailNaOption> selectedResult;
        public bool Available { get; set; }

        public Position Position { get; set; }

        public EnumListItem<PassAdjustedFailNaOption> SelectedResult
        {
            get { return selectedResult; }
            set
            {
                selectedResult = value;
                RaisePropertyChanged();
            }
        }

        public int ReaderAsciiNumber { get; set; }

        public Guid ReaderId { get; set; }

        /// <summary>
        /// Construction and listener registration are kept together here so every instance reports
        /// validity changes to the parent given.
        /// </summary>
        public static BarcodeReaderTestInfoViewModel InitializeBarcodeReaderTestInfoViewModel(
            BaseValidatingViewModel parentListener, Guid readerId, int testPointOrder, bool available,
            Position position, int readerAsciiNumber, EnumListItem<PassAdjustedFailNaOption> selectedResult)
        {
            var ret = new BarcodeReaderTestInfoViewModel(parentListener, readerId, testPointOrder,
                available, position, readerAsciiNumber, selectedResult);
            ret.AddIsValidListener(parentListener);
            return ret;
        }

        private BarcodeReaderTestInfoViewModel(BaseValidatingViewModel parentListener, Guid readerId,
            int testPointOrder, bool available, Position position, int readerAsciiNumber,
            EnumListItem<PassAdjustedFailNaOption> selectedResult) : base(parentListener, testPointOrder)
        {
            updateParentErrors = parentListener.UpdateParentErrors;
            updateParentMessages = parentListener.UpdateParentMessages;
            ReaderId = readerId;
            Available = available;
            Position = position;
            SelectedResult = selectedResult;
            ReaderAsciiNumber = readerAsciiNumber;
        }

        public override void UpdateParentErrors()
        {
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        /// <summary>
        /// The entry has no child view models, so it contributes no messages of its own.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// A null SelectedResult yields a null result in the model rather than an exception.
        /// </summary>
        public BarcodeReaderTestInfo ToModel()
        {
            return new BarcodeReaderTestInfo(
                ReaderId,
                TestPointOrder,
                Available,
                Position,
                ReaderAsciiNumber,
                SelectedResult?.Value);
        }
    }

    /// <summary>
    /// Declares no rules, so it adds no checks beyond what BaseValidator itself does.
    /// </summary>
    public class BarcodeReaderTestInfoViewModelValidator : BaseValidator<BarcodeReaderTestInfoViewModel>
    {
    }
}
