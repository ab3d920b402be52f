/*
 * Formats values as text for display. ConvertToFriendlyRatioView takes the unit, precision and
 * threshold from App.GlobalVars and runs both numbers through FormatUnitValue, which rounds small
 * results with FormatPrecision and shows large ones as whole numbers. The other helpers stand
 * alone: building a UNC path, taking the first non-blank line, collapsing spaces, turning
 * PascalCase into a sentence and copying a SecureString to a plain string.
 */
namespace Prisarex.AstronomyV2.UI.Helpers
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;

    public static class StringHelper
    {
        /// <summary>
        /// Both sides use the same global settings, and the long total converts to double
        /// implicitly. With InMb, precision 1 and a threshold of 1000, 2097152 and 8388608 give
        /// "2.0 MB / 8.0 MB".
        /// </summary>
        public static string ConvertToFriendlyRatioView(double partMem, long totalMem)
        {
            var part = StringHelper.FormatUnitValue(partMem, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal);
            var total = StringHelper.FormatUnitValue(totalMem, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal);

            var partTotal = part + " / " + total;

            return partTotal;
        }

        public static string ConvertDirectoryToRemotePath(string machinename, string path)
        {
            // Each colon becomes a dollar sign, which turns a drive letter into its administrative
            // share: host "srv" and "C:\Data" give "\\srv\C$\Data".
            var remotePath = @"\\" + machinename + @"\" + path.Replace(":", "$");
            var remotePathForward = remotePath.Replace(@"\", @"\");

            return remotePathForward;
        }

        /// <summary>
        /// The input is treated as bytes, and divNum is the power of 1024 to divide by. Any unit
        /// not listed keeps the KB defaults.
        /// </summary>
        public static string FormatUnitValue(double number, Enums.Units convertToUnits, int precision, double maxBeforeDecimal, bool showUnits = true)
        {
            string valueToDisplay;
            int divNum = 1;
            string unitToDisplay = "KB";

            switch (convertToUnits)
            {
                case Enums.Units.InKb:
                    divNum = 1;
                    unitToDisplay = "KB";
                    break;
                case Enums.Units.InMb:
                    divNum = 2;
                    unitToDisplay = "MB";
                    break;
                case Enums.Units.InGb:
                    divNum = 3;
                    unitToDisplay = "GB";
                    break;
            }

            var valueFinal = number / Math.Pow(1024, divNum);

            // Values above the threshold lose their decimals and always carry the unit, even when
            // showUnits is false. For example, 5368709120 bytes in MB is 5120, which shows as
            // "5,120 MB" with a threshold of 1000.
            if (valueFinal > maxBeforeDecimal)
            {

                valueToDisplay = valueFinal.ToString("#,##0") + " " + unitToDisplay;
            }
            else
            {
                valueToDisplay = StringHelper.FormatPrecision(valueFinal, precision);
                if (showUnits)
                {
                    valueToDisplay = valueToDisplay + " " + unitToDisplay;
                }
            }

            return valueToDisplay;
        }

        public static string FormatPrecision(double number, int precision)
        {
            // Rounds half to even before formatting, so 0.125 at precision 2 becomes 0.12, not
            // 0.13. The n format then adds group separators for the current culture.
            var valueRounded = Math.Round((double)number, precision, MidpointRounding.ToEven);
            var value = string.Format("{0:n" + precision.ToString() + "}", valueRounded);

            return value;
        }

        /// <summary>
        /// Splitting on '\n' and then '\r' treats CRLF, LF and a lone CR as line breaks. The result
        /// is the first trimmed piece that is not blank, or empty text when every piece is blank.
        /// If that piece is longer than len, it is cut to len and "..." is added, so the result can
        /// reach len + 3 characters.
        /// </summary>
        public static string SubstringLineFeedText(string message, int len)
        {
            var messageTrim = "";

            // Remove Leading Spaces
            var messageSplitR = message.Split('\n');
            foreach (var data in messageSplitR)
            {
                var messageSplitRSplitN = data.Split('\r');

                foreach (var datax in messageSplitRSplitN)
                {
                    messageTrim = datax.Trim();
                    if (!string.IsNullOrEmpty(messageTrim))
                    {
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(messageTrim))
                {
                    break;
                }
            }
            if (messageTrim.Length > len)
            {
                messageTrim = messageTrim.Substring(0, len) + "...";
            }

            return messageTrim;
        }

        /// <summary>
        /// Drops pieces that are empty or only whitespace and joins the rest with one space each. A
        /// trailing space remains whenever any word is kept, so "a  b" gives "a b ".
        /// </summary>
        public static string RemoveExcessSpaces(string procDesc)
        {
            var procDescNoSpaces = "";
            var procDescNoSpacesArray = procDesc.Split(' ');
            for (int i = 0; i < procDescNoSpacesArray.Length; i++)
            {
                if (procDescNoSpacesArray[i].Trim() != "")
                {
                    procDescNoSpaces = procDescNoSpaces + procDescNoSpacesArray[i] + " ";
                }
            }
            return procDescNoSpaces;
        }

        public static string ConvertPascalCaseToSentence(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            var builder = new StringBuilder(32);
            builder.Append(char.ToUpper(str[0]));
            for (int i = 1; i < str.Length; i++)
            {
                if (char.IsLower(str[i]))
                {
                    builder.Append(str[i]);
                }
                else
                {
                    builder.Append(" ");
                    builder.Append(char.ToLower(str[i]));
                }
            }

            var convertedStr = builder.ToString();

            return convertedStr;
        }

        /// <summary>
        /// The text passes through an unmanaged BSTR, which the finally block frees whether or not
        /// reading it back succeeds.
        /// </summary>
        public static string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = Marshal.SecureStringToBSTR(value);
                return Marshal.PtrToStringBSTR(valuePtr);
            }
            finally
            {
                Marshal.FreeBSTR(valuePtr);
            }
        }
    }
}
