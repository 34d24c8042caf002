/*
 * Confirmation contracts: one confirms the whole object, and the generic one confirms individual
 * items by an identifier of type T.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Domain {
	public interface IConfirmable {
		bool IsConfirmed { get; }
		void Confirm();
		event EventHandler Confirmed;
	}

	public interface IConfirmable<T> {
		bool IsConfirmed(T id);
		void Confirm(T id);
		event EventHandler<GenericEventArgs<T>> Confirmed;
	}
}
