namespace NorreRo.Core
{
	/// <summary>
	/// A window message id as the window procedure receives it (NativeMethods.MessageHandler); no
	/// message is handled by name.
	/// </summary>
	public enum WM : uint
	{
	}
}
