/*
 * Drives the radiation measurement test step. It loads the available diagrams and selects the one
 * for the certificate's device model, or the diagram saved on the certificate. Choosing a diagram
 * sets elevation mode, the image paths and NumberOfReadings, which adds or removes
 * RadiationMeasurementViewModel rows and relabels every row. Row validity reaches IsValid through
 * Children. Save maps the view model onto the certificate's RadiationMeasurements with AutoMapper
 * and marks the certificate complete.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrSc.Models.RadiationMeasurements;
using PRIRONOR.Certificates.XrSc.Models;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.XrSc.Processes;

namespace NorreRo.XrSc.ViewModels.Tests
{
    public class RadiationMeasurementsTestViewModel : BaseTestViewModel<IXrScCertificate>
    {
        string _selectedDiagram;
        IModelDiagramsProcess _modelDiagramsProcess;
        IEnumerable<string> _diagramImagePaths;
        int _numberOfReadings;
        /// <summary>
        /// Maps a 1-based reading position to an elevation key; it has six entries, so elevation
        /// mode can label at most six readings before the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, string> ElevationMappings;
        bool _isElevationMode;

        public RadiationMeasurementsTestViewModel(BaseTestRunViewModel<IXrScCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            // Created before SelectedDiagram is set below, because the setter resizes this
            // collection through NumberOfReadings.
            Measurements = new ObservableCollection<RadiationMeasurementViewModel>();
            ElevationMappings = new Dictionary<int, string> {
                { 1, "Top" },
                { 2, "Front" },
                { 3, "Left" },
                { 4, "Right" },
                { 5, "Rear" },
                { 6, "Bottom" }
            };

            _modelDiagramsProcess = Proxy.Current.Get<IModelDiagramsProcess>();

            Diagrams = _modelDiagramsProcess.GetDiagrams();

            // Without a certificate the selection is null, which leaves zero rows and an empty
            // image list.
            SelectedDiagram = CurrentCertificate != null ? _modelDiagramsProcess.GetDiagram(CurrentCertificate.Device.Model) : null;

            if (CurrentCertificate != null)
            {
                // A diagram saved on the certificate takes precedence over the model default;
                // setting SelectedDiagram a second time resizes and relabels the rows again.
                SelectedDiagram = CurrentCertificate.RadiationMeasurements.SelectedDiagram ?? SelectedDiagram;
                // The readings stored for that diagram (a resumed certificate's) are shown again in
                // their order, so that the next save keeps them.
                var stored = CurrentCertificate.RadiationMeasurements.Measurements;
                // Copies by index and stops at the shorter list, so surplus stored readings are
                // dropped and extra rows stay empty; e.g. 4 stored readings and 6 rows fill rows 0
                // to 3.
                for (var i = 0; stored != null && i < stored.Count && i < Measurements.Count; i++)
                    Measurements[i].Reading = stored[i].Reading;
            }
        }

        protected override void TranslationsChanged(PRIRONOR.Certificates.Common.Utils.ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // The header text comes from Translations, so it must be re-read when they change.
            RaisePropertyChanged(() => MeasurementTypeHeader);
        }
        public bool IsElevationMode
        {
            get
            {
                return _isElevationMode;
            }
            set
            {
                _isElevationMode = value;
                RaisePropertyChanged(() => IsElevationMode);
                RaisePropertyChanged(() => MeasurementTypeHeader);
            }
        }
        public string MeasurementTypeHeader
        {
            get {
                return !IsElevationMode ? Translations["Position"] : Translations["Elevation"];
            }
        }
        public IEnumerable<string> Diagrams { get; set; }
        public IEnumerable<string> DiagramImagePaths
        {
            get
            {
                return _diagramImagePaths;
            }
            set
            {
                _diagramImagePaths = value;
                RaisePropertyChanged(() => DiagramImagePaths);
            }
        }
        public string SelectedDiagram
        {
            get
            {
                return _selectedDiagram;
            }
            set
            {
                _selectedDiagram = value;

                // Only the diagram named "AdvanChek" switches to elevation labels; this is set
                // before NumberOfReadings so that new and existing rows are labelled in the right
                // mode.
                IsElevationMode = _selectedDiagram == "AdvanChek";

                if (string.IsNullOrEmpty(_selectedDiagram))
                {
                    NumberOfReadings = 0;
                    DiagramImagePaths = new List<string>();
                }
                else
                {
                    // Item1 holds the diagram's image paths and Item2 the number of readings it
                    // needs.
                    var diagramDetails = _modelDiagramsProcess.GetDiagramDetails(_selectedDiagram);
                    DiagramImagePaths = diagramDetails.Item1;
                    NumberOfReadings = diagramDetails.Item2;
                }

                RaisePropertyChanged(() => SelectedDiagram);
            }
        }
        public int NumberOfReadings
        {
            get
            {
                return _numberOfReadings;
            }
            set
            {
                // Shrinking removes rows from the end, highest index first, so the indices still
                // to be removed stay valid; e.g. going from 5 to 3 removes index 4, then 3.
                if (value < _numberOfReadings)
                {
                    for (int i = _numberOfReadings - 1; i >= value; i--)
                    {
                        Measurements.RemoveAt(i);
                    }
                }
                else
                {
                    // Growing adds rows from the old count upward, each labelled before it is
                    // added and then attached to this parent; an unchanged count adds nothing.
                    for (int i = _numberOfReadings; i < value; i++)
                    {
                        var reading = new RadiationMeasurementViewModel(this)
                        {
                            Position = IsElevationMode ? ElevationMappings[i + 1] : (i + 1).ToString()
                        };
                        Measurements.Add(reading);
                        reading.AttachToParent();
                    }
                }
                // All kept rows are relabelled because a diagram change can switch elevation mode
                // without changing the count; e.g. three numeric rows "1", "2", "3" become Top,
                // Front and Left.
                for (int i = 0; i < value; i++)
                {
                    Measurements[i].Position = IsElevationMode ? ElevationMappings[i + 1] : (i + 1).ToString();
                    Measurements[i].RaisePositionNameChanged();
                }
                // Stored last, because both loops above need the old count.
                _numberOfReadings = value;
            }
        }
        public ObservableCollection<RadiationMeasurementViewModel> Measurements { get; set; }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // Returns a copy of the collection as a new list, holding the same row objects.
                return new List<BaseValidatingViewModel>(Measurements);
            }
        }

        public override bool IsValid
        {
            get
            {
                // The step is valid only when its own rules pass and every row is valid.
                return base.IsValid && Children.All(x => x.IsValid);
            }
        }

        public override void Save()
        {

            // The mapping configuration is rebuilt on every save, so the maps below are the ones
            // in force.
            InitializeAutoMapper();
            // Maps matching members, including the Measurements rows, onto the certificate's
            // existing RadiationMeasurements object; CurrentCertificate must not be null here.
            Mapper.Map(this, CurrentCertificate.RadiationMeasurements);
            CurrentCertificate.Complete = true;
        }

        void InitializeAutoMapper()
        {
            // AutoMapper 8 refuses a second Initialize until the static configuration is reset.
            Mapper.Reset();
            Mapper.Initialize(cfg =>
            {
                // ReverseMap also registers the model-to-view-model direction for each pair.
                cfg.CreateMap<RadiationMeasurementsTestViewModel, RadiationMeasurements>().ReverseMap();
                cfg.CreateMap<RadiationMeasurementViewModel, RadiationMeasurement>().ReverseMap();
            });
        }
    }

    /// <summary>
    /// Rejects a test step that has no diagram selected, using the message key DiagramValidation.
    /// </summary>
    public class RadiationMeasurementsTestViewModelValidator : MiraCalBaseTestValidator<RadiationMeasurementsTestViewModel, IXrScCertificate>
    {
        public RadiationMeasurementsTestViewModelValidator()
        {
            RuleFor(x => x.SelectedDiagram).NotEmpty().WithMessage("DiagramValidation");
        }
    }
}
