/*
 * Holds the carrier gas flow procedure and wraps each of its test points in a
 * CarrierGasFlowTestPointVM that refers back here. Test points call RefreshResult after
 * recomputing, so the bound Result is read again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow;

namespace NorreRo.Titrator.ViewModels.CarrierGasFlow
{
	public class CarrierGasFlowTestVM : TitratorBaseTestViewModel, IDisposable
	{
		public CarrierGasFlowTestVM(BaseTestRunViewModel<PRIRONOR.Certificates.Titrator.Models.ITitratorCertificate> mainVM, Int32 order, Boolean isAsLeftTest, CarrierGasFlowTestProcedure model) : base(mainVM, order, isAsLeftTest)
		{
			Model = model;
			TestPoints = new ObservableCollection<CarrierGasFlowTestPointVM>(Model.TestPoints.Select(tp => new CarrierGasFlowTestPointVM(this, tp, isAsLeftTest)));
		}

		private CarrierGasFlowTestProcedure Model { get; set; }

		public ObservableCollection<CarrierGasFlowTestPointVM> TestPoints { get; private set; }
		
		/// <summary>
		/// If any point is still Na, the whole test is Na. Otherwise the model's procedure overall
		/// result is shown.
		/// </summary>
		public IndicationResult Result => TestPoints.Any(tp => tp.Result == IndicationResult.Na) ? IndicationResult.Na : Model.ProcedureOverallResult;

		public void RefreshResult() => RaisePropertyChanged(() => Result);
		
		#region Validation

		/// <summary>
		/// Falls back to an empty list when TestPoints is null.
		/// </summary>
		public override List<BaseValidatingViewModel> Children => TestPoints?.Cast<BaseValidatingViewModel>()?.ToList() ?? Enumerable.Empty<BaseValidatingViewModel>().ToList();

		public override void Save()
		{
		}

		#endregion

		#region IDisposable

		protected override void Dispose(Boolean isDisposing)
		{
			base.Dispose(isDisposing);
			Model = null;
			// The collection is copied before each point is disposed and then cleared. The model
			// reference is already dropped by this step.
			TestPoints.ToList().ForEach(r => r.Dispose());
			TestPoints.Clear();
		}

		#endregion
	}

}
