using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ZXing;
using ZXing.Common;

namespace VelsaVia.Tests
{
    // The PDF printer that stands in for the office's printers writes each job to ~/PDF.
    public static class OfficePrinting
    {
        private static readonly string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        // Prints and answers the PDF that the printing added.
        public static string NextPdf(Action print)
        {
            Directory.CreateDirectory(folder);
            var before = Directory.GetFiles(folder, "*.pdf");
            print();
            string pdf = null;
            for (int i = 0; i < 300 && pdf == null; i++)
            {
                Thread.Sleep(100);
                pdf = Directory.GetFiles(folder, "*.pdf").Except(before).FirstOrDefault();
            }
            Thread.Sleep(500);
            return pdf;
        }

        // A page (the first by default) as an image.
        public static Bitmap Page(string pdf, int page = 1, int dotsPerInch = 150)
        {
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Process.Start(new ProcessStartInfo("pdftoppm", "-png -r " + dotsPerInch + " -f " + page + " -l " + page + " -singlefile \"" + pdf + "\" " + png) { UseShellExecute = false }).WaitForExit();
            return new Bitmap(png + ".png");
        }

        // The texts of the Code 128 barcodes on the page.
        public static string[] Barcodes(Bitmap page)
        {
            var reader = new BarcodeReader { AutoRotate = true, Options = new DecodingOptions { TryHarder = true, PossibleFormats = new[] { BarcodeFormat.CODE_128 } } };
            return (reader.DecodeMultiple(page) ?? new Result[0]).Select(result => result.Text).OrderBy(text => text).ToArray();
        }

        public static string Text(string pdf)
        {
            return output("pdftotext", "\"" + pdf + "\" -");
        }

        // What pdfinfo tells of the PDF ("Pages: ...").
        public static string Info(string pdf)
        {
            return output("pdfinfo", "\"" + pdf + "\"");
        }

        private static string output(string program, string arguments)
        {
            var text = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            string result = text.StandardOutput.ReadToEnd();
            text.WaitForExit();
            return result;
        }
    }
}
