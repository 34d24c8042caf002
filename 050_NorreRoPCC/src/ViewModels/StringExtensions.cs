/*
 * Builds a string of one character repeated count times; zero gives an empty string.
 */
namespace NorreRo.PCC.ViewModels
{
	using System.Linq;

	public static class StringExtensions
	{
		public static string Repeat(this char character, int count)
		{
			return new string(Enumerable.Repeat(character, count).ToArray());
		}
	}
}
