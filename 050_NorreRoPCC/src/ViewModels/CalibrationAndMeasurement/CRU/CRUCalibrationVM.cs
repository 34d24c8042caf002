/*
 * Edits a CRU calibration made of a comment, a list of constant entries and a list of sensor
 * measurement entries, and converts it to and from the stored PCCCalibration_CRU model. Resume
 * copies stored values into the entry view models that already exist, and GetCalibration builds a
 * new model from their current values. Validity and messages are gathered from the view model
 * itself and from every entry. Neither collection is filled here, so both must already hold their
 * entries before Resume is called, or nothing is read.
 */
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU
{
    public class CRUCalibrationVM : BaseChildVM<IPCCCertificate, CalibrationVM>, ICalibrationDisplayModel
    {
        #region Constructor 
        public CRUCalibrationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider, CalibrationVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        } 
        #endregion

        #region Properties
        /// <summary>
        /// Order matters: stored entries are matched to these by position, not by type.
        /// </summary>
        public ObservableCollection<CRUConstantEntryVM> Constants { get; } = new ObservableCollection<CRUConstantEntryVM>();
        public ObservableCollection<SensorMeasurementEntry> SensorMeasurements { get; } =
            new ObservableCollection<SensorMeasurementEntry>();

        #region Public
        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                if(_comments == value)
                    return;

                _comments = value;
                RaisePropertyChanged(() => Comments);
            }
        }
        #endregion
        #endregion

        #region Public methods 

        public override bool IsValid
        {
            get
            {
                // Valid only when the base checks pass and every constant and sensor entry is
                // valid; an empty collection counts as valid.
                return base.IsValid && Constants.All(x => x.IsValid) && SensorMeasurements.All(x => x.IsValid);
            }
        }

        public void Resume(PCCCalibration calibration)
        {
            var c = calibration as PCCCalibration_CRU;
            // Any other calibration kind, or null, throws before any property is touched.
            if(c == null) throw new ArgumentException("Incorrect calibration type");

            Comments = c.Comments;

            if (c.ConstantEntries != null)
            {
                //Assume the sizes are the same and order is the same
                for (int i = 0; i < Constants.Count; ++i)
                {
                    // Reads up to the shorter of the two lengths. With two constant view models
                    // and three stored entries, entries 0 and 1 are read and the third is ignored;
                    // with one stored entry, the second view model keeps its current values.
                    if (i < c.ConstantEntries.Length)
                    {
                        Constants[i].ReadConstantEntry(c.ConstantEntries[i]);
                    }
                }
            }

            // A missing sensor list leaves the sensor entries as they were, though the comment and
            // constants have already been set.
            if (c.SensorEntries == null) return;

            //Assume the sizes are the same and order is the same
            for (int i = 0; i < SensorMeasurements.Count; ++i)
            {
                if (i < c.SensorEntries.Length)
                {
                    SensorMeasurements[i].ReadSensorEntry(c.SensorEntries[i]);
                }
            }
        }

        public void OnEnter()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Constant messages come first, then sensor messages, each in collection order.
            return Constants.SelectMany(x => x.Messages).Concat(
                   SensorMeasurements.SelectMany(x => x.Messages));
        }

        public PCCCalibration GetCalibration()
        {
            // Arrays are built fresh on each call in collection order, so calling Resume with the
            // result lines the entries up again by position.
            return new PCCCalibration_CRU
            {
                Comments = Comments,
                ConstantEntries = Constants.Select(x => x.CreateConstantEntry()).ToArray(),
                SensorEntries = SensorMeasurements.Select(x => x.CreateSensorEntry()).ToArray(),
            };
        }
        #endregion

        #region Interface Members

        ObservableCollection<Message> ICalibrationDisplayModel.Messages => this.Messages;
        #endregion
    }
}
