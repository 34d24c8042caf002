/*
 * Loads and saves the 4000TOCe flow meter and temperature test on a certificate's full TOC
 * calibration data. TryResume copies a stored test back into the screen and rebuilds the grouped
 * calibration info rows. Save does the reverse: it writes a freshly built test model into the
 * certificate before calling the base Save.
 */
using AutoMapper;

using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;

using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.TypeMapping;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.Helpers;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationFlowMeter_4000TOCeVM : CalibrationFlowMeter_4000TOCVM
    {
        public CalibrationFlowMeter_4000TOCeVM(IPPMCertificate certificate, IProxy proxy,
            ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider,
                  mapper, certificateDataFactory, screenChildFactory)
        {
            // The base constructor runs first, so this false replaces any value the base assigns.
            ShowMarkNAFootnote = false;
        }

        protected override bool TryResume()
        {
            // The as casts and ?. yield null for another calibration type or another test model,
            // instead of throwing.
            FlowMeterTemperatureTest_4000TOCe testORMolel = ((CurrentCertificate.Calibration as CalibrationData_TOC_Full)
                ?.FlowMeterTemperatureTest as FlowMeterTemperatureTest_4000TOCe);

            // Returns false unless the certificate is resumed and already holds a 4000TOCe test.
            if (!CurrentCertificate.IsResumed || testORMolel == null)
                return false;

            _mapper.Map(testORMolel, this);

            // Each stored item is mapped into a view model created for the flow meter setting. The
            // items are then grouped by Section, with one group view model per section. A null
            // list adds no groups.
            CalibrationInfoData.AddRange((testORMolel.FlowMeterCalibrationInfoData?.Select(si =>
                    _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si,
                        _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter))) ??
                Enumerable.Empty<CalibrationInfoBaseVM>())
                    .GroupBy(grp => grp.Section).Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));

            return true;
        }

        protected override void Save()
        {
            // Reuses the existing full TOC calibration so its other data is kept, and creates one
            // only when none is present.
            CalibrationData_TOC_Full calibration = (CurrentCertificate.Calibration as CalibrationData_TOC_Full)
                                                    ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();

            // Assigning it back attaches a newly created calibration to the certificate.
            CurrentCertificate.Calibration = calibration;

            // A fresh factory model is filled from this screen, so any earlier test is replaced
            // rather than edited.
            var testORModel = _mapper.Map<CalibrationFlowMeter_4000TOCeVM, FlowMeterTemperatureTest_4000TOCe>(this,
                                _certificateDataFactory.CreateFlowMeterTemperatureTestFor_4000Toce());

            calibration.FlowMeterTemperatureTest = testORModel;

            //Save input Data Service
            testORModel.FlowMeterCalibrationInfoData.Clear();
            // Clearing first leaves exactly the current rows, flattened from all section groups.
            testORModel.FlowMeterCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData).Select(si => si.ToModel()));

            // Asks for four fixed decimals ("F4", so 1.5 becomes 1.5000) on each of the six
            // temperature adder and multiplier values.
            testORModel.TemperatureCalibrationAdderT1Value.TrySetFormat("F4");
            testORModel.TemperatureCalibrationMultT1Value.TrySetFormat("F4");
            testORModel.TemperatureVerificationAdderT1Value.TrySetFormat("F4");
            testORModel.TemperatureVerificationAdderT2Value.TrySetFormat("F4");
            testORModel.TemperatureVerificationMultT1Value.TrySetFormat("F4");
            testORModel.TemperatureVerificationMultT2Value.TrySetFormat("F4");
            // Called last, so the base Save sees the certificate already holding the new test.
            base.Save();
        }
    }
}
