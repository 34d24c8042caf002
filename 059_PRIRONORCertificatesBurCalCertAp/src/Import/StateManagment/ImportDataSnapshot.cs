using NorreRo.Common.Domain.StateManager;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment
{
    /// <summary>
    /// Represents the validatable data snapshot for "ImportState".
    /// </summary>
    public class ImportDataSnapshot : ValidatableStatefulObject<ImportState>
    {
        /// <summary>
        /// Gets the indicator whether the balance is connected or not.
        /// </summary>
        public bool IsBalanceConnected { get; init; }

        /// <summary>
        /// Gets the indicator whether the import button is enabled or not.
        /// </summary>
        public bool CanImportReferenceBuretteValues { get; init; }

        /// <summary>
        /// Gets the certificate id property as string.
        /// </summary>
        public string CertificateId { get; init; }

        /// <summary>
        /// Gets the indicator whether the balance connected checkbox is selectable or not.
        /// </summary>
        public bool IsBalanceConnectedEnabled { get; init; }
    }
}
