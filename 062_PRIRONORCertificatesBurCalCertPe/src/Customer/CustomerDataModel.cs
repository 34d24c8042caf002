namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Customer;

/// <summary>
/// The owner of the measuring instrument as stored in the certificate.
/// </summary>
public sealed class CustomerDataModel
{
    public string Id { get; set; }

    public string[] Names { get; set; }

    public string[] Addresses { get; set; }

    public string City { get; set; }

    public string PostalCode { get; set; }

    public string StateProvince { get; set; }

    public string Country { get; set; }

    public CustomerContactDataModel ContactDetails { get; set; }
}

public sealed class CustomerContactDataModel
{
    public string Name { get; set; }

    public string Phone { get; set; }

    public string Email { get; set; }

    public string ServiceOrderNo { get; set; }
}
