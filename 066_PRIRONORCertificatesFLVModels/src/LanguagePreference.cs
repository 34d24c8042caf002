/*
 * Certificate language choice: English is 0 and French is 1.
 */
namespace PRIRONOR.Certificates.FLV.Models {
    public enum LanguagePreference { English, French }
}
