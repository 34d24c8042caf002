namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

/// <summary>
/// Customer contact information
/// </summary>
public record CustomerContactReadModel
{
    /// <summary>
    /// Gets the contact name
    /// </summary>
    public string? Name { get; internal set; }

    /// <summary>
    /// Gets the contact email.
    /// </summary>
    public string? Email { get; internal set; }

    /// <summary>
    /// Gets the contact phone.
    /// </summary>
    public string? Phone { get; internal set; }

    /// <summary>
    /// Gets the contact's service order number.
    /// </summary>
    public string? ServiceOrderNo { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether the customer's contact information can be edited.
    /// </summary>
    public bool CanEdit { get; internal set; } = true;
}
