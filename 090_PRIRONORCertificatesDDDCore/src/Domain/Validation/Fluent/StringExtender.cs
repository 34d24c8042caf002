/*
 * String checks for the fluent chain. The length and e-mail checks skip null or empty values, so
 * emptiness has to be required separately with NotNullOrEmpty, while Matches and DigitsOnly test
 * null as empty text and StartsWith lets null pass. Each method records failures on the same
 * ValidationObject and returns it; reading Value throws instead when a throwing object already
 * holds an error.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class StringExtender
    {
        /// <summary>
        /// Parses with MailAddress and requires the parsed Address to equal the input, so forms
        /// that add a display name or angle brackets around the address are rejected even though
        /// they parse.
        /// </summary>
        private static bool IsValidEmailAddress(string value)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(value);

                return addr.Address == value;
            }
            catch (FormatException)
            {
                // Malformed input makes the MailAddress constructor throw FormatException, which
                // is mapped to false.
                return false;
            }
        }

        [DebuggerHidden]
        public static ValidationObject<string> IsEmailAddress(this ValidationObject<string> item, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Null or empty passes here; the guard also keeps null and empty text away from
            // MailAddress, which rejects them with other exception types.
            if (!string.IsNullOrEmpty(item.Value) && !IsValidEmailAddress(item.Value))
            {
                item.AddError($"Parameter {item.ArgName} is not valid e-mail address", errorCode);
            }
            return item;
        }
        

        [DebuggerHidden]
        public static ValidationObject<string> ShorterThan(this ValidationObject<string> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // For limit 10, a 10-char value fails here but passes NotLongerThan.
            if (!string.IsNullOrEmpty(item.Value) && item.Value.Length >= limit)
            {
                item.AddError($"Parameter {item.ArgName} must be shorter than {limit} chars", errorCode, limit);
            }
            return item;
        }
        
        [DebuggerHidden]
        public static ValidationObject<string> NotLongerThan(this ValidationObject<string> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Inclusive limit: 10 chars pass for limit 10, 11 chars fail.
            if (!string.IsNullOrEmpty(item.Value) && item.Value.Length > limit)
            {
                item.AddError($"Parameter {item.ArgName} must be shorter than {limit} chars", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<string> LongerThan(this ValidationObject<string> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // For limit 3, 'abc' fails and 'abcd' passes; empty text is not checked.
            if (!string.IsNullOrEmpty(item.Value)  && item.Value.Length <= limit)
            {
                item.AddError($"Parameter {item.ArgName} must be longer than {limit} chars", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<string> NotNullOrEmpty(this ValidationObject<string> item, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (string.IsNullOrEmpty(item.Value))
            {
                item.AddError($"Parameter {item.ArgName} must not be empty or null", errorCode);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<string> StartsWith(this ValidationObject<string> item, string pattern, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // The null-conditional yields null for a null Value, the negation keeps it null and ??
            // false turns it into no error; the comparison ignores case under the invariant
            // culture, so 'CZ12' passes a pattern of 'cz'.
            if (!item.Value?.StartsWith(pattern, 
                StringComparison.InvariantCultureIgnoreCase) ?? false)
            {
                item.AddError($"Parameter {item.ArgName} must start with {pattern}", errorCode, pattern);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<string> Matches(this ValidationObject<string> item, string pattern, string errorMessage = null, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // A new Regex is built on each call; a malformed pattern makes the constructor throw
            // ArgumentException.
            var regex = new Regex(pattern);
            if (!regex.IsMatch(item.Value ?? string.Empty))
            {
                // The optional errorMessage is appended to the message and also stored as the only
                // attribute.
                var message = $"Parameter {item.ArgName} validation error. {errorMessage}";
                item.AddError(message, errorCode, errorMessage);
            }

            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<string> DigitsOnly(this ValidationObject<string> item, int minLength, int maxLength, 
            string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Doubled braces are literal, so minLength 3 and maxLength 5 give ^[0-9]{3,5}$; null
            // is tested as empty text and so fails unless minLength is 0.
            var pattern = $"^[0-9]{{{minLength},{maxLength}}}$";
            var regex = new Regex(pattern);

            if (!regex.IsMatch(item.Value ?? string.Empty))
            {
                var message = minLength == maxLength
                    ? $"Parameter {item.ArgName} validation error. Value must be made of digits with a length of {minLength}"
                    : $"Parameter {item.ArgName} validation error. Value must be made of digits with a length between {minLength} and {maxLength}";
                
                item.AddError(message, errorCode, minLength, maxLength);
            }

            return item;
        }
    }
}
