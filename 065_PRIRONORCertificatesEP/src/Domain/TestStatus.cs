/*
 * Lifecycle states of a test. NotSelected is the zero default.
 */
namespace PRIRONOR.Certificates.EP.Domain
{
	public enum TestStatus
	{
		NotSelected = 0,
		Pending = 1,
		Open = 2,
		WaitingForAcceptance = 3,
		Finished = 4
	}
}
