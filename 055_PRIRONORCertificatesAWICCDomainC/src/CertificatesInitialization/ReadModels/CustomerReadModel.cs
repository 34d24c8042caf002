using System.Collections.Generic;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

/// <summary>
/// A Customer Read Model
/// </summary>
public record CustomerReadModel
{
    /// <summary>
    /// Gets the customer's organization name.
    /// </summary>
    public IReadOnlyCollection<string>? Names { get; internal set; }

    /// <summary>
    /// Gets the customer's addresses.
    /// This contains the concatenated addresses
    /// For Example:
    /// 1. 1/2,Main,Suite 3
    /// 2. 1/3,Branch
    /// </summary>
    public IReadOnlyCollection<string>? Addresses { get; internal set; }

    /// <summary>
    /// Gets the customer's address location information.
    /// </summary>
    public CustomerLocationReadModel? Location { get; set; }

    /// <summary>
    /// Gets the customer's contact information.
    /// </summary>
    public CustomerContactReadModel? Contact { get; set; }

    /// <summary>
    /// Gets or sets the id of the customer
    /// </summary>
    public string? Id { get; set; }
}
