using System;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import
{
    /// <summary>
    /// Passes a value on to the next step of a mapping chain.
    /// </summary>
    internal static class PipeExtensions
    {
        public static TResult Pipe<T, TResult>(this T value, Func<T, TResult> func) => func(value);
    }
}
