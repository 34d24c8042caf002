using System.Diagnostics.CodeAnalysis;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

/// <summary>
/// The customer info.
/// </summary>
[SuppressMessage("CodeQuality", "S1066: Enable merging nested 'if' statements", Justification = "<Pending>")]
public record CustomerLocationReadModel
{
    /// <summary>
    /// Gets the customer's address city
    /// </summary>
    public string? City { get; internal set; }

    /// <summary>
    /// Gets the customer's address state/province.
    /// </summary>
    public string? StateProvince { get; internal set; }

    /// <summary>
    /// Gets the customer's address postal code.
    /// </summary>
    public string? PostalCode { get; internal set; }

    /// <summary>
    /// Gets the customer's address contry.
    /// </summary>
    public string? Country { get; internal set; }
}
