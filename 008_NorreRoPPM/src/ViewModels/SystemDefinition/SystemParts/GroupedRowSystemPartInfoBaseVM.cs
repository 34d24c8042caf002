/*
 * Defines a group view model subtype that adds no members, plus a validator with no rules. Its
 * constructor passes every argument unchanged to GroupedSystemPartInfoBaseVM, so part storage,
 * labels, initialization and validity all behave exactly as in that base class.
 */
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Converters;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class GroupedRowSystemPartInfoBaseVM : GroupedSystemPartInfoBaseVM
    {
        /// <summary>
        /// Forwards all arguments to the base constructor and does no extra work.
        /// </summary>
        public GroupedRowSystemPartInfoBaseVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            
        }
    }

    /// <summary>
    /// Empty constructor, so only rules from the base validator apply.
    /// </summary>
    public class GroupedRowSystemPartInfoBaseVMValidator : MiraCalBaseValidator<GroupedRowSystemPartInfoBaseVM>
    {
        public GroupedRowSystemPartInfoBaseVMValidator()
        {
        }
    }
}
