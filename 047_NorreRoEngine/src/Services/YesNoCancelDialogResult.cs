/*
 * Result values for yes/no, yes/no/cancel and OK/cancel dialogs.
 */
namespace NorreRo.Engine.Services
{
    public enum YesNoDialogResult
    {
        Yes,
        No
    }

	public enum YesNoCancelDialogResult
	{
		Yes,
		No,
		Cancel
	}

	public enum OkCancelDialogResult
	{
		Ok,
		Cancel
	}

}
