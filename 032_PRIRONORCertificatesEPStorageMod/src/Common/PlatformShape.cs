/*
 * Near-duplicate names such as Round, Circular and Circle are separate values; None is the
 * default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum PlatformShape {
    None,
    Rectangular,
    Long,
    Round,
    Triangular,
    Custom,

    Circular,

    Diamond,

    Triangle,

    Square,

    Rectangle,

    Octangle,

    Circle,

    Hexangle,

    Freeform
}
