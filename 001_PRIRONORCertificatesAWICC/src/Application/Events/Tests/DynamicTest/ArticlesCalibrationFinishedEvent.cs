/*
 * Empty MediatR notification: its type alone is the whole message.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.DynamicTest
{
	public class ArticlesCalibrationFinishedEvent : INotification
	{
	}
}
