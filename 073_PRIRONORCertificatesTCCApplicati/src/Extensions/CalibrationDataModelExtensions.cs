/*
 * Looks up the calibration data model for a given test stage and run options by comparing their
 * string forms.
 */
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    public static class CalibrationDataModelExtensions
    {
        /// <summary>
        /// Stage and run options match when their ToString text is equal. A null sequence throws
        /// ArgumentNullException. If there are duplicates, the first match is returned, and if
        /// nothing matches, the result is null.
        /// </summary>
        public static T TryFindCalibration<T>(
            this IEnumerable<T> dataModels,
            TestStage stage, 
            TestRunOptions runOptions) 
                where T : CalibrationDataModel =>
            dataModels != null
                ? dataModels.FirstOrDefault(dm =>
                    dm.Stage.ToString() == stage.ToString() &&
                    dm.RunOptions.ToString() == runOptions.ToString())
                : throw new ArgumentNullException(nameof(dataModels));
    }
}
