/*
 * Holds one weighing reading and keeps its readability and display format in step. Setting Reading
 * passes through an overridable gate, then stores the value, notifies, and recomputes readability
 * from the device. The readability setter in turn derives the format string.
 */
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels
{
    /// <summary>
    /// Represents a weighing reading
    /// </summary>
    public abstract class CwPvWeighingReadingViewModel<TV> : BaseReadingViewModel<TV, ICwPvCertificate>
        where TV : BaseTestViewModel<ICwPvCertificate>
    {
        protected CwPvWeighingReadingViewModel(TV testViewModel)
            : base(testViewModel)
        { }

        /// <summary>
        /// Readability is looked up from the device at the current Reading, so this must run after
        /// the new value is stored.
        /// </summary>
        protected virtual void ResetReadability()
        {
            Readability = CurrentCertificate.Device.GetReadability(Reading, 0);
        }

        #region Reading

        private double _reading;

        public double Reading
        {
            get { return _reading; }
            set
            {
                // Update the load if is different
                if (ShouldUpdateReading(value))
                {
                    ReadingUpdated(value);
                }
            }
        }

        /// <summary>
        /// Derived readings can override this to reject a value; returning false leaves the stored
        /// reading, readability and format untouched.
        /// </summary>
        protected virtual bool ShouldUpdateReading(double value)
        {
            return true;
        }

        protected virtual void ReadingUpdated(double load)
        {
            _reading = load;
            RaisePropertyChanged(() => Reading);
            ResetReadability();
        }

        #endregion

        public virtual double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);
                // FormatString is rebuilt on every assignment, even when the readability is
                // unchanged.
                FormatString = Readability.GetFormatString();
            }
        }

        private double _readability;

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged(() => FormatString);
            }
        }

        private string _formatString;
    }
}
