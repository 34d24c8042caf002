/*
 * Extends an additional testing procedure with a ConfirmNoObject check, whose failure is folded
 * into the inherited procedure status.
 */
using System;
using System.Linq;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;
using PRIRONOR.Certificates.DIM.Models.Specification;
using Exp = System.Linq.Expressions;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace PRIRONOR.Certificates.DIM.Models
{
	[Serializable]
	public class StaticAdditionalTestingProcedure : AdditionalTestingProcedure
	{
		[CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmNoObject", "Confirm No Object")]
		public PassFailNaOption ConfirmNoObject { get; set; }

		public override IndicationResult TestProcedureStatus
		{
			get
			{
				// Fail maps to Fail and any other answer maps to Pass. Math.Max keeps whichever of
				// that and the base status has the larger enum value, and the setter changes only
				// the base status.
				return (IndicationResult)Math.Max(((ConfirmNoObject == PassFailNaOption.Fail) ? (int)IndicationResult.Fail : (int)IndicationResult.Pass), (int)(base.TestProcedureStatus));
			}
			set
			{
				base.TestProcedureStatus = value;
			}
		}
	}
}
