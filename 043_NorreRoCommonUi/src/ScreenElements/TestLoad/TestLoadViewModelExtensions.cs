using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.TestLoad
{
	public static class TestLoadViewModelExtensions
	{
		/// <summary>
		/// Sets the load as a plain assignment of a value does: with the default events.
		/// </summary>
		public static void SetTestLoad(this ITestLoadViewModelBase testLoad, TestLoadDto value)
		{
			testLoad.SetTestLoad(value, ValueChangeEvents.Default);
		}

		/// <summary>
		/// The same for the test load of another version (AWICC's dynamic test points clear theirs).
		/// </summary>
		public static void SetTestLoad(this ITestLoadViewModel testLoad, TestLoadDto value)
		{
			testLoad.SetTestLoad(value, ValueChangeEvents.Default);
		}
	}
}
