/*
 * Drives the tasks-completed screen of a PSCR certificate: it builds its header, footer and a
 * child data view model, and folds that child into its own messages and validity. Initialization
 * runs the base first, then the child, and then maps the certificate's TasksCompletedData onto
 * this view model. Moving to the next screen asks the certificate specification to verify changes,
 * passing this screen.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.ViewModels.CalibrationData;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.TasksCompleted
{
  public class TasksCompletedVM : BaseVM<IPSCRCertificate>
  {
    private readonly ITypeMapper _mapper;
    private readonly ICertificateDataFactory _certificateDataFactory;
    private readonly IScreenChildFactory _screenChildFactory;
    private BaseVM<IPSCRCertificate> _tasksCompletedData;

    public TasksCompletedVM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
    {
      _mapper = mapper;
      _certificateDataFactory = certificateDataFactory;
      _screenChildFactory = screenChildFactory;

      // Subscribed once at construction, so every move forward runs the specification check with
      // this screen as the argument.
      OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };
      Header = new HeaderVM(this, ScreenName);
      Footer = new FooterVM(this);

      // The child is created after Header and Footer exist; a null result is tolerated, since
      // later members treat a missing child as having no messages and being valid.
      TasksCompletedData = _screenChildFactory.CreateTasksCompletedData(this);
    }

    public override void InitializeViewModel()
    {
      base.InitializeViewModel();

      // A null child is skipped, and the mapping from the stored tasks-completed data always runs
      // last.
      TasksCompletedData?.InitializeViewModel();
      _mapper.Map(CurrentCertificate.TasksCompletedData, this);
    }

    public override IEnumerable<Message> GetChildMessages()
    {
      IEnumerable<Message> ret = Enumerable.Empty<Message>();
      // Union drops any message equal to one already included, so the result holds no duplicates.
      ret = ret.Union(TasksCompletedData?.Messages ?? Enumerable.Empty<Message>());
      return ret;
    }

    public override bool IsValid
    {
      get
      {
        // Valid only when the base checks pass and the child passes; with no child, only the base
        // decides.
        if (base.IsValid == false) return false;
        return TasksCompletedData?.IsValid ?? true;
      }
    }

    public BaseVM<IPSCRCertificate> TasksCompletedData
    {
      get
      {
        return _tasksCompletedData;
      }
      set
      {
        // Reassigning the same instance raises no change notification.
        if (_tasksCompletedData == value) return;
        _tasksCompletedData = value;
        RaisePropertyChanged(() => TasksCompletedData);
      }
    }
  }
}
