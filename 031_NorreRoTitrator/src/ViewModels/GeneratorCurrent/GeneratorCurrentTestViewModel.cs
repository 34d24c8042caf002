using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.GeneratorCurrent
{
	/// <summary>
	/// Runs the generator current test. Mandatory and optional readings share one collection, shown
	/// through two filtered views.
	/// </summary>
	public class GeneratorCurrentTestViewModel : BaseTestProcedureViewModel<GeneratorCurrentTestProcedure, TestPoint>
    {
		private readonly ObservableCollection<GeneratorCurrentReading> _readings;

		private readonly bool _showOptionalTests;
		private readonly bool _optionalTestsHasRequiredValues;

		private bool _performOptionalTests;

		public Visibility OptionalTestVisibility => _showOptionalTests
			? Visibility.Visible
			: Visibility.Collapsed;

		/// <summary>
		/// Optional tests can be switched on only when they are shown and have the values they
		/// need.
		/// </summary>
		public bool OptionalTestEnabled => _showOptionalTests && _optionalTestsHasRequiredValues;

		public bool PerformOptionalTests
		{
			get => _performOptionalTests;
			set
			{
				_performOptionalTests = value;
				RaisePropertyChanged(() => PerformOptionalTests);
				// Subscribers, such as the readings' required-state handlers, are told so that
				// optional fields update their validation.
				OnOptionalTestRequiredChanged(EventArgs.Empty);
			}
		}

		public ICollectionView MandatoryReadings { get; set; }
		public ICollectionView OptionalReadings { get; set; }

		public event EventHandler OptionalTestRequiredChanged;

	    public string NonOptionalCertifiedResistorValue { get; private set; }
	    public string OptionalCertifiedResistorValue { get; private set; }


	    public override List<NorreRo.Core.ViewModels.BaseValidatingViewModel> Children => _readings.OfType<NorreRo.Core.ViewModels.BaseValidatingViewModel>().ToList();

		public override void Save()
		{
			// All readings are stored, optional ones included, together with whether the optional
			// tests were performed.
			TestProcedureModel.StoreTestResult(
					_readings.Select(x => x.ToModel()), IsAsLeftTest, PerformOptionalTests);
		}

		private void InitializeViews()
		{
			// Each view needs its own CollectionViewSource. A shared default view would apply one
			// filter to both lists.
			MandatoryReadings = new CollectionViewSource { Source = _readings }.View;
		    MandatoryReadings.Filter = obj =>
		    {
		        var reading = obj as GeneratorCurrentReading;
		        if (reading == null) return false;
		        return !reading.IsOptional;
            };

		    OptionalReadings = new CollectionViewSource { Source = _readings }.View;
		    OptionalReadings.Filter = obj =>
		    {
		        var reading = obj as GeneratorCurrentReading;
		        return reading != null && reading.IsOptional;
		    };
		}

		private void OnOptionalTestRequiredChanged(EventArgs e)
		{
			OptionalTestRequiredChanged?.Invoke(this, e);
		}
	}
}
