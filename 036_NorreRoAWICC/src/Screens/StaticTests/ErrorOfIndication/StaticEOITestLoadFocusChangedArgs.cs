using System;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication
{
	/// <summary>
	/// Event data raised when a different test-load entry gains focus; Position is set only at
	/// construction.
	/// </summary>
	internal class StaticEOITestLoadFocusChangedArgs : EventArgs
	{
		/// <summary>
		/// gets the position of the changed focus
		/// </summary>
		public int Position
		{ get;  init; }
	}
}
