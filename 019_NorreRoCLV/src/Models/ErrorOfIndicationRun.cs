/*
 * Models an error-of-indication run: how many increasing and decreasing test points to take, the
 * entry screen ids, and one test that holds the points and the sensitivity-at-zero results, from
 * which the test's pass flag is computed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.Models
{
	public class ErrorOfIndicationRun
	{
		public ErrorOfIndicationRun()
		{
			Test = new ErrorOfIndicationTest();
			ErrorOfIndicationScreenIds = new List<int>();
		}

		[XmlArrayItem("EoIScreenId")]
		public List<int> ErrorOfIndicationScreenIds { get; set; }

		public int IncreasingTestPoints { get; set; }

		public bool PerformDecreasing { get; set; }

		public int DecreasingTestPoints { get; set; }

		[XmlElement("ErrorOfIndicationTest")]
		public ErrorOfIndicationTest Test { get; set; }
	}

	public class ErrorOfIndicationTest
	{
		public ErrorOfIndicationTest()
		{
			TestPoints = new List<ErrorOfIndicationTestPoint>();
		}

		public bool Passed
		{
			get
			{
				// Each point is judged on its as-left reading when present, otherwise on its
				// as-found reading, so AsFound must be set on any point without AsLeft. A null
				// Result does not equal Fail and so passes. Sensitivity follows the same
				// preference, but the chosen value must be Pass, so a missing as-found sensitivity
				// fails the test. With no points, sensitivity alone decides.
				return TestPoints.All(testpoint => (testpoint.AsLeft != null
				                                        ? testpoint.AsLeft.Result != IndicationResult.Fail
				                                        : testpoint.AsFound.Result != IndicationResult.Fail))
				       && (SensivityAtZeroAsLeft != null
					       ? SensivityAtZeroAsLeft == PassFail.Pass
					       : SensivityAtZeroAsFound.HasValue && (SensivityAtZeroAsFound.HasValue ? SensivityAtZeroAsFound.Value == PassFail.Pass : false));
			}
		}

		public PassFail? SensivityAtZeroAsFound { get; set; }

		public PassFail? SensivityAtZeroAsLeft { get; set; }

		[XmlArray("ErrorOfIndicationTestPoints")]
		public List<ErrorOfIndicationTestPoint> TestPoints { get; set; } 
	}

	public class ErrorOfIndicationTestPoint
	{
		public int TestPoint { get; set; }

		public bool IsDecreasing { get; set; }

		public NumberDisplay TestLoad { get; set; }

		[XmlElement("ErrorOfIndicationAsFoundReading")]
		public ErrorOfIndicationReading AsFound { get; set; }

		[XmlElement("ErrorOfIndicationAsLeftReading")]
		public ErrorOfIndicationReading AsLeft { get; set; }
	}

	public class ErrorOfIndicationReading
	{
		public NumberDisplay Reading { get; set; }

		public NumberDisplay Deviation { get; set; }

		public NumberDisplay Tolerance { get; set; }

		public IndicationResult? Result { get; set; }
	}
}
