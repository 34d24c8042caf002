using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;

///<summary>
/// Contains some result info about a Sensitivity test point, for external lookup purposes
///</summary>
public class SensitivityTestLookupDto
{
    ///<summary>
    /// Test id.
    ///</summary>
    public TestId TestId { get; init; }
    ///<summary>
    /// The test attempt result.
    ///</summary>
    public TestResult Result {get; init;}

    ///<summary>
    /// How the test was recorded.
    ///</summary>
    public TestSource TestSource {get; init;}
    ///<summary>
    /// Whether the test was finished or not.
    ///</summary>
    public bool IsFinished { get; init;}
}

///<summary>
/// Contains full data for a Sensitivity test point, but is not related to UI in any way.
///</summary>
public class SensitivityTestDto : SensitivityTestLookupDto
{        
    /// <summary>
    /// The tested load point reuses the linearity point type, so changing LinearityTestPointDto
    /// changes this shape too. Lookup callers get the base type without it.
    /// </summary>
    public LinearityTestPointDto Point {get; init;}    
}
