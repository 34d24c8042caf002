/*
 * Models an error-of-indication run with strain loading: counts of increasing, decreasing and
 * strain-load points, the entry screen ids, and one test. The test holds linearity points,
 * optional strain-load points, and one summary of sensitivity and scale-blank answers per side.
 * Passed picks the as-left side when its summary exists, otherwise the as-found side. A side
 * passes only if its linearity points pass, its three summary answers pass, and, when strain
 * loading is performed, its strain points pass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.Models
{
	public class ErrorOfIndicationStrainRun
	{
		/// <summary>
		/// A new run starts with 5 increasing, 4 decreasing and 6 strain-load points; the summaries
		/// of its test stay null until assigned.
		/// </summary>
		public ErrorOfIndicationStrainRun()
		{
			Test = new ErrorOfIndicationStrainTest();
			ErrorOfIndicationStrainScreenIds = new List<int>();
			IncreasingTestPoints = 5;
			DecreasingTestPoints = 4;
			StrainLoadTestPoints = 6;
		}

		[XmlArrayItem("EoiStrainScreenId")]
		public List<int> ErrorOfIndicationStrainScreenIds { get; set; }

		public int IncreasingTestPoints { get; set; }

		public bool PerformDecreasing { get; set; }

		public int DecreasingTestPoints { get; set; }

		[XmlElement("ErrorOfIndicationStrainTest")]
		public ErrorOfIndicationStrainTest Test { get; set; }

		/// <summary>
		/// Stored under the element name StrainLoadTestPointsNumber rather than the property name.
		/// </summary>
		[XmlElement("StrainLoadTestPointsNumber")]
		public int StrainLoadTestPoints { get; set; }
	}

	public class ErrorOfIndicationStrainTest
	{
		/// <summary>
		/// Holds one strain-load reading. Result is not nullable, so an unset result holds the
		/// enum's zero value.
		/// </summary>
		public class EoIStrainLoadTestPoint
		{
			public NumberDisplay SubstituteWeight { get; set; }

			public NumberDisplay Reading { get; set; }

			public NumberDisplay Deviation { get; set; }

			public NumberDisplay Tolerance { get; set; }

			public IndicationResult Result { get; set; }
		}

		public class EoiStrainPoint
		{
			public int TestPoint { get; set; }

			public NumberDisplay WeightsApplied { get; set; }

			public EoIStrainLoadTestPoint AsFound { get; set; }

			public EoIStrainLoadTestPoint AsLeft { get; set; }
		}

		public class ErrorOfIndicationStrainReading
		{
			public NumberDisplay Reading { get; set; }

			public NumberDisplay Deviation { get; set; }

			public NumberDisplay Tolerance { get; set; }

			public IndicationResult? Result { get; set; }
		}

		public class ErrorOfIndicationStrainResults
		{
			public PassFail? SensivityAtZero { get; set; }

			/// <summary>
			/// Free text only; the pass checks read ScaleBlanksSTP18Option, not this value.
			/// </summary>
			public string ScaleBlanksSTP18Text { get; set; }

			public PassFail? ScaleBlanksSTP18Option { get; set; }

			public PassFail? SensitivityAtMax { get; set; }
		}

		public class ErrorOfIndicationStrainTestPoint
		{
			public int TestPoint { get; set; }

			public bool IsDecreasing { get; set; }

			public NumberDisplay TestLoad { get; set; }

			[XmlElement("ErrorOfIndicationAsFoundReading")]
			public ErrorOfIndicationStrainReading AsFound { get; set; }

			[XmlElement("ErrorOfIndicationAsLeftReading")]
			public ErrorOfIndicationStrainReading AsLeft { get; set; }
		}

		public ErrorOfIndicationStrainTest()
		{
			TestPoints = new List<ErrorOfIndicationStrainTestPoint>();
			StrainTestPoints = new List<EoiStrainPoint>();
		}

		public bool Passed
		{
			get
			{
				return AsLeftResults != null ? AsLeftPassed : AsFoundPassed;
			}
		}

		/// <summary>
		/// Requires AsFoundResults and every point's AsFound to be set. Null point results pass,
		/// but each of the three summary answers must be present and equal Pass, otherwise the
		/// result is false. Strain points count only when PerformStrainLoad is true, and then any
		/// without AsFound are skipped. For example, all points passing with SensitivityAtMax null
		/// gives false.
		/// </summary>
		public bool AsFoundPassed
		{
			get
			{
				if (TestPoints.All(testpoint => testpoint.AsFound.Result != IndicationResult.Fail) &&
					AsFoundResults.SensivityAtZero.HasValue == true && AsFoundResults.ScaleBlanksSTP18Option.HasValue == true
					&& AsFoundResults.SensitivityAtMax.HasValue == true)
				{
					if(AsFoundResults.SensivityAtZero.Value == PassFail.Pass && AsFoundResults.SensitivityAtMax.Value == PassFail.Pass
						&& AsFoundResults.ScaleBlanksSTP18Option.Value == PassFail.Pass)
					{
						return !PerformStrainLoad || StrainTestPoints.Where(x => x.AsFound != null).All(x => x.AsFound.Result != IndicationResult.Fail);
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Mirrors AsFoundPassed on the as-left side. Passed calls it only when AsLeftResults is
		/// set, but every point still needs AsLeft.
		/// </summary>
		public bool AsLeftPassed
		{
			get
			{
				if (TestPoints.All(testpoint => testpoint.AsLeft.Result != IndicationResult.Fail) &&
					AsLeftResults.SensivityAtZero.HasValue && AsLeftResults.ScaleBlanksSTP18Option.HasValue
					&& AsLeftResults.SensitivityAtMax.HasValue)
				{
					if (AsLeftResults.SensivityAtZero.Value == PassFail.Pass && AsLeftResults.SensitivityAtMax.Value == PassFail.Pass
						&& AsLeftResults.ScaleBlanksSTP18Option.Value == PassFail.Pass)
					{
						return !PerformStrainLoad || StrainTestPoints.Where(x => x.AsLeft != null).All(x => x.AsLeft.Result != IndicationResult.Fail);
					}
				}
				return false;
			}
		}

		public bool PerformStrainLoad { get; set; }

		[XmlArray("EoIStrainLinearityTestPoints")]
		public List<ErrorOfIndicationStrainTestPoint> TestPoints { get; set; }

		[XmlArray("StrainLoadEoiTestPoints")]
		public List<EoiStrainPoint> StrainTestPoints { get; set; }

		public ErrorOfIndicationStrainResults AsFoundResults { get; set; }

		public ErrorOfIndicationStrainResults AsLeftResults { get; set; }
	}
}
