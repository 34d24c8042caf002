/*
 * Exception that carries the expected and actual types of a command parameter, and supports binary
 * serialization of both.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.WPF.MVVM
{
    [Serializable]
    public class InvalidCommandParameterTypeException : Exception
    {
        public Type ExpectedType { get; }
        public Type ActualType { get; }

        /// <summary>
        /// With int expected and a string passed, the message reads "Invalid command parameter
        /// type. Expected System.Int32, got System.String".
        /// </summary>
        public InvalidCommandParameterTypeException(Type expectedType, Type actualType)
            : base($"Invalid command parameter type. Expected {expectedType}, got {actualType}")
        {
            ExpectedType = expectedType;
            ActualType = actualType;
        }

        protected InvalidCommandParameterTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            base.GetObjectData(info, context);

            // Stores both types under their property names.
            info.AddValue(nameof(ExpectedType), ExpectedType);
            info.AddValue(nameof(ActualType), ActualType);
        }

        /// <summary>
        /// These constructors leave ExpectedType and ActualType null.
        /// </summary>
        public InvalidCommandParameterTypeException() { }
        public InvalidCommandParameterTypeException(string message) : base(message) { }
        public InvalidCommandParameterTypeException(string message, Exception innerException) : base(message, innerException) { }
    }
}
