using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EngineWalk;
using Newtonsoft.Json;
using NorreRo.AWICC.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using NorreRo.Engine.Workflow;
using Xunit;

namespace AwiccScreens.Tests
{
    public sealed partial class AwiccWalkTests
    {
        /// <summary>
        /// A new certificate suspended on its As Found conditions screen, resumed in a new process and finished files its
        /// device and package as entered, as the same certificate finished without a suspend files them: the 600 g range,
        /// the conveyor, the 100 g package and its 25 g tare (their numbers came back from the file a place longer and
        /// were filed 600.0, 0.0, 100.0 and 25.0).
        /// </summary>
        [Fact]
        public async Task A_certificate_suspended_and_resumed_files_its_device_and_package_as_entered()
        {
            var run = Factory().CreateAndRunCertificate(new CreateCertificateRequest { ArmDevice = Checkweigher, CertificateCode = "AWICC", ServiceProvider = "SP-1" }, CancellationToken.None);
            var state = _runtime.Hook.GetState<AwiccWorkflowState>();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            await AddArticle("A-1");
            await _runtime.Last.Next(7);
            Assert.Equal(("CONDITIONS-SCREEN", "AsFound"), (_runtime.Window.Current, await Stage()));
            await _runtime.Last.Hub.SuspendWorkflow();
            await run;

            _runtime.Host = _host = new AwiccHost(_first.Root);
            _runtime.Window = new WizardWindow();
            run = Factory().ResumeAndRunCertificate(new ResumeCertificateRequest
            {
                ArmDevice = Checkweigher, CertificateId = state.CertificateId, CertificateCode = "AWICC", CertificatePath = Queued().FilePath
            }, CancellationToken.None);
            for (var moves = 0; _runtime.Window.Current != "FINAL-SCREEN" && moves < 10; moves++)
                await _runtime.Last.Next();
            await _runtime.Last.Hub.FinishWorkflow();
            await run;
            await WritesPace.Done();

            var filed = JsonConvert.DeserializeObject<CertificateDataModel>(File.ReadAllText(Path.Combine(_host.CertificatesFolder, state.CertificateId + ".json")));
            var conveyor = filed.Device.Conveyors.Single();
            var package = filed.DynamicTestLoadDefinition.Articles.Single();
            Assert.Equal(("600", "0", "100", "25"), (conveyor.Ranges.Single().Capacity.FormattedValue, conveyor.Length.FormattedValue,
                package.NominalNetWeight.FormattedValue, package.NominalTareWeight.FormattedValue));
        }
    }
}
