/*
 * Internal sealed marker attribute with only an empty constructor.
 */
#pragma warning disable

using System;

namespace Microsoft.CodeAnalysis {
	internal sealed class EmbeddedAttribute : Attribute {
		public EmbeddedAttribute() { }
	}
}
#pragma warning restore
