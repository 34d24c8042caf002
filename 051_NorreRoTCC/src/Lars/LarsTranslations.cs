namespace NorreRo.TCC.Lars
{
	using PRIRONOR.Translations;

	/// <summary>
	/// Button texts for the connection actions; the strings in Init are the defaults.
	/// </summary>
	[Translation("TCC", "LARS")]
	public class LarsTranslations : Translation
	{
		protected override void Init()
		{
			SendConfiguration = "Send Configuration";
			GetResults = "Get Results";
			RestartTest = "Restart Test";
		}

		/// <summary>
		/// Btn send config.
		/// <para />
		/// Original: "Send Configuration"
		/// </summary>
		public string SendConfiguration
		{
			get { return Get("SendConfiguration"); }
			set { Set(value, "SendConfiguration"); }
		}

		/// <summary>
		/// Btn Get test results.
		/// <para />
		/// Original: "Get Results"
		/// </summary>
		public string GetResults
		{
			get { return Get("GetResults"); }
			set { Set(value, "GetResults"); }
		}

		/// <summary>
		/// Btn restart test.
		/// <para />
		/// Original: "Restart Test"
		/// </summary>
		public string RestartTest
		{
			get { return Get("RestartTest"); }
			set { Set(value, "RestartTest"); }
		}
	}
}
