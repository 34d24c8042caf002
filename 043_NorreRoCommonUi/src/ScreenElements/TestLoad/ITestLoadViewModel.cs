/*
 * Contract for a disposable test-load editor bound to one test point, which validates, notifies
 * and reports changes of a nullable decimal load. Initialize takes the point, the unit and the
 * command used to set the value, with TLoadEvent limited to PointLoadChangedEvent types;
 * SetTestLoad pushes a value with the given change events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.TestLoad
{
	public interface ITestLoadViewModel : IValidable<decimal?>, IValidable, INotifiable<decimal?>, INotifiable, IChangeable<decimal?>, IChangeable, IDisposable
	{
		TestPointId PointId { get; }
		TestLoadDto TestLoad { get; }
		bool IsReadonly { get; set; }
		bool IsWeightChangeAvailable { get; set; }
		bool UseCmv { get; }
		IChangeableString ToolTip { get; set; }

		Task Initialize<TLoadEvent>(TestPointId pointId, MassUnitOfMeasure uom, SetTestLoadCommand setValueCommand, CancellationToken cancellationToken)
			where TLoadEvent : PointLoadChangedEvent;

		void SetTestLoad(TestLoadDto value, ValueChangeEvents events);
	}
}
