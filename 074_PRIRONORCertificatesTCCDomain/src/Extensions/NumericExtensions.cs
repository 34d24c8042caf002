/*
 * Turns any value into a Numeric through a function the caller supplies. The overloads whose
 * function returns RangedNumeric wrap its result with Numeric.Create, and the overloads that take
 * a config pass it unchanged as the function's second argument. A null function throws
 * ArgumentNullException before the function is invoked.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    public static class NumericExtensions
    {
        public static Numeric ToNumeric<TValue>(this TValue self,
                                                    Func<TValue, Numeric> func) => 
            (func ?? throw new ArgumentNullException(nameof(func)))(self);
        
        public static Numeric ToNumeric<TValue>(this TValue self,
                                                Func<TValue, RangedNumeric> func) =>
            Numeric.Create((func ?? throw new ArgumentNullException(nameof(func)))(self));
            
        public static Numeric ToNumeric<TValue, TConfig>(this TValue self, 
                                                      Func<TValue, TConfig, Numeric> func, TConfig config) =>
            (func ?? throw new ArgumentNullException(nameof(func)))(self, config);

        public static Numeric ToNumeric<TValue,TConfig>(this TValue self, 
                                                Func<TValue, TConfig, RangedNumeric> func, TConfig config) =>
            Numeric.Create((func ?? throw new ArgumentNullException(nameof(func)))(self, config));
    }

}
