namespace PRIRONOR.Certificates.Common.UtilitiesService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceTools", Namespace="http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public enum ServiceTools : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MiraCal = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Lars2 = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Insite = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NorreRo = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DSM = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WinDataBack = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetailSuite = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocGenerator = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GPSS = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Lars3 = 10,
        
        // Names the core service and the settings use, after the generated ones.
        Miracal = MiraCal,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DSM_PST = 11,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceTools", Namespace="http://schemas.datacontract.org/2004/07/DSMUtilities")]
    public enum ServiceTools1 : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MiraCal = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Lars2 = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Insite = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NorreRo = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DSM = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WinDataBack = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetailSuite = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DRecs = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocGenerator = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DashboardApps = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GPSS = 11,
    }
}
