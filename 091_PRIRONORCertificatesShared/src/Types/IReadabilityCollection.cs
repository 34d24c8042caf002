/*
 * Declares a cloneable cursor over decimal readability values that steps forward and back and is
 * set up from a load.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Types
{
    public interface IReadabilityCollection : ICloneable
    {
        decimal Current { get; }
        bool IsNextAvailable { get; }
        decimal PeekNext();
        void Next();
        bool IsPreviousAvailable { get; }
        decimal PeekPrevious();
        void Previous();
        void InitializeWithLoad(decimal load);
        bool IsInitialized { get; }
        decimal Load { get; }
    }
}
