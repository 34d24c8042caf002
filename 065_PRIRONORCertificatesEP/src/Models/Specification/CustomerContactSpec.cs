/*
 * Holds a customer contact's name, email and phone as a serializable specification record.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class CustomerContactSpec
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
