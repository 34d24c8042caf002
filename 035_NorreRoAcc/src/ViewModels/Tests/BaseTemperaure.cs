/*
 * Stores a position with an optional temperature and tolerance. The static factories build
 * instances by using reflection to find a non-public constructor that matches an explicit list of
 * parameter types, then invoking it with boxed arguments. Clone copies the three values into a new
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Acc.ViewModels.Tests
{
    public class BaseTemperaure : ICloneable
    {
        public int Position { get; set; }
        public double? Temperature { get; set; }
        public double? Tolerance { get; set; }
        
        public static BaseTemperaure CreateBaseTemperature(int position, double? temperature, double? tolerance)
        {
            var args = new List<object>{position,temperature,tolerance};
            // The type list must match the protected constructor's signature exactly, so the
            // nullable temperature and tolerance are listed as double?.
            return (BaseTemperaure)CreateTemperatureInstance(typeof(BaseTemperaure), args, new List<Type>{typeof(int),typeof(double?),typeof(double?)});
        }

        public static BaseTemperaure CreateRequiredTemperature(int position, double temperature, double toleranceAbove, double toleranceBelow, double? tolerance)
        {
            var args = new List<object> { position, temperature,toleranceAbove,toleranceBelow,tolerance };
            // The second type is double? even though temperature is a double, because a boxed
            // double still binds to a double? parameter.
            return (RequiredTemperature)CreateTemperatureInstance(typeof(RequiredTemperature), args, new List<Type>{typeof(int),typeof(double?),typeof(double),typeof(double),typeof(double?)});
        }

        private static object CreateTemperatureInstance(Type type, IEnumerable<object> arguments, IEnumerable<Type> types)
        {
            // Only non-public instance constructors are searched, so a public constructor with
            // this signature would not be found.
            var constructor = type.GetConstructor(
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null,
                types.ToArray(),
                null);
            return constructor.Invoke(arguments.ToArray());
        }

        protected BaseTemperaure(int position, double? temperature, double? tolerance)
        {
            Temperature = temperature;
            Position = position;
            Tolerance = tolerance;
        }

        public virtual object Clone()
        {
            return new BaseTemperaure(Position, Temperature, Tolerance);
        }
    }
}
