/*
 * Holds a contact person's name, email address and phone number.
 */
using System;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class CustomerContact
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
