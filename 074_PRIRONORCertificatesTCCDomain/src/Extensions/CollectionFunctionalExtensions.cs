/*
 * Chainable forms of List Add and AddRange: each one changes the given list in place and returns
 * that same instance, and throws ArgumentNullException when the list is null.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    public static class CollectionFunctionalExtensions
    {
        public static List<T> Append<T>(this List<T> self, T ele)
        {
            if (self == null)
                throw new ArgumentNullException(nameof(self));
            
            self.Add(ele);

            return self;
        }

        public static List<T> AppendMany<T>(this List<T> self, IEnumerable<T> elements)
        {
            if (self == null)
                throw new ArgumentNullException(nameof(self));

            // A null sequence makes AddRange throw ArgumentNullException.
            self.AddRange(elements);

            return self;
        }
        
    }
}
