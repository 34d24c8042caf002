/*
 * Lets the user pick a .txt file in an open-file dialog and reads one decimal per line, parsed
 * with French number rules, where a comma is the decimal separator.
 */
namespace NorreRo.AWICC.Services;

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

public class IndicationUSBService : IIndicationUSBService
{
    public IEnumerable<decimal> GetIndicationValues()
    {
        var values = new List<decimal>();
        var openFileDialog = new OpenFileDialog
        {
            Title = "Select a text file",
            Filter = "Text Files(*.txt) | *.txt"
        };



        var result = openFileDialog.ShowDialog();
        // Returns null rather than an empty list when the dialog is cancelled or closed, so
        // callers must check for null.
        if (result != true) return null;

        var lines = File.ReadAllLines(openFileDialog.FileName);
        // Reading stops at the first line that does not parse; lines "1,5", "abc", "2" yield only
        // 1.5.
        foreach (var line in lines)
            if (decimal.TryParse(line,
                    NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                    new CultureInfo("fr-FR"),
                    out decimal value))
            {
                values.Add(value);
            }
            else
            {
                return values;
            }

        return values;
    }
}
