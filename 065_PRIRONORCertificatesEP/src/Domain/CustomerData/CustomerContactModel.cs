/*
 * Holds a customer contact whose name, email and phone are required and length-checked when it is
 * built, so a built instance always meets these limits.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.CustomerData;
/// <summary> Object that represents a contact </summary>
public class CustomerContactModel
{
    /// <summary>
    /// The limits are 25, 50 and 30 characters. A 40-character name would pass
    /// CustomerContactSpecification's 50-character rule but fail here.
    /// </summary>
    public CustomerContactModel(string name, string email, string phone)
    {
        Name = name.RequireArgument().NotLongerThan(25);
        Email = email.RequireArgument().NotLongerThan(50);
        Phone = phone.RequireArgument().NotLongerThan(30);
    }
    public string Name { get; }
    public string Email { get; }
    public string Phone { get; }
}
