namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>Holds the information whether the certificate has been finished normally, was suspended or canceled.</summary>
    public enum CertificateState
    {
        /// <summary>The certificate is still open and not closed (default).</summary>
        InProgress = 0,
        /// <summary>The certificate has been suspended by the user.</summary>
        Suspended = 1,
        /// <summary>The certificate has been finished normally.</summary>
        Finished = 2,
        /// <summary>A user has canceled the testing.</summary>
        Canceled = 3,
        // The names the titrator and EP modules give the same states.
        Initial = InProgress,
        Open = InProgress,
        Unapproved = InProgress,
        Completed = Finished,
        Cancelled = Canceled
    }
}
