/*
 * Models an eccentricity run as a list of tests plus the platform layout settings, and rolls their
 * results up into pass flags. A run passes when every test passes. Each test takes one of two
 * routes: with a platter shape set, it judges the range of results against a tolerance together
 * with per-reading results; otherwise it uses the analysis results together with the near, mid and
 * far readings at each position. In both routes, as-left data replaces as-found data when it is
 * present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.Models
{
	public class EccentricityRun
	{
		public EccentricityRun()
		{
			Tests = new List<EccentricityTest>();
			EccentricityScreenIds = new List<int>();
		}

		[XmlArrayItem("EccentricityScreenId")]
		public List<int> EccentricityScreenIds { get; set; }

		/// <summary>
		/// Enumerable.All returns true for an empty list, so a run with no tests passes.
		/// </summary>
		public bool Passed
		{
			get{ return Tests.All(test => test.Passed);}
		}

		public PlatformType PlatformType {get; set;}

		public int NumberOfSections1 { get; set; }

		public int NumberOfSections2 { get; set; }

		public int NumberOfSections3 { get; set; }

		public bool UseIndividualLoadCells { get; set; }

		public bool UseSectionPositions { get; set; }

		public bool UseMidSpanPositions { get; set; }

		/// <summary>
		/// Always the count of Tests. The empty setter only lets XmlSerializer write the value, and
		/// the value is dropped on reading.
		/// </summary>
		public int NumberOfTests
		{
			get { return Tests.Count; }
			set
			{
			}
		}

		/// <summary>
		/// XmlElement writes each test directly under the run as an EccentricityTest element, with
		/// no wrapping list element.
		/// </summary>
		[XmlElement("EccentricityTest")]
		public List<EccentricityTest> Tests { get; set; }
	}

	public class EccentricityTest
	{
		public EccentricityTest()
		{
			Positions = new List<EccentricityPosition>();
			Analysis = new TestResultAnalysis();
			Readings = new List<EccentricityReading>();
		}

		public string PlatterShape { get; set; }

		public bool Passed
		{
			get
			{
				// A non-empty PlatterShape selects the range-of-results route. The as-left range
				// is used when AsLeftRangeOfResults is set, otherwise the as-found range. The
				// chosen range is cast to double? and checked against RangeOfResultTolerance by
				// GreaterThanOrAlmostEqual, and the matching side's readings must also not have
				// failed.
				if (!string.IsNullOrEmpty(PlatterShape))
				{
					return AsLeftRangeOfResults == null ?
						RangeOfResultTolerance.GreaterThanOrAlmostEqual((double?)AsFoundRangeOfResults) &&
							ReadingsPassed(false) :
						RangeOfResultTolerance.GreaterThanOrAlmostEqual((double?)AsLeftRangeOfResults) &&
							ReadingsPassed(true);

				}

				// A missing as-found analysis result counts as not failed.
				return Analysis.AsLeft == null ?
					(Analysis.AsFound == null || Analysis.AsFound.Result != IndicationResult.Fail) && VSCReadingsPassed(false) :
					Analysis.AsLeft.Result != IndicationResult.Fail && VSCReadingsPassed(true);
			}
		}

		/// <summary>
		/// For the chosen side, checks the far, mid and near points of every position in turn. A
		/// point that is null or has no result is skipped, so only an explicit Fail makes this
		/// false, and with no positions it returns true. For example, three positions where only
		/// the second has MidAsLeft.Result set to Fail give false for asLeft, while the as-found
		/// side is judged separately.
		/// </summary>
		private bool VSCReadingsPassed(bool asLeft)
		{
			if (asLeft)
			{
				return !Positions
					.Where(
						x => x.FarAsLeft != null &&
						     x.FarAsLeft.Result.HasValue)
					.Any(
						x => x.FarAsLeft.Result.Value == IndicationResult.Fail) &&
				       !Positions
					       .Where(
						       x => x.MidAsLeft != null &&
						            x.MidAsLeft.Result.HasValue)
					       .Any(
						       x => x.MidAsLeft.Result.Value == IndicationResult.Fail) &&
				       !Positions
					       .Where(
						       x => x.NearAsLeft != null &&
						            x.NearAsLeft.Result.HasValue)
					       .Any(
						       x => x.NearAsLeft.Result.Value == IndicationResult.Fail);
			}

			return !Positions
				.Where(
					x => x.FarAsFound != null &&
					     x.FarAsFound.Result.HasValue)
				.Any(
					x => x.FarAsFound.Result.Value == IndicationResult.Fail) &&
			       !Positions
				       .Where(
					       x => x.MidAsFound != null &&
					            x.MidAsFound.Result.HasValue)
				       .Any(
					       x => x.MidAsFound.Result.Value == IndicationResult.Fail) &&
			       !Positions
				       .Where(
					       x => x.NearAsFound != null &&
					            x.NearAsFound.Result.HasValue)
				       .Any(
					       x => x.NearAsFound.Result.Value == IndicationResult.Fail);
		}

		/// <summary>
		/// Applies the same rule as VSCReadingsPassed, but over the flat Readings list: null points
		/// and null results are ignored, and any Fail on the chosen side gives false.
		/// </summary>
		private bool ReadingsPassed(bool asLeft)
		{
			return asLeft
				       ? !Readings.Where(x => x.AsLeft != null && x.AsLeft.Result.HasValue)
				                  .Any(y => y.AsLeft.Result.Value == IndicationResult.Fail)
				       : !Readings.Where(x => x.AsFound != null && x.AsFound.Result.HasValue)
				                  .Any(y => y.AsFound.Result.Value == IndicationResult.Fail);
		}

		public bool UseIndividualLoadCells { get; set; }

		public bool UseSectionPositions { get; set; }

		public bool UseMidSpanPositions { get; set; }

		public byte[] PlatformImage { get; set; }

		public int Position { get; set; }

		public NumberDisplay TestLoad { get; set; }

		public NumberDisplay Tolerance { get; set; }

		[XmlArray("EccentricityPositions")]
		public List<EccentricityPosition> Positions { get; set; }

		[XmlElement("EccentricityAnalysis")]
		public TestResultAnalysis Analysis { get; set; }

		[XmlArray("EccentricityReadings")]
		public List<EccentricityReading> Readings { get; set; }

		public NumberDisplay AsFoundRangeOfResults { get; set; }

		public IndicationResult AsFoundResult { get; set; }

		public NumberDisplay AsLeftRangeOfResults { get; set; }

		public IndicationResult AsLeftResult { get; set; }

		public NumberDisplay RangeOfResultTolerance { get; set; }
	}

	/// <summary>
	/// Holds the overall analysis for the non-platter route; when AsLeft is set, the as-left result
	/// decides Passed.
	/// </summary>
	public class TestResultAnalysis
	{
		[XmlElement("EccentricityAnalysisResultAsFound")]
		public AnalysisResultReading AsFound { get; set; }

		[XmlElement("EccentricityAnalysisResultAsLeft")]
		public AnalysisResultReading AsLeft { get; set; }
	}

	public class AnalysisResultReading
	{
		public NumberDisplay RangeOfResults { get; set; }

		public NumberDisplay Tolerance { get; set; }

		public IndicationResult Result { get; set; }
	}

	/// <summary>
	/// Holds one position's readings at three points for each side. The XmlElement names give every
	/// point its own element.
	/// </summary>
	public class EccentricityPosition
	{
		public int PositionNumber { get; set; }

		[XmlElement("EccentricityNearReadingAsFound")]
		public EccentricityReadingPoint NearAsFound { get; set; }

		[XmlElement("EccentricityMidReadingAsFound")]
		public EccentricityReadingPoint MidAsFound { get; set; }

		[XmlElement("EccentricityFarReadingAsFound")]
		public EccentricityReadingPoint FarAsFound { get; set; }

		[XmlElement("EccentricityNearReadingAsLeft")]
		public EccentricityReadingPoint NearAsLeft { get; set; }

		[XmlElement("EccentricityMidReadingAsLeft")]
		public EccentricityReadingPoint MidAsLeft { get; set; }

		[XmlElement("EccentricityFarReadingAsLeft")]
		public EccentricityReadingPoint FarAsLeft { get; set; }
	}

	public class EccentricityReading
	{
		public int TestPoint { get; set; }

		[XmlElement("EccentricityAsFound")]
		public EccentricityReadingPoint AsFound { get; set; }

		[XmlElement("EccentricityAsLeft")]
		public EccentricityReadingPoint AsLeft { get; set; }
	}

	/// <summary>
	/// Result is nullable; null means the point is not yet judged, and both reading checks skip it.
	/// </summary>
	public class EccentricityReadingPoint
	{
		public NumberDisplay Reading { get; set; }

		public NumberDisplay Deviation { get; set; }

		public NumberDisplay Tolerance { get; set; }

		public IndicationResult? Result { get; set; }
	}
}
