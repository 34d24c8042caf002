/*
 * Contract for an object that can be finished, reports whether it is finished and raises Finished.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Domain {
	public interface ICompletable {
		event EventHandler Finished;
		bool IsFinished { get; }
		void Finish();
	}
}
