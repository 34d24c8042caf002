/*
 * Internal attribute storing one nullability flag byte for classes, structs, methods, interfaces
 * and delegates, applied at most once and not inherited.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices {
	[AttributeUsage(
		AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Method
		| AttributeTargets.Interface
		| AttributeTargets.Delegate,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed class NullableContextAttribute : Attribute {
		public readonly byte Flag;

		public NullableContextAttribute(byte c) {
			Flag = c;
		}
	}
}

#pragma warning restore
