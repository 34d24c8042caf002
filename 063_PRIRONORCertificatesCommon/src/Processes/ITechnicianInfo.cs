/*
 * Declares a getter-only contract and an enum. Implementers supply grouped project settings
 * objects, two double factors, a SecondZeroPoint choice, address and logo strings, form numbers,
 * and boolean switches for individual tests and reports. Callers can read these values through
 * this interface but cannot change them.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Processes
{
    public interface ITechnicianInfo
    {
        IAccProjectSettings AccSettings { get; }
        IBtrProjectSettings BtrSettings { get; }
        IFlvProjectSettings FlvSettings { get; }
        ITitratorProjectSettings TitratorSettings { get; }       
        IDimensioningProjectSettings DimensioningSettings { get; }
        IPharmaProjectSettings PharmaSettings { get; }

        double KdFactor { get; }
        double ValidationOfTheApproximationBetaFactor { get; }

        /// <summary>
        /// Typed by the SecondZeroPoint enum declared at the end of this file, so changing that
        /// enum changes what this property can return.
        /// </summary>
        SecondZeroPoint SecondZeroPointReading { get; }
        bool IsHighSpeed { get; }
        bool UseAlternateAddress { get; }
        string AddressTitle { get; }
        string Address1 { get; }
        string Address2 { get; }
        string Address3 { get; }
        string Address4 { get; }
        bool ShowStateProvince { get; }
        string FormNumber { get; }
        bool PerformEccentiricty { get; }
        bool PerformErrorOfIndication { get; }
        string ServiceProviderLogo { get; }

        /// <summary>
        /// Vs-prefixed members form their own form number and test switches, separate from
        /// FormNumber and the Perform flags above.
        /// </summary>
        string VsFormNumber { get; }
        bool VsPerformDecreasingErrorOfIndicationTest { get; }
        bool VsPerformStrainLoadTest { get; }
        bool VsPerformRepeatabilityTest { get; }
        bool VsPerformScaleConditionReport { get; }
        bool VsPerformServiceRecommendationReport { get; }

        //XR PV Procedure
        string XrPvWorkInstructionNumber { get; }
        string XrPvFormNumber { get; }

        //XR SC Procedure
        string XrScWorkInstructionNumber { get; }
        string XrScFormNumber { get; }

		// VSA settings
		string VsaVerifierId { get; }
		string VsaFormNumber { get; }
		bool VsaPerformWeighingPerformanceTest { get; }
		bool VsaPerformRepeatabilityTest { get; }
		bool VsaPerformScaleConditionReport { get; }
		bool VsaPerformServiceRecommendationReport { get; }
		bool VsaPerformAdditionalTestingProcedures { get; }
		string VsaGeneralCertApproval { get; }
	}

    /// <summary>
    /// Members carry no explicit values, so they number from 0 for Display to 11 for Second;
    /// inserting or reordering members shifts the numeric value of every later one.
    /// </summary>
    public enum SecondZeroPoint {
        Display,
        Required,
        Hide,
        MoreThenUsl,
        LessThenUsl,
        HalfUsl,
        AfterLoad,
        AfterUnLoad,
        Both,
        None,
        First,
        Second
    }
}
