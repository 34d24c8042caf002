namespace NorreRo.Core.Reporting
{
    using System;
    using System.Linq;

    /// <summary>
    ///     This class holds the information of name and code for different purposes like AREA, GROUP, REPORTABLE FIELD names
    /// </summary>
    [Serializable]
    public class ReportingDefinition
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Prevents a default instance of the <see cref="ReportingDefinition" /> class from being created.
        /// </summary>
        private ReportingDefinition()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ReportingDefinition" /> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="name">The name.</param>
        private ReportingDefinition(string code, string name)
        {
            // Both checks repeat the guard in CreateReportingDefinition, so a ReportingDefinition
            // made through the constructor always has a non-blank code and name. The private
            // parameterless constructor is the only path that can leave them null.
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentException("Argument cannot be null or empt", nameof(code));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Argument cannot be null or empt", nameof(name));
            }

            Code = code;
            Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the code.
        /// </summary>
        /// <value>
        ///     The code.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>
        ///     The name.
        /// </value>
        public string Name { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Creates a new instance of <see cref="ReportingDefinition" /> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        ///     Instance of <see cref="ReportingDefinition" />
        /// </returns>
        internal static ReportingDefinition CreateReportingDefinition(string code, string name)
        {
            // A blank code or name gives null here instead of throwing. Callers treat null as
            // "this level is absent", which is how an item without an area or group is
            // represented.
            if (string.IsNullOrWhiteSpace(code) || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return new ReportingDefinition(code, name);
        }

        #endregion
    }
}
