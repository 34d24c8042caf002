/*
 * Internal attribute holding nullability flag bytes for classes, properties, fields, events,
 * parameters, return values and generic parameters, applied at most once and not inherited. The
 * single-byte constructor wraps its value in a one-element array. The array constructor stores the
 * given array reference itself.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices {
	[AttributeUsage(
		AttributeTargets.Class
		| AttributeTargets.Property
		| AttributeTargets.Field
		| AttributeTargets.Event
		| AttributeTargets.Parameter
		| AttributeTargets.ReturnValue
		| AttributeTargets.GenericParameter,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed class NullableAttribute : Attribute {
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte c) {
			NullableFlags = new[] { c };
		}

		public NullableAttribute(byte[] c) {
			NullableFlags = c;
		}
	}
}

#pragma warning restore
