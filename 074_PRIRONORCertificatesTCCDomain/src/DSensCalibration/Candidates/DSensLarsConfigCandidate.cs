/*
 * Bundles test name and serial number strings with the digital multimeter and resistor box
 * entities.
 */
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record DSensLarsConfigCandidate(
    string TestName,
    string SerialNumber,
    DigitalMultimeterEntity DigitalMultimeter,
    ResistorBoxEntity ResistorBox
);
