namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Wraps access to the DSM application's user name and per-technician attributes held in drm.
    /// </summary>
    public interface IDsmUtilitiesWrapper {
        /// <summary>
        /// Get username of DSM application
        /// </summary>
        /// <returns>Username</returns>
        string GetDsmUserName();

        /// <summary>
        /// Get value of user attribute from drm.
        /// </summary>
        /// <returns>Value of parameter</returns>
        string GetUserAttributeFromDrm(string technicianNumber, string attributeName);
        /// <summary>
        /// These properties expose local folder locations used by the DSM application; callers
        /// depend on them being resolved per user or per installation as named.
        /// </summary>
        string LocalUserAppDataPath { get; }
        string LocalUserAppDataConfigPath { get; }
        string LocalUserAppDataSetupPath { get; }
        string LocalDataRootPath { get; }
        string ApplicationRootPath { get; }
    }
}
