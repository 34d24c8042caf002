/*
 * Cloneable cursor over readability values. It is initialized with a load, and availability flags
 * guard peeking at or moving to the next and previous values.
 */
using System;

namespace PRIRONOR.Certificates.Shared {
	public interface IReadabilityCollection : ICloneable {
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
