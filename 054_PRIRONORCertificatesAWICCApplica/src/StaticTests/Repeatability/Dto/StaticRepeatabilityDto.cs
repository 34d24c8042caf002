using System.Collections.Generic;

using NorreRo.Common.Domain.StateManager;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto
{
	#region Root StaticRepeatabilityDto

	/// <summary>
	/// Root data for the repeatability test of one range, carrying its progress state, setup,
	/// readings, results and the flags that control entry and sending.
	/// </summary>
	public class StaticRepeatabilityDto : ValidatableStatefulObject<StaticRepeatabilityState>
	{
		/// <summary>
		/// 検査情報
		/// </summary>
		public StaticTestProgressStateDto Id { get; set; }

		/// <summary>
		/// 試験設定
		/// </summary>
		public StaticRepeatabilityTestSetupDto Setup { get; set; }

		/// <summary>
		/// 試験実施結果
		/// </summary>
		public StaticRepeatabilityTestExecutionDto Execution { get; set; }

		/// <summary>
		/// 試験結果
		/// </summary>
		public StaticRepeatabilityTestResultDto Results { get; set; }

		/// <summary>
		/// テスト完了ステータス
		/// </summary>
		public bool IsCompleted { get; set; }

		/// <summary>
		/// マニュアル入力ON/OFF
		/// </summary>
		public bool IsManualEntry { get; set; }

		/// <summary>
		/// このレンジの試験データがAWIに送信されたか
		/// </summary>
		public bool TestSentToAWI { get; set; }

		/// <summary>
		/// レンジ番号
		/// </summary>
		public int RangeNumber { get; set; }

		/// <summary>
		/// 機器設定情報
		/// </summary>
		public DeviceSettingsDto DeviceInfo { get; set; }

		/// <summary>
		/// 試験結果情報を収集済みかのフラグ
		/// </summary>
		public bool TestResultsCollected { get; set; }

		/// <summary> 
		/// 個別値規格を変更するか
		/// </summary>
		public bool IsCustomTolerance { get; set; }

		/// <summary> 
		/// 規格情報 
		/// </summary>
		public string Tolerance { get; set; }
	}

	#endregion Root StaticRepeatabilityDto

	#region StaticRepeatabilityDto Setup

	/// <summary>
	/// Setup side of the test, holding the chosen test load, the MPE limits and the largest load
	/// the test may use for this range.
	/// </summary>
	public sealed class StaticRepeatabilityTestSetupDto
	{
		/// <summary>
		///  荷重情報
		/// </summary>
		public TestLoadDto TestLoad { get; set; }

		/// <summary>
		/// MPE
		/// </summary>
		public PRIRONOR.Certificates.Shared.Types.RangedNumeric Mpe { get; set; }

		/// <summary>
		///再現性試験の最大荷重 
		/// </summary>
		public decimal MaxCapacity { get; set; }

		/// <summary>
		/// マルチレンジ状態
		/// </summary>
		public bool IsMultiRange { get; set; }

		/// <summary>
		/// メッセージ
		/// </summary>
		public PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationErrorCollection Messages { get; set; }
	}

	#endregion StaticRepeatabilityDto Setup

	#region StaticRepeatabilityDto Execution

	/// <summary>
	/// Readings taken during the test, one summary per indication.
	/// </summary>
	public sealed class StaticRepeatabilityTestExecutionDto
	{
		/// <summary>
		/// 測定結果
		/// </summary>
		public IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto> Indications { get; set; }
	}
	#endregion StaticRepeatabilityDto Execution

	#region StaticRepeatabilityDto Results

	/// <summary>
	/// Computed outcome of the test, with standard deviation, largest difference between readings
	/// and the pass or fail verdict.
	/// </summary>
	public class StaticRepeatabilityTestResultDto
	{
		/// <summary>
		/// 標準偏差
		/// </summary>
		public decimal StandardDeviation { get; set; }

		/// <summary>
		/// 最大差
		/// </summary>
		public decimal Range { get; set; }

		/// <summary>
		/// 判定結果
		/// </summary>
		public PRIRONOR.Certificates.Shared.Enums.TestResult Result { get; set; }
	}

	#endregion StaticRepeatabilityDto Results
}
