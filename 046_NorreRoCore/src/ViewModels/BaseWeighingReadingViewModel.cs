/*
 * Base for weighing readings that can be shown in their own range or one range above or below. It
 * keeps the display format strings in step with readability and verification. RangeOffset, limited
 * to -1, 0 or 1, picks CurrentRange relative to ReadingRange. The increase and decrease commands
 * move it one step, reset readability and round the reading. Setting Reading passes the value
 * through ShouldUpdateReading before handing it to ReadingUpdated along with the last tare.
 */
using System;
using FluentValidation;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.Core.ViewModels
{
    public abstract partial class BaseWeighingReadingViewModel<T, TC> : BaseReadingViewModel<T, TC>
        where T : BaseTestViewModel<TC>
        where TC : IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData>
    {
        private DelegateCommand _increaseRangeCommand;
        private DelegateCommand _decreaseRangeCommand;

        //fields
        protected double _reading;
        private double _readability;
        private double _verification;
        private string _VerificationFormatString;
        private string _formatString;
        private string _readabilityFormatString;
        private string _verificationDivByTenFormatString;
        private double _increment;
        private double _decrement;

        protected BaseWeighingReadingViewModel(T testViewModel) :
            base(testViewModel)
        {

        }

        #region RangeCommands

        public DelegateCommand IncreaseRangeCommand
        {
            get
            {
                return _increaseRangeCommand ?? (_increaseRangeCommand = new DelegateCommand(IncreaseRange, CanIncreaseRange));
            }
        }

        public DelegateCommand DecreaseRangeCommand
        {
            get
            {
                return _decreaseRangeCommand ?? (_decreaseRangeCommand = new DelegateCommand(DecreaseRange, CanDecreaseRange));
            }
        }
        #endregion

        #region RangeLogic
        protected int RangeOffset { get; set; }
        protected Range ReadingRange { get; set; }
        
        /// <summary>
        /// Offset -1 picks the previous range and 1 the next. If that neighbour is null, or
        /// ReadingRange is null, the reading range itself is returned. For example, with offset 1
        /// on the highest range, Next is null and CurrentRange stays on ReadingRange.
        /// </summary>
        protected Range CurrentRange
        {
            get
            {
                Range toReturn = ReadingRange;

                if (RangeOffset == -1 && ReadingRange != null)
                {
                    toReturn = ReadingRange.Previous;
                }

                if (RangeOffset == 1 && ReadingRange != null)
                {
                    toReturn = ReadingRange.Next;
                }

                return toReturn ?? ReadingRange;
            }
        }

        public int GetRangeOffset()
        {
            return RangeOffset;
        }

        public void SetRangeOffset(int offset)
        {
            // Offsets outside -1 to 1 are ignored, leaving both the offset and readability as they
            // were.
            if (offset > 1 || offset < -1)
                return;

            RangeOffset = offset;
            ResetReadability();
        }

        protected bool CanIncreaseRange()
        {
            // Enabled only while a higher range exists and the offset has not yet reached 1, so a
            // reading can move at most one range above its own.
            return CurrentRange != null && CurrentRange.Next != null && RangeOffset < 1;
        }

        public virtual void IncreaseRange()
        {
            if (RangeOffset < 1)
            {
                RangeOffset++;
            }
            // Readability is reset after the offset changes and before rounding, so Reading is
            // rounded with the readability in force after the change.
            ResetReadability();
            Reading = Reading.RoundToNearest(Readability);
        }

        protected bool CanDecreaseRange()
        {
            // Mirrors CanIncreaseRange: a lower range must exist and the offset must still be
            // above -1.
            return CurrentRange != null && CurrentRange.Previous != null && RangeOffset > -1;
        }

        public virtual void DecreaseRange()
        {
            if (RangeOffset > -1)
            {
                RangeOffset--;
            }
            ResetReadability();
            Reading = Reading.RoundToNearest(Readability);
        }

        #endregion

        #region ReadingRelated
        public virtual double Reading
        {
            get
            {
                return _reading;
            }
            set
            {
                // The base check accepts every value, and overrides can refuse one. The setter
                // does not write _reading itself. An accepted value goes to ReadingUpdated
                // together with LastTare.
                if (ShouldUpdateReading(value))
                {
                    ReadingUpdated(value, LastTare);
                }
            }
        }

        protected virtual bool ShouldUpdateReading(double value)
        {
            return true;
        }

        /// <summary>
        /// Both values are only held here. Reading passes LastTare on with every accepted value.
        /// </summary>
        protected double LastLoad { get; set; }
        protected double LastTare { get; set; }
        #endregion

        public virtual double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);
                // FormatString follows every readability change. ReadabilityFormatString does not,
                // because it is only recomputed when Verification is set (and by ResetReadability).
                FormatString = Readability.GetFormatString();
            }
        }

        public virtual double Verification
        {
            get { return _verification; }
            set
            {
                _verification = value;
                RaisePropertyChanged(() => Verification);
                // The readability format is recomputed from the current Readability. Readability
                // therefore has to be set before Verification for this string to match it.
                ReadabilityFormatString = Readability.GetFormatString();
                VerificationFormatString = Verification.GetFormatString();
                // Uses one tenth of the verification value, so a verification of 0.1 gives the
                // format for 0.01.
                VerificationDivByTenFormatString = (Verification / 10).GetFormatString();

               
            }
        }

        /// <summary>
        /// Computed on each read from BoundaryReadability, with no change notification of its own.
        /// </summary>
        public string BoundaryReadabilityFormatString
        {
            get { return BoundaryReadability.GetFormatString(); }
        }

        public string BoundaryVerificationFormatString
        {
            get { return BoundaryVerification.GetFormatString(); }
        }

        public virtual string VerificationFormatString
        {
            get { return _VerificationFormatString; }
            set
            {
                // Unlike the other format strings, this one raises a change only when the new
                // value differs.
                if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(value, _VerificationFormatString))
                {
                    _VerificationFormatString = value;
                    RaisePropertyChanged("VerificationFormatString");
                }
            }
        }
        public virtual string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged(() => FormatString);
            }
        }
        public string ReadabilityFormatString
        {
            get { return _readabilityFormatString; }
            set
            {
                _readabilityFormatString = value;
                RaisePropertyChanged(() => ReadabilityFormatString);
            }
        }
        public string VerificationDivByTenFormatString
        {
            get { return _verificationDivByTenFormatString; }
            set
            {
                _verificationDivByTenFormatString = value;
                RaisePropertyChanged(() => VerificationDivByTenFormatString);
            }
        }

        public double Increment
        {
            get { return _increment; }
            set
            {
                _increment = value;
                RaisePropertyChanged(() => Increment);
            }
        }

        public double Decrement
        {
            get { return _decrement; }
            set
            {
                _decrement = value;
                RaisePropertyChanged(() => Decrement);
            }
        }
    }
}
