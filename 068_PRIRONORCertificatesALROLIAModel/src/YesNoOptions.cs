/*
 * A two-way answer for the forms' yes-or-no questions.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum YesNoOptions
    {
        Yes,
        No
    }
}
