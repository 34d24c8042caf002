/*
 * Holds the model, serial number, resistance, temperature and argument of one measurement part and
 * turns them into a MeasurementReadingPartModel for the certificate. Each property setter stores a
 * value only when it differs from the current one and then raises change notification under the
 * property's name, which bound views and MeasurementPartModelVMValidator rely on. ToModel hands
 * the whole view model to the type mapper, which fills a model created by the certificate data
 * factory.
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
	/// MeasurementPartModelVM
	/// </summary>
	public class MeasurementPartModelVM : SystemPartInfoBaseVM
	{
        /// <summary>
        /// Only the matching property setters write these backing fields, so every change passes
        /// through the notification logic.
        /// </summary>
        private string _Model;
        private string _SerialNumber;
        /// <summary>
        /// Nullable, so a resistance that has not been entered stays distinct from 0, which the
        /// validator's NotNull check depends on.
        /// </summary>
        private decimal? _ResistanceValue;
        private decimal? _TemperatureValue;
        private string _Argument;

        /// <summary>
        /// The protected parameterless constructor lets derived types be built without passing
        /// dependencies.
        /// </summary>
        protected MeasurementPartModelVM() : base()
        {
        }

        public MeasurementPartModelVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, PRIRONOR.Certificates.PCC.Factories.ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, 
                dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        public override object ToModel()
        {
            // Build NumberDisplay models        

            int temperature = 22;
            var ndNumericTestVariable = (NumberDisplay)11d;
            var targetResistanceValue = new DecimalNumberDisplay(ndNumericTestVariable);
            _mapper.Map<DecimalNumberDisplay, decimal?>(targetResistanceValue, null);
            var targetTemperatureValue = new DecimalNumberDisplay();
            decimal? inputTemperatureValue = temperature;
            _mapper.Map<decimal?, DecimalNumberDisplay>(inputTemperatureValue, targetTemperatureValue);


            // The factory supplies the target instance, and the mapper fills it from this view
            // model's properties; the mapped model is what ToModel returns.
            return _mapper.Map<MeasurementPartModelVM, PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart.MeasurementReadingPartModel>(this, _certificateDataFactory.CreateMeasurementPartModel());
            
        }

        public string Model
        {
            get { return _Model; }
            set
            {
                // The default string comparer is ordinal and case-sensitive, so setting "abc" over
                // "ABC" notifies, setting the same text again does not, and null and empty count
                // as different.
                if (!EqualityComparer<string>.Default.Equals(value, _Model))
                {
                    _Model = value;
                    RaisePropertyChanged("Model");
                }
            }
        }

        public string SerialNumber
        {
            get { return _SerialNumber; }
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _SerialNumber))
                {
                    _SerialNumber = value;
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }

        public decimal? ResistanceValue
        {
            get { return _ResistanceValue; }
            set
            {
                // Nullable decimal equality treats null as equal only to null and compares numbers
                // by value, so 1.0 replacing 1.00 raises no notification.
                if (!EqualityComparer<decimal?>.Default.Equals(value, _ResistanceValue))
                {
                    _ResistanceValue = value;
                    RaisePropertyChanged("ResistanceValue");
                }
            }
        }

        public decimal? TemperatureValue
        {
            get { return _TemperatureValue; }
            set
            {
                if (!EqualityComparer<decimal?>.Default.Equals(value, _TemperatureValue))
                {
                    _TemperatureValue = value;
                    RaisePropertyChanged("TemperatureValue");
                }
            }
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
