namespace NorreRo.CommonUi
{
	/// <summary>
	/// Translation areas that the common screens' translation tables are registered under.
	/// </summary>
	public static class Category
	{
		public const string Common = "Common";
	}
}
