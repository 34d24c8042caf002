// Stand-in for the PRIRONOR.TD.Contracts library, not served by any registry: the printing
// service contract and its data that the program calls. The server is not here; an in-process
// stand-in implements the interface.
using System;

namespace PRIRONOR.TD.Contracts.Printing
{
    /// <summary>Lists the printers and prints a document on one of them, asynchronously.</summary>
    public interface IPrintingService
    {
        PrinterInfo[] GetPrinters();
        IAsyncResult BeginPrint(PrintingRequest request, AsyncCallback callback, object state);
        PrintingResult EndPrint(IAsyncResult asyncResult);
    }

    public enum PrintingDataType
    {
        Xps,
        Pdf,
        Svg
    }

    /// <summary>A document to print (its data as text, e.g. SVG markup) and how to print it.</summary>
    public class PrintingRequest
    {
        public PrintingRequest(string data)
        {
            Data = data;
        }

        public string Data { get; }
        public string PrinterName { get; set; }
        public PrintingDataType DataType { get; set; }
        public PrinterResolutionCapability Resolution { get; set; }
        public PrinterPageSize PageSize { get; set; }
    }

    public class PrinterResolutionCapability
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>A page size of a printer, in millimeters.</summary>
    public class PrinterPageSize
    {
        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>A printer with its capabilities and its current state flags.</summary>
    public class PrinterInfo
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public PrinterResolutionCapability[] ResolutionCapabilities { get; set; }
        public PrinterPageSize[] PageSizes { get; set; }
        public bool IsNotAvailable { get; set; }
        public bool IsOffline { get; set; }
        public bool IsPendingDeletion { get; set; }
        public bool IsServerUnknown { get; set; }
        public bool HasPaperProblem { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoorOpened { get; set; }
        public bool IsIOActive { get; set; }
        public bool IsInError { get; set; }
        public bool IsOutOfMemory { get; set; }
        public bool IsOutOfPaper { get; set; }
        public bool IsOutputBinFull { get; set; }
        public bool IsPaperJammed { get; set; }
        public bool IsPaused { get; set; }
        public bool IsPowerSaveOn { get; set; }
    }

    public class PrintingResult
    {
        public bool Success { get; set; }
        /// <summary>Why printing failed; null when it did not.</summary>
        public string PrintingMessage { get; set; }
        public PrinterInfo PrinterInfo { get; set; }
    }
}
