/*
 * Edits an M300ISMM800 calibration as a variable number of analog output sections, each holding
 * the readings of one output. The count property grows or shrinks the section list. On the as-left
 * pass, OnEnter instead derives the count from the as-found calibration and locks it.
 * GetCalibration flattens every section's outputs into one array. Resume groups stored outputs by
 * Index, resizes the list to the number of groups and hands each group to its matching section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
    public class M300ISMM800CalibrationVM : BaseChildVM<IPCCCertificate, CalibrationVM>, ICalibrationDisplayModel
    {
        #region Fields

        private int? _numberOfOutputs;

        #endregion

        #region Constructor 

        public M300ISMM800CalibrationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider,
            CalibrationVM parentVm) :
            base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            // OnEnter runs on every OnEntering event, so the as-found count is reapplied each time
            // the screen is entered.
            OnEntering += OnEnter;
        } 

        #endregion

        #region Properties 

        /// <summary>
        /// Starts editable; OnEnter is the only code here that changes it, and nothing here sets it
        /// back to true.
        /// </summary>
        public bool NumberOfOutputsEnabled { get; private set; } = true;

        public int? NumberOfOutputs
        {
            get { return _numberOfOutputs; }
            set
            {
                // Once locked, edits through the binding are dropped silently; OnEnter and Resume
                // resize through SetOutputs directly.
                if(!NumberOfOutputsEnabled)
                    return;

                if (_numberOfOutputs != value)
                {
                    // A null value is passed as 0, which removes every section and stores 0 rather
                    // than null.
                    SetOutputs(value.GetValueOrDefault());
                }
            }
        }

        public ObservableCollection<AnalogOutputReadingsSectionVM> Outputs { get; } = new ObservableCollection<AnalogOutputReadingsSectionVM>(); 

        #endregion

        #region Methods 

        public override bool IsValid
        {
            get 
            {
                return base.IsValid && Outputs.All(x => x.IsValid);
            }
        }

        private void SetOutputs(int value)
        {
            if (Outputs.Count > value)
            {
                while (Outputs.Count > value)
                {
                    Outputs.RemoveAt(Outputs.Count-1);
                }
            }
            else if(Outputs.Count < value)
            {
                // New sections are numbered on from the current count: with 2 sections and a value
                // of 4, sections 3 and 4 are added.
                var count = Outputs.Count + 1;
                while (Outputs.Count < value)
                {
                    Outputs.Add(new AnalogOutputReadingsSectionVM(CurrentCertificate, ProxyAccess, Navigation, 
                            Language, ScreenName, _dateTimeFormatProvider, this, count++));
                }
            }
            
            // Stored and announced even when the count was already equal, so after a call with a
            // non-negative value the field equals the section count.
            _numberOfOutputs = value;
            RaisePropertyChanged(() => NumberOfOutputs);
        }

        public void OnEnter()
        {
            // Only the as-left (calibration) pass derives the count from as-found data; any other option
            // leaves the count editable.
            if(StoredOption != Options.AsLeft) return;

            var calibration = CurrentCertificate.CalibrationAsFound as PCCCalibration_M300ISMM800;

            if (calibration?.Outputs == null) return;

            // Counts distinct output indices, so stored outputs with indices 1, 1 and 2 give two
            // sections.
            SetOutputs(calibration.Outputs.Select(x => x.Index).Distinct().Count());
            NumberOfOutputsEnabled = false;
            RaisePropertyChanged(() => NumberOfOutputsEnabled);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Outputs.SelectMany(x => x.Messages);
        }

        public PCCCalibration GetCalibration()
        {
            return new PCCCalibration_M300ISMM800
            {
                Outputs = Outputs.SelectMany(x => x.CreateOutput()).ToArray()
            };
        }

        public void Resume(PCCCalibration calibration)
        {
            var c = calibration as PCCCalibration_M300ISMM800;
            if (c == null) throw new ArgumentException("Incorrect calibration type");

            // A stored calibration without outputs leaves the current sections and count
            // unchanged.
            if (c.Outputs == null) return;

            //Group all measurements for each output
            var groupedMeasurements = c.Outputs.GroupBy(o => o.Index);

            //Populate outputs. Assume the readings match
            SetOutputs(groupedMeasurements.Count());

            // The join pairs a section with the group whose Index equals its OutputIndex; a
            // section or group with no partner is skipped.
            foreach (var output in Outputs.Join(groupedMeasurements, outputVm => outputVm.OutputIndex, output => output.Key, (outputVm, output) => new {OutputVm = outputVm, Output = output}))
            {
                output.OutputVm.ReadOutput(output.Output);
            }
        }

        #endregion

        #region Interface Members 

        ObservableCollection<Message> ICalibrationDisplayModel.Messages => Messages;
        #endregion
    }
}
