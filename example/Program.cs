/*
 * Takes a text and a folder from the command line and makes the folder if needed. It draws the
 * text as a QR code and as a Code 128 barcode into two PNG files there and prints the text's
 * SHA256 digest. It then writes the text to an INI file in the same folder and reads it back. Last
 * it prints the assembly version, the start-up folder and the computer name.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Curtain.Framework.Barcode;
using Curtain.Framework.Barcode.OneD;
using Curtain.Framework.Barcode.QRCode;
using Curtain.Framework.Cryptography;
using Curtain.Framework.Helpers;
using Curtain.Framework.Windows;

namespace Curtain.Framework.Example
{
    /// <summary>
    /// Writes a QR code and a Code 128 code for a text, hashes it, keeps it in an INI file and
    /// prints what the library tells of the program and the computer.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: Example.exe TEXT FOLDER
        /// </summary>
        public static int Main(string[] args)
        {
            // Exactly two arguments are needed; any other count prints the usage and returns exit
            // code 2, while a full run returns 0.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono Example.exe TEXT FOLDER   (TEXT in ASCII, as Code 128 takes)");
                return 2;
            }
            string text = args[0];
            // GetFullPath resolves a relative folder against the current directory, so the printed
            // path is complete, and CreateDirectory does nothing when the folder already exists.
            string folder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(folder);

            // The QR code is fitted into 300 x 300 pixels with 20 pixels of margin on every side.
            QRCodeData qr = QRCodeHelper.Encode(text, 300, 300, new BarcodeMargin(20));
            using (Image image = QRCodeHelper.DrawQRDataImage(qr, new QRCodeDrawingOptions()))
            {
                image.Save(Path.Combine(folder, "qr.png"), ImageFormat.Png);
            }
            // Code 128 encodes only the characters it supports, hence the usage asks for ASCII;
            // the text is drawn as a caption 4 pixels from the bars.
            OneDData code = OneDHelper.Encode(text, 400, 120, new BarcodeMargin(10));
            using (Image image = OneDHelper.DrawOneDImage(code, new OneDDrawingOptions { ShowText = true, TextMargin = 4 }))
            {
                image.Save(Path.Combine(folder, "code128.png"), ImageFormat.Png);
            }
            Console.WriteLine("wrote       : qr.png, code128.png in " + folder);
            Console.WriteLine("SHA256      : " + HashCryptogram.Encrypt(text, HashCryptogramType.SHA256));

            string ini = Path.Combine(folder, "example.ini");
            // The value goes under section Example, key Text, and is read straight back to show
            // the round trip.
            INIHelper.Write("Example", "Text", text, ini);
            Console.WriteLine("INI read    : " + INIHelper.Read("Example", "Text", ini));

            Console.WriteLine("version     : " + ApplicationInformation.GetAssemblyVersion());
            Console.WriteLine("startup dir : " + ApplicationInformation.StartupDirectory);
            Console.WriteLine("computer    : " + ComputerInformation.Name);
            return 0;
        }
    }
}
