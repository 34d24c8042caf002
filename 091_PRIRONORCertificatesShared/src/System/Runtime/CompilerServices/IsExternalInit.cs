/*
 * Declares the type that C# init-only setters and records need on frameworks that don't provide
 * it.
 */
namespace System.Runtime.CompilerServices
{
	public class IsExternalInit
	{
	}
}
