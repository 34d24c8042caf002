namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	///  Marks a screen element whose value the technician can edit (by hand or through a direct connection).
	/// </summary>
	public interface IEditableElement
	{
	}
}
