// Stand-in for the printing server (not available here): printers.xml in the data folder lists the
// printers; a document sent to an available printer is stored under printed/ in the data folder.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.TD.Contracts.Printing;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class PrintingStandIn : IPrintingService
    {
        private readonly DataFolder _folder;

        public PrintingStandIn() : this(DataFolder.FromSettings()) { }

        public PrintingStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        public PrinterInfo[] GetPrinters() => _folder.ReadList<PrinterInfo>("printers.xml", "Printers");

        public IAsyncResult BeginPrint(PrintingRequest request, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => Print(request), state);
            if (callback != null) task.ContinueWith(t => callback(t));
            return task;
        }

        public PrintingResult EndPrint(IAsyncResult asyncResult) => ((Task<PrintingResult>) asyncResult).Result;

        private PrintingResult Print(PrintingRequest request)
        {
            var printer = GetPrinters().FirstOrDefault(p => p.Name == request.PrinterName);
            if (printer == null || printer.IsNotAvailable || printer.IsOffline || printer.IsInError)
                return new PrintingResult { Success = false, PrintingMessage = $"Printer {request.PrinterName} is not available.", PrinterInfo = printer };

            var folder = Path.Combine(_folder.Path, "printed");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, $"{printer.Name}-{DateTime.UtcNow:yyyyMMddHHmmssfff}.{request.DataType.ToString().ToLowerInvariant()}"), request.Data);
            return new PrintingResult { Success = true, PrinterInfo = printer };
        }
    }
}
