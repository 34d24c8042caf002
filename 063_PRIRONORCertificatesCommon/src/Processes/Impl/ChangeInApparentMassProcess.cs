using System;

namespace PRIRONOR.Certificates.Common.Processes.Impl
{
    /// <summary>
    /// Change in apparent mass of a weight by convection when it is not at the temperature of the
    /// air (the convection effect of EURAMET cg-18 and OIML R 111-1). The air that the temperature
    /// difference sets moving along the weight's side drags it up when it is warmer and down when
    /// it is colder; the size of that force is given here, as the callers use it for an
    /// uncertainty contribution.
    /// The force is the skin friction of laminar free convection along a vertical wall (Ostrach's
    /// similarity solution for air, Pr = 0.72, f''(0) = 0.676), summed over the side of a
    /// cylindrical stainless-steel weight (8000 kg/m³) whose height equals its diameter, in air at
    /// 20 °C. Mass in grams in, change in grams out.
    /// </summary>
    public class ChangeInApparentMassProcess : IChangeInApparentMassProcess
    {
        private const double Gravity = 9.80665;                 // m/s²
        private const double WeightDensity = 8000;              // kg/m³
        private const double AirKinematicViscosity = 1.516e-5;  // m²/s
        private const double AirDynamicViscosity = 1.825e-5;    // Pa·s
        private const double AirExpansion = 1 / 293.15;        // 1/K, ideal gas at 20 °C
        private const double WallShearFactor = 0.676;           // f''(0) at Pr = 0.72

        /// <param name="difference">Temperature difference between weight and air, in K.</param>
        /// <param name="mass">Nominal mass of the weight, in g.</param>
        public double GetChangeByDifferenceAndMass(double difference, double mass)
        {
            if (difference == 0 || mass <= 0)
            {
                return 0;
            }

            // Height = diameter: V = π D³ / 4.
            var volume = mass / 1000 / WeightDensity;
            var diameter = Math.Pow(4 * volume / Math.PI, 1.0 / 3);

            // Wall shear τ(x) = √2 f''(0) μ ν (g β ΔT / ν²)^¾ x^¼ at height x; over the height H
            // that gives ⅘ H^(5/4) per unit of perimeter.
            var grashofPerCubicMetre = Gravity * AirExpansion * Math.Abs(difference) / (AirKinematicViscosity * AirKinematicViscosity);
            var forcePerPerimeter = Math.Sqrt(2) * WallShearFactor * AirDynamicViscosity * AirKinematicViscosity
                                    * Math.Pow(grashofPerCubicMetre, 0.75) * 0.8 * Math.Pow(diameter, 1.25);
            var force = forcePerPerimeter * Math.PI * diameter;

            return force / Gravity * 1000;
        }
    }
}
