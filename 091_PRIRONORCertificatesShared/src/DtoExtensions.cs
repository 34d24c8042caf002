/*
 * Returns the largest Capacity among a weighing device's ranges, using Numeric's ordering. The
 * device must not be null.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared
{
	public static class DtoExtensions
	{
		public static Numeric GetMaxCapacity(this WeighingDeviceDto device)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			return device.Ranges.Max(r => r.Capacity);
		}
	}
}
