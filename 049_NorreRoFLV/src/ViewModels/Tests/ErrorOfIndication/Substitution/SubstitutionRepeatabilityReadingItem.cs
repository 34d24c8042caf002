/*
 * A single reading of a substitution repeatability test. It raises IndicationChanged whenever
 * Indication or Delta is set. Readability and verification come from the parent test's current
 * range on multi-range devices, or else from the device range containing the indication. It makes
 * its parent a validity listener on creation and removes it on disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication.Substitution
{
    public class SubstitutionRepeatabilityReadingItem:RepeatabilityReadingItem
    {
        public event EventHandler IndicationChanged;

        internal SubstitutionRepeatabilityTestViewModel ParentVm { get; }

        public SubstitutionRepeatabilityReadingItem(SubstitutionRepeatabilityTestViewModel testViewModel , int position) : base(testViewModel)
        {
            // The same parent is handed to the base constructor and kept here, so readings can
            // reach the substitution point and its test.
            ParentVm = testViewModel ?? throw new ArgumentNullException(nameof(testViewModel));
            Position = position;
            this.AddIsValidListener(ParentVm);
        }
        
        public override double? Indication
        {
            get { return base.Indication; }
            set
            {
                base.Indication = value;
                // Raised after the base setter runs, so handlers read the new value; it fires on
                // every set, including null.
                IndicationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override double? Delta
        {
            get => base.Delta;
            set
            {
                base.Delta = value;
                IndicationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override double Readability
        {
            get
            {
                return IsMultiRange ? ParentVm.SubstitutionPoint.TestViewModel.CurrentRange.Readability : CurrentWeightRange.Readability;
            }
        }
        public override double Verification => IsMultiRange ? ParentVm.SubstitutionPoint.TestViewModel.CurrentRange.Verification : CurrentWeightRange.Verification;

        public string Unit => CurrentCertificate.Device.UnitOfMeasure;

        /// <summary>
        /// A null indication is looked up as load 0.
        /// </summary>
        public Range CurrentWeightRange => CurrentCertificate.Device.GetRangeByLoad(Indication.GetValueOrDefault());

        public int Position { get; }

        private bool IsMultiRange => CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;

        /// <summary>
        /// Clearing both values raises IndicationChanged twice, once per setter.
        /// </summary>
        internal void Reset()
        {
            Indication = null;
            Delta = null;
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // A reading has no children; only its own messages count.
            return Enumerable.Empty<Message>();
        }

        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            // Mirrors the listener registration made in the constructor.
            this.RemoveIsValidListener(ParentVm);
        }



        public class SubstitutionRepeatabilityReadingItemValidator : BaseValidator<SubstitutionRepeatabilityReadingItem>
        {
            public SubstitutionRepeatabilityReadingItemValidator()
            {
                // The null-conditionals with "?? false" switch the rule off when there is no
                // substitution point, instead of throwing.
                RuleFor(x => x.Indication).NotNull().When(x => (x.ParentVm.SubstitutionPoint?.SubstitutionPointsDidNotFailAndAreRequired ?? false) && (x.ParentVm.SubstitutionPoint?.NeedsRepeatabilityTest ?? false))
                    .WithMessage("SubstitutionRepeatabilityIndicationRequired");
                // Delta is required under the same conditions as Indication, and only while
                // DeltaVisible is true.
                RuleFor(x => x.Delta).NotNull().When(x => (x.ParentVm.SubstitutionPoint?.SubstitutionPointsDidNotFailAndAreRequired ?? false) && (x.ParentVm.SubstitutionPoint?.NeedsRepeatabilityTest ?? false) && x.DeltaVisible)
                    .WithMessage("SubstitutionRepeatabilityDeltaRequired");
            }
        }
    }
}
