namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Returns the local base path, which differs between the App and DSM hosts as described below.
    /// </summary>
    public interface IPathResolver {
        /// <summary>
        ///     For:
        ///     App: ../App/*
        ///     DSM : ../
        /// </summary>
        string GetLocalPath();
    }
}
