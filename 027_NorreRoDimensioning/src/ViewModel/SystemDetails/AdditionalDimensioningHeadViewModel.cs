/*
 * Wraps a DimensioningHead model in a view model that has one of three modes, chosen by the
 * factory methods: an additional head, the main head, or a mockup with no parent and no model. The
 * private constructor copies the model's serial number, manufacturer, model and approval number
 * into the base, using empty strings when there is no model. It also stores a delegate that
 * returns the parent's AdditionalDimHeads, so that IsDuplicated can compare this head's serial
 * number against its siblings. Only ApprovalNumber is written back by ToModel, onto the same
 * stored model instance.
 */
using PRIRONOR.Certificates.DIM.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public class AdditionalDimensioningHeadViewModel : SystemComponentBaseViewModel
    {
        private readonly DimensioningHead dimensioningHead;
        private readonly Func<IEnumerable<AdditionalDimensioningHeadViewModel>> selectedDimHeads;

        public static AdditionalDimensioningHeadViewModel CreateAdditionalDimensioningHead(SystemDetailsViewModel parentViewModel, DimensioningHead headModel)
        {
            return new AdditionalDimensioningHeadViewModel(parentViewModel, headModel, false);
        }

        /// <summary>
        /// The system model is passed in where a head model is expected, and isMainHead is set to
        /// true. That flag makes ToModel refuse this instance and hides its delete button.
        /// </summary>
        public static AdditionalDimensioningHeadViewModel CreateMainDimensioninHead(SystemDetailsViewModel parentViewModel, DimensioningSystem headModel)
        {
            return new AdditionalDimensioningHeadViewModel(parentViewModel, headModel, true);
        }

        public static AdditionalDimensioningHeadViewModel CreateMockup()
        {
            // With no parent and no model, every text field starts as "", and the duplicate check
            // sees an empty list.
            return new AdditionalDimensioningHeadViewModel(null, null, false) { IsMockup = true };
        }

        private AdditionalDimensioningHeadViewModel(SystemDetailsViewModel parentViewModel, DimensioningHead headModel, bool isMainHead)
            : base(parentViewModel, headModel == null ? "" : headModel.SerialNumber, headModel == null ? "" : headModel.Manufacturer, headModel == null ? "" : headModel.Model, headModel == null ? "" : headModel.ApprovalNumber)
        {
            IsMainHead = isMainHead;
            this.dimensioningHead = headModel;
            // Without a parent there are no siblings to compare against, so IsDuplicated evaluates
            // to false.
            if (parentViewModel == null)
            {
                selectedDimHeads = () => Enumerable.Empty<AdditionalDimensioningHeadViewModel>();
            }
            else
            {
                selectedDimHeads = () => parentViewModel.AdditionalDimHeads;
            }
        }

        /// <summary>
        /// The clone passes a null parent, so its IsDuplicated is false, and it shares the same
        /// dimensioningHead instance. Its field values are re-read from that model rather than from
        /// the source view model, so an approval number edited on the source but not yet written
        /// back is not carried over.
        /// </summary>
        private AdditionalDimensioningHeadViewModel(AdditionalDimensioningHeadViewModel other)
            : this(null, other.dimensioningHead, other.IsMainHead)
        { }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the button's layout space, so rows stay aligned.
        /// </summary>
        public Visibility DeleteButtonVisible => (!IsMainHead && !IsMockup) ? Visibility.Visible : Visibility.Hidden;

        public bool IsDuplicated
        {
            get
            {
                // The sibling list includes this head itself, so a count above 1 means some other
                // head matches. For example, serials "AB1" and "ab1" give a count of 2, because
                // the comparison ignores case.
                return selectedDimHeads != null && selectedDimHeads().Count(x => x.SerialNumber.Equals(this.SerialNumber, StringComparison.InvariantCultureIgnoreCase)) > 1;
            }
        }

        public bool IsMainHead { get; }

        public override bool IsManufacturerEditable => false;

        public bool IsMockup { get; private set; }

        public override bool IsModelEditable => false;

        public override bool IsSerialNumberEditable => false;

        public override string SerialNumber
        {
            get { return base.SerialNumber; }
            set
            {
                base.SerialNumber = value;
                // The duplicate status depends on the serial number, so listeners are told to
                // re-read it after every change.
                RaisePropertyChanged(nameof(IsDuplicated));
            }
        }

        public override object Clone()
        {
            return new AdditionalDimensioningHeadViewModel(this);
        }

        public DimensioningHead ToModel()
        {
            // The main head's model is the system model, and a mockup has no model at all, so
            // neither can be returned as an additional head.
            if (IsMainHead || IsMockup) { throw new InvalidOperationException("Main Head and Mockup cannot be serialized as additional head."); }

            dimensioningHead.ApprovalNumber = ApprovalNumber;

            return dimensioningHead;
        }

        /// <summary>
        /// Raises a change for SerialNumber without altering its value, so that listeners re-read
        /// it and its rules.
        /// </summary>
        public void ValidateSerialNumber()
        {
            RaisePropertyChanged(nameof(SerialNumber));
        }
    }
}
