/*
 * Builds the rows of one generator current test pass from the procedure's test points and splits
 * them into mandatory and optional views. It saves the rows back to the procedure together with
 * the optional-test flag. Every row is subscribed to OptionalTestRequiredChanged, which fires when
 * PerformOptionalTests is toggled. The rows then re-notify their values, while their required rule
 * follows the flag.
 */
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
		/// False when no point is optional, even though All on an empty set is true; otherwise each
		/// optional point needs a certified resistor value.
		/// </summary>
		public bool OptionalTestEnabled => _showOptionalTests && _optionalTestsHasRequiredValues;

		public bool PerformOptionalTests
		{
			get => _performOptionalTests;
			set
			{
				_performOptionalTests = value;
				RaisePropertyChanged(() => PerformOptionalTests);
				OnOptionalTestRequiredChanged(EventArgs.Empty);
			}
		}

		public ICollectionView MandatoryReadings { get; set; }
		public ICollectionView OptionalReadings { get; set; }

		public event EventHandler OptionalTestRequiredChanged;

		/// <summary>
		/// A row per test point of the pass; the optional points are shown when the procedure has any,
		/// and can be performed when each has its certified resistor.
		/// </summary>
		public GeneratorCurrentTestViewModel(NorreRo.Core.ViewModels.BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest, GeneratorCurrentTestProcedure testProcedure)
			: base(baseViewModel, position, NorreRo.Titrator.LookupFiles.TitratorSettingName.GeneratorCurrent.ToString(), isAsLeftTest, testProcedure)
		{
			// Rows follow TestPointOrder; points that are not GeneratorCurrentTestPoint are
			// dropped by OfType.
			var points = testProcedure.TestPoints.OfType<GeneratorCurrentTestPoint>().OrderBy(x => x.TestPointOrder).ToList();
			_showOptionalTests = points.Any(x => x.IsOptional);
			_optionalTestsHasRequiredValues = points.Where(x => x.IsOptional).All(x => x.CertifiedResistorValue.HasValue);
			_performOptionalTests = testProcedure.PerformOptionalTests;
			_readings = new ObservableCollection<GeneratorCurrentReading>(points.Select(x =>
			{
				// The pass's reading must be a GeneratorCurrentTestPointReading, otherwise the
				// cast throws InvalidCastException.
				var reading = (GeneratorCurrentTestPointReading)(isAsLeftTest ? x.AsLeftReading : x.AsFoundReading);
				// Only optional rows receive the closure, so their required rule reads
				// PerformOptionalTests when it is evaluated; mandatory rows get null and keep the
				// base rule.
				var row = new GeneratorCurrentReading(this, x.TestPointOrder, x.TestPointValue, x.TestPointValue.Format, reading.ReadingValue,
					reading.VoltageReading, reading.ReadingValue.Format, x.UnitOfMeasure, reading.Tolerance, reading.Tolerance?.Format, x.IsOptional,
					x.CertifiedResistorValue, x.IsOptional ? () => PerformOptionalTests : null);
				OptionalTestRequiredChanged += row.FieldRequiredChanged;
				return row;
			}));
			InitializeViews();
		}

	    public string NonOptionalCertifiedResistorValue { get; private set; }
	    public string OptionalCertifiedResistorValue { get; private set; }


	    /// <summary>
	    /// Exposes the rows as children for the base validation.
	    /// </summary>
	    public override List<NorreRo.Core.ViewModels.BaseValidatingViewModel> Children => _readings.OfType<NorreRo.Core.ViewModels.BaseValidatingViewModel>().ToList();

		public override void Save()
		{
			// Saves every row, mandatory and optional alike, whatever PerformOptionalTests is.
			TestProcedureModel.StoreTestResult(
					_readings.Select(x => x.ToModel()), IsAsLeftTest, PerformOptionalTests);
		}

		private void InitializeViews()
		{
			// Two CollectionViewSource instances give two separate views over the same collection,
			// so each keeps its own IsOptional filter.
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
