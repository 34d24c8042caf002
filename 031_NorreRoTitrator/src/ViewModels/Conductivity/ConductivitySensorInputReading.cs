/*
 * A conductivity reading that also carries the real value and is judged by its percentage
 * deviation from it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;

namespace NorreRo.Titrator.ViewModels.Conductivity
{
	public class ConductivitySensorInputReading : TitratorBaseReading
	{
		public ConductivitySensorInputReading(ConductivitySensorInputTestViewModel parentListener, int orderNbr, double nominalValue, string nominalValueFormatString, double realValue, double reading, string readingFormat, string unitOfMeasure, double tolerance, string toleranceFormatString) : base(parentListener, orderNbr, nominalValue, nominalValueFormatString, reading, tolerance, toleranceFormatString, readingFormat, unitOfMeasure)
		{
			RealValue = realValue;
		}

		public double RealValue { get; private set; }
		 
		/// <summary>
		/// The deviation is |(real - reading) / real| * 100, with a null reading or tolerance taken
		/// as 0. For example, real 100 and reading 98 give 2. A negative AlmostCompare of the
		/// tolerance against that deviation gives Fail, and anything else gives Pass.
		/// </summary>
		public override IndicationResult Result => ((Tolerance.GetValueOrDefault().AlmostCompare(Math.Abs((RealValue - Reading.GetValueOrDefault()) / RealValue * 100)) < 0) ? IndicationResult.Fail : IndicationResult.Pass);
	}
}
