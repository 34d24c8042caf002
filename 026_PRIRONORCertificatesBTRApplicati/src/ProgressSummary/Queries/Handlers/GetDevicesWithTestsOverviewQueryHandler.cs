/*
 * Builds the devices overview by loading all weighing devices and fetching each device's test
 * aggregate. It combines those results into one list, then turns the list into summary flags plus
 * one preview row per test. A failed device load stops the chain before any test is fetched, and
 * the mapping step runs only if the combined result succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Application.ProgressSummary.Models;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.ProgressSummary.Queries.Handlers
{
  public class GetDevicesWithTestsOverviewQueryHandler :
    IRequestHandler<GetDevicesWithTestsOverviewQuery, Result<DevicesOverviewResponse, IValidationState>>
  {
    private readonly IDeviceTestsRepository _deviceTests;
    private readonly IWeighingDevicesRepository _weighingDevices;

    public GetDevicesWithTestsOverviewQueryHandler(IDeviceTestsRepository deviceTests, IWeighingDevicesRepository weighingDevices)
    {
      _deviceTests = deviceTests ?? throw new ArgumentNullException(nameof(deviceTests));
      _weighingDevices = weighingDevices ?? throw new ArgumentNullException(nameof(weighingDevices));
    }

    public async Task<Result<DevicesOverviewResponse, IValidationState>> Handle(GetDevicesWithTestsOverviewQuery request, CancellationToken cancellationToken)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      // Task.WhenAll starts every test lookup at once and returns the results in device order, and
      // Fold starts from a success holding an empty list and appends each aggregate. CanAddDevice
      // needs all tests finished and fewer than 16 of them, so 15 finished tests give true and 16
      // give false. With no devices, All returns true, so both flags are true. A row is
      // abandonable only when its test is unfinished and its device is not primary. Its source
      // comes from AsFound, or from AsLeft when AsFound is null.
      return await (await _weighingDevices.GetWeighingDevices(cancellationToken).ConfigureAwait(false))
        .Bind(
          async dev => ValidationStateBuilder.Fold<DeviceTestsAggregate, LinkedList<DeviceTestsAggregate>>(
            await Task.WhenAll(dev.Devices
              .Select(d => _deviceTests.GetDeviceTest(d.Id, cancellationToken))
              .ToArray()).ConfigureAwait(false),
            LinkedList.Append,
            ValidationStateBuilder.Pure<LinkedList<DeviceTestsAggregate>>()))
        .Map(
          tests => new DevicesOverviewResponse
          {
            AllTestsFinished = tests.All(t => t.IsFinished),
            CanAddDevice = tests.All(t => t.IsFinished) && tests.Count < 16,
            Devices = tests.Select(
              t => new DeviceTestPreviewDto
              {
                Abandonable = !t.IsFinished && !t.Device.IsPrimary,
                DeviceId = t.Id,
                Manufacturer = t.Device.Manufacturer,
                ModelName = t.Device.Model,
                SerialNumber = t.Device.SerialNumber,
                Source = (t.AsFound ?? t.AsLeft).Source,
                State = t.State,
              }).ToList().AsReadOnly()
          }
        ).ConfigureAwait(false);
    }
  }
}
