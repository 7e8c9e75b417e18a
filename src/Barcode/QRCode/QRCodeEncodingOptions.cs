/*
 * Carries the settings for encoding text into a QR code: character set, whether ECI is disabled,
 * error-correction level and an optional fixed version.
 */
using System;

namespace Curtain.Framework.Barcode.QRCode
{
    [Serializable]
    public class QRCodeEncodingOptions
    {
        public const string Default_CharacterSet = "UTF-8";
        public const bool Default_DisableECI = true;
        public const QRECLevel Default_ECLevel = QRECLevel.H;

        public QRCodeEncodingOptions()
        {
            this.CharacterSet = Default_CharacterSet;
            this.DisableECI = Default_DisableECI;
            this.ECLevel = Default_ECLevel;
        }

        public string CharacterSet { get; set; }
        public bool DisableECI { get; set; }
        public QRECLevel ECLevel { get; set; }
        /// <summary>
        /// Null leaves the version unset. The constructor fills the other three members from the
        /// Default_ constants.
        /// </summary>
        public int? Version { get; set; }
    }
}
