namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>
    /// Origin of a test definition; Spec is the default.
    /// </summary>
    public enum TestSource{
        Spec = 0,
        Import = 1,
        AsFound = 2,
        Manual = 3,
        // The name BTR gives a test created without spec data.
        Created = Manual,
        // Names EP's screens of another version read: setups of the last as-found stage, loads or
        // uncertainties the operator entered, and tests brought in from outside (service reports,
        // offline and project data, the device's own programs), whose loads stay as imported.
        LastAsFound = AsFound,
        UserLoadOverride = Manual,
        UserUncertaintyOverride = Manual,
        Sfr = Import,
        ManCon = Import,
        Offline = Import,
        Project = Import,
        Digitator = Import,
        System = Import
    }
}
