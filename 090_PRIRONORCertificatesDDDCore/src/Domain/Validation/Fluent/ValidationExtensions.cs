/*
 * Entry points that wrap a value in a ValidationObject, naming the argument and building a caller
 * label from the calling member and source file name, plus GetValue to read the checked value
 * back.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class ValidationExtensions
    {
        public static ValidationObject<T> RequireArgument<T>(this T item, 
            [CallerMemberName]string argName = null, 
            bool throwExceptions = true,
            [CallerMemberName]string callerName = null,
            [CallerFilePath]string callerFilePath = null)
        {
            var filePath = string.IsNullOrWhiteSpace(callerFilePath) ? null : Path.GetFileNameWithoutExtension(callerFilePath);
            // When argName is left to CallerMemberName it equals callerName and the label is just
            // that name; otherwise argName email in method Create of Certificate.cs gives
            // Certificate.Create(email).
            string memberName = argName == callerName
                ? argName
                : filePath == null ? $"{callerName}({argName})" : $"{filePath}.{callerName}({argName})";
            return new ValidationObject<T>(item, argName, memberName, throwExceptions);
        }
        
        public static ValidationObject<T> AutoRequireArgument<T>(this T item, 
            [CallerArgumentExpression("item")] string argName = null, 
            [CallerMemberName]string callerName = null,
            [CallerFilePath]string callerFilePath = null)
        {
            // argName holds the caller's argument source text, so request.Email is shortened to
            // Email for messages while the caller label keeps the full text; these objects never
            // throw, so failures are read from Errors.
            var name = argName == null ? "<missing_name>" : argName.LastIndexOf('.') > 0 ? argName.Substring(argName.LastIndexOf('.') + 1) : argName;
            var filePath = string.IsNullOrWhiteSpace(callerFilePath) ? null : Path.GetFileNameWithoutExtension(callerFilePath);
            string memberName = argName == callerName
                ? argName
                : filePath == null ? $"{callerName}({argName})" : $"{filePath}.{callerName}({argName})";
            return new ValidationObject<T>(item, name, memberName, throwExceptions: false);
        }

        public static T GetValue<T>(this ValidationObject<T> validationObject)
        {
            if (validationObject == null) throw new ArgumentNullException(nameof(validationObject));

            // Returning the object converts it implicitly to T through Value, so this throws when
            // a throwing object holds errors.
            return validationObject;
        }
    }
}
