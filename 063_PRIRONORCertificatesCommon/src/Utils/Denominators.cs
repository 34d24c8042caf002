/*
 * SI prefix symbols, each valued at its power-of-ten exponent, e.g. k = 3.
 */
namespace PRIRONOR.Certificates.Common.Utils {
    public enum Denominators {
        n = -9,
        μ = -6,
        m = -3,
        c = -2,
        k = 3,
        M = 6,
        G = 9
    }
}
