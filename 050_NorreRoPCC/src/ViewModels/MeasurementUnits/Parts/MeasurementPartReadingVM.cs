/*
 * Represents one measurement reading on a part together with the range it must fall into, and
 * derives a pass or fail result from them. RangeResult is not stored: each read calls
 * CalculatePass, which picks a fixed inclusive range from AcceptableRangeFunc and tests
 * ReadingValue against it. Because of that, the ReadingValue and AcceptableRangeFunc setters also
 * announce RangeResult, and the AcceptableRange setter announces AcceptableRangeDescription, a
 * translated label. ToModel maps the view model into a MeasurementReadingPartReading created by
 * the certificate data factory.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC;
using PRIRONOR.Certificates.PCC.Contracts;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PCC.Factories;
using System;
using System.Collections.Generic;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{
	/// <summary>
	/// MeasurementPartReadingVM
	/// </summary>
	public class MeasurementPartReadingVM : SystemPartInfoBaseVM
	{
        private decimal? _ReadingValue;
        private string _AcceptableRange;
        private string _AcceptableRangeFunc;
        private string _Argument;

        protected MeasurementPartReadingVM() : base()
        {
        }

        public MeasurementPartReadingVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, 
                dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        /// <summary>
        /// Returns null rather than a result when the function is unknown or no reading has been
        /// entered; it is virtual so derived readings can supply other ranges.
        /// </summary>
        protected virtual IndicationResult? CalculatePass()
        {
            var lowRangeMin = 5;
            var lowRangeMax = 50;
            var highRangeMin = 200;
            var highRangeMax = 500;

            // Upper-casing makes the match case-insensitive, and the null fallback sends a missing
            // function to the default branch instead of throwing.
            switch ((AcceptableRangeFunc ?? string.Empty).ToUpperInvariant())
            {
                case "FROM_5_TO_50":
                    if (!ReadingValue.HasValue)
                        return null;
                    // Both bounds are inclusive: a reading of 5 or 50 passes, and 4.99 or 50.01
                    // fails.
                    return ReadingValue >= lowRangeMin && ReadingValue <= lowRangeMax ? IndicationResult.Pass : IndicationResult.Fail;

                case "FROM_200_TO_500":
                    if (!ReadingValue.HasValue)
                        return null;
                    // The same inclusive test applies to 200 through 500, so 200 passes and 199.9
                    // fails.
                    return ReadingValue >= highRangeMin && ReadingValue <= highRangeMax ? IndicationResult.Pass : IndicationResult.Fail;
                
                default:
                    return null;
             }            
        }

        public override object ToModel()
        {
            // The mapper fills the target created by the factory from this view model's
            // properties, and the filled reading is returned.
            return _mapper.Map<MeasurementPartReadingVM, PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart.MeasurementReadingPartReading>(this, _certificateDataFactory.CreateMeasurementPartReading());
            
        }

        public decimal? ReadingValue
        {
            get { return _ReadingValue; }
            set
            {
                if (!EqualityComparer<decimal?>.Default.Equals(value, _ReadingValue))
                {
                    _ReadingValue = value;
                    RaisePropertyChanged("ReadingValue");
                    // RangeResult depends on the reading, so bindings are told to re-read it.
                    RaisePropertyChanged("RangeResult");
                }
            }
        }

        /// <summary>
        /// Looks up the translation under Label_ plus the range text, so a null AcceptableRange
        /// gives the key Label_ alone. Without a matching entry, the raw AcceptableRange is shown.
        /// </summary>
        public string AcceptableRangeDescription
        {
            get
            {
                if (!Translations.ContainsKey("Label_" + AcceptableRange))
                    return AcceptableRange;
                return Translations["Label_" + AcceptableRange];
            }
        }

        public string AcceptableRange
        {
            get { return _AcceptableRange; }
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _AcceptableRange))
                {
                    _AcceptableRange = value;
                    RaisePropertyChanged("AcceptableRange");
                    RaisePropertyChanged("AcceptableRangeDescription");
                }
            }
        }

        /// <summary>
        /// Changing the function alters RangeResult, so RangeResult is announced along with
        /// AcceptableRangeFunc.
        /// </summary>
        public string AcceptableRangeFunc
        {
            get { return _AcceptableRangeFunc; }
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _AcceptableRangeFunc))
                {
                    _AcceptableRangeFunc = value;
                    RaisePropertyChanged("AcceptableRangeFunc");
                    RaisePropertyChanged("RangeResult");
                }
            }
        }

        /// <summary>
        /// Recomputed on every read; views see changes only through the notifications raised by the
        /// ReadingValue and AcceptableRangeFunc setters.
        /// </summary>
        public IndicationResult? RangeResult
        {
            get { return CalculatePass(); }
        }

        public string Argument
        {
            get { return _Argument; }
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _Argument))
                {
                    _Argument = value;
                    RaisePropertyChanged("Argument");
                }
            }
        }
    }
}
