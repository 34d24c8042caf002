/*
 * Wraps an Entity Framework entity validation exception so that its Message lists every failure.
 * The message starts with a blank line. Then, for each failing entity, it has a line with the
 * entity's runtime type name and entry state, followed by one line per validation error with the
 * property name, its current value and the error text. Dotted property names are resolved through
 * nested complex property values.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Text;

namespace NorreRo.Exceptions.Handling
{
    [Serializable]
    public class FormattedDbEntityValidationException : Exception
    {
        public FormattedDbEntityValidationException(DbEntityValidationException innerException)
            : base(null, innerException)
        {
        }

        public override string Message
        {
            get
            {
                var innerException = InnerException as DbEntityValidationException;
                if (innerException == null) return base.Message;

                var sb = new StringBuilder();

                sb.AppendLine();
                foreach (var eve in innerException.EntityValidationErrors)
                {
                    sb.AppendFormat("- Entity of type \"{0}\" in state \"{1}\" has the following validation errors:\n",
                        eve.Entry.Entity.GetType().FullName, eve.Entry.State);
                    foreach (var ve in eve.ValidationErrors)
                    {
                        object value;
                        // A dotted name such as "Address.City" points into a complex type: the
                        // first segment is read from the entry's current values as
                        // DbPropertyValues, and the remaining segments are walked recursively.
                        if (ve.PropertyName.Contains("."))
                        {
                            var propertyChain = ve.PropertyName.Split('.');
                            value = GetComplexPropertyValue(eve.Entry.CurrentValues.GetValue<DbPropertyValues>(propertyChain.First()),
                                propertyChain.Skip(1).ToArray());
                        }
                        else
                        {
                            value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                        }

                        sb.AppendFormat("-- Property: \"{0}\", Value: \"{1}\", Error: \"{2}\"\n",
                            ve.PropertyName, value, ve.ErrorMessage);
                    }
                }

                return sb.ToString();
            }
        }

        private static object GetComplexPropertyValue(DbPropertyValues propertyValues, string[] propertyChain)
        {
            var propertyName = propertyChain.First();
            // Works one segment at a time: for ["Street", "Number"] it reads "Street" as nested
            // values and returns "Number" from them, and a single-segment chain returns that value
            // directly.
            return propertyChain.Count() != 1
                ? GetComplexPropertyValue((DbPropertyValues)propertyValues[propertyName], propertyChain.Skip(1).ToArray())
                : propertyValues[propertyName];
        }
    }
}
