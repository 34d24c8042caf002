/*
 * Collects the per-kind lists of test procedures for one titrator certificate and rolls them up
 * into three summary results: as-found, as-left and overall. For each summary, every one of the
 * six lists gives the highest result among its procedures, or 0 when the list is empty. The getter
 * then returns the highest of those six values as an IndicationResult. The four enabled flags are
 * stored alongside the lists, but none of the summary getters reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;

namespace PRIRONOR.Certificates.Titrator.Models
{
	[Serializable]
	public class TestProcedures
	{
	    /// <summary>
	    /// All six lists start empty, so the summary getters can call Any() without a null check;
	    /// if a setter later assigns null to a list, those getters throw ArgumentNullException.
	    /// </summary>
	    public TestProcedures()
	    {
	        BoardTestProcedures = new List<BoardTestProcedure>();
            BuretteTestProcedures = new List<BuretteTestProcedure>();
            MeasuredValueTestProcedures = new List<MeasuredValueTestProcedure>();
            MeasuredOvenTemperaturesTestProcedures = new List<MeasuredOvenTemperaturesTestProcedure>();
            TemperatureStabilityTestProcedures = new List<TemperatureStabilityTestProcedure>();
            CarrierGasFlowTestProcedures = new List<CarrierGasFlowTestProcedure>();
	    }

        public List<BoardTestProcedure> BoardTestProcedures { get; set; }
        public List<BuretteTestProcedure> BuretteTestProcedures { get; set; }
        public List<MeasuredValueTestProcedure> MeasuredValueTestProcedures { get; set; }
        public List<MeasuredOvenTemperaturesTestProcedure> MeasuredOvenTemperaturesTestProcedures { get; set; }
        public List<TemperatureStabilityTestProcedure> TemperatureStabilityTestProcedures { get; set; }
        public List<CarrierGasFlowTestProcedure> CarrierGasFlowTestProcedures { get; set; }
        public bool BuretteTestEnabled { get; set; }
        public bool IsMeasuredValueTestEnabled { get; set; }
        public bool IsMeasuredOvenTemperatureTestEnabled { get; set; }
        public bool IsTemperatureStabilityTestEnabled { get; set; }

        /// <summary>
        /// Results are ranked by their underlying integer value, so the enum member with the larger
        /// number wins. Example: board procedures at 1 and 2, no burette procedures, measured-value
        /// procedures at 1 and the rest empty give per-list values 2, 0, 1, 0, 0, 0, and the result
        /// is the member with value 2.
        /// </summary>
        public virtual IndicationResult OverallAsFoundResult
		{
		    get
		    {
		        // The Any() check keeps Max from throwing InvalidOperationException on an empty
		        // list.
		        var results = new List<int>
		        {
		            BoardTestProcedures.Any() ? (int)BoardTestProcedures.Max(x => x.BoardProcedureAsFoundResult) : 0,
		            BuretteTestProcedures.Any() ? (int)BuretteTestProcedures.Max(x => x.ProcedureOvarallAsFoundResult) : 0,
		            MeasuredValueTestProcedures.Any() ? (int)MeasuredValueTestProcedures.Max(x => x.ProcedureOvarallAsFoundResult) : 0,
                    MeasuredOvenTemperaturesTestProcedures.Any() ? (int)MeasuredOvenTemperaturesTestProcedures.Max(x => x.ProcedureOvarallAsFoundResult) : 0,
                    CarrierGasFlowTestProcedures.Any() ? (int)CarrierGasFlowTestProcedures.Max(x => x.ProcedureOvarallAsFoundResult) : 0,
                    TemperatureStabilityTestProcedures.Any() ? (int)TemperatureStabilityTestProcedures.Max(x => x.ProcedureOvarallAsFoundResult) : 0
                };

		        return (IndicationResult) results.Max();
		    }
            // Any assigned value is discarded, so every read recomputes the result from the
            // current lists.
            set { }
		}

        /// <summary>
        /// Same roll-up as OverallAsFoundResult, but over each procedure's as-left result; board
        /// procedures supply theirs through BoardProcedureAsLeftResult.
        /// </summary>
        public virtual IndicationResult OverallAsLeftResult
        {
            get
            {
                var results = new List<int>
                {
                    BoardTestProcedures.Any() ? (int)BoardTestProcedures.Max(x => x.BoardProcedureAsLeftResult) : 0,
                    BuretteTestProcedures.Any() ? (int)BuretteTestProcedures.Max(x => x.ProcedureOvarallAsLeftResult) : 0,
                    MeasuredValueTestProcedures.Any() ? (int)MeasuredValueTestProcedures.Max(x => x.ProcedureOvarallAsLeftResult) : 0,
                    MeasuredOvenTemperaturesTestProcedures.Any() ? (int)MeasuredOvenTemperaturesTestProcedures.Max(x => x.ProcedureOvarallAsLeftResult) : 0,
                    CarrierGasFlowTestProcedures.Any() ? (int)CarrierGasFlowTestProcedures.Max(x => x.ProcedureOvarallAsLeftResult) : 0,
                    TemperatureStabilityTestProcedures.Any() ? (int)TemperatureStabilityTestProcedures.Max(x => x.ProcedureOvarallAsLeftResult) : 0
                };

                return (IndicationResult)results.Max();
            }
            set { }
        }

        /// <summary>
        /// Same roll-up again over each procedure's overall result; when every list is empty the
        /// result is the enum member with value 0.
        /// </summary>
        public virtual IndicationResult OverallResult
        {
            get
            {
                var results = new List<int>
                {
                    BoardTestProcedures.Any() ? (int)BoardTestProcedures.Max(x => x.BoardOverallResult) : 0,
                    BuretteTestProcedures.Any() ? (int)BuretteTestProcedures.Max(x => x.ProcedureOverallResult) : 0,
                    MeasuredValueTestProcedures.Any() ? (int)MeasuredValueTestProcedures.Max(x => x.ProcedureOverallResult) : 0,
                    MeasuredOvenTemperaturesTestProcedures.Any() ? (int)MeasuredOvenTemperaturesTestProcedures.Max(x => x.ProcedureOverallResult) : 0,
                    CarrierGasFlowTestProcedures.Any() ? (int)CarrierGasFlowTestProcedures.Max(x => x.ProcedureOverallResult) : 0,
                    TemperatureStabilityTestProcedures.Any() ? (int)TemperatureStabilityTestProcedures.Max(x => x.ProcedureOverallResult) : 0
                };

                return (IndicationResult)results.Max();
            }
            set { }
		}
	}
}
