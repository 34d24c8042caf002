/*
 * Holds one summary row for a stroke test point. Stroke, set stroke and tolerance are fixed by the
 * constructor, while deviation, resulting volume, actual stroke and result are copied from a
 * BuretteTestPointSummary. UpdateSummary has an event-handler shape so it can be attached to a
 * test point's summary event. It refreshes only those four summary-derived values and raises their
 * change notifications after all four are assigned.
 */
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.StrokeOfBurette
{
	public class BuretteSummaryReading : BaseViewModel
	{
		public BuretteSummaryReading(double stroke, string strokeFormatString, double setStroke, string setStrokeFormatString, double tolerance, string toleranceFormatString, BuretteTestPointSummary summary)
		{
		    AbsoluteDeviation = (double) summary.AbsoluteAverageDeviation;
		    // The deviation's format string is taken once here and is not refreshed by
		    // UpdateSummary.
		    DeviationFormatString = summary.AbsoluteAverageDeviation.Format;
            ResultingVolume = (double) summary.ResultingVolume;
            ActualStroke = (double) summary.ActualAverege;
            Result = summary.Result;
		    SetStrokeFormatString = setStrokeFormatString;
		    SetStroke = setStroke;
		    StrokeFormatString = strokeFormatString;
		    Stroke = stroke;
		    Tolerance = tolerance;
		    ToleranceFormatString = toleranceFormatString;
		}
		public double Stroke { get; private set; }
		public string StrokeFormatString { get; private set; }
		public double SetStroke { get; private set; }
		public string SetStrokeFormatString { get; private set; }
		public double AbsoluteDeviation { get; private set; }
		public string DeviationFormatString { get; private set; }
        public double ResultingVolume { get; private set; }
		public double ActualStroke { get; private set; }
		public double Tolerance { get; private set; }
        public string ToleranceFormatString { get; private set; }
        public IndicationResult Result { get; private set; }

	    /// <summary>
	    /// The sender is ignored; every refreshed value is read from the summary argument.
	    /// </summary>
	    public void UpdateSummary(object sender, BuretteTestPointSummary e)
	    {
	        ActualStroke = (double) e.ActualAverege;
            AbsoluteDeviation = (double) e.AbsoluteAverageDeviation;
            ResultingVolume = (double) e.ResultingVolume;
            Result = e.Result;
            RaisePropertyChanged(() => ActualStroke);
            RaisePropertyChanged(() => AbsoluteDeviation);
            RaisePropertyChanged(() => ResultingVolume);
	        RaisePropertyChanged(() => Result);
	    }
	}
}
