/*
 * Shared helpers: configuration flags, error logging to a text file, resource string lookup, and
 * filtering of exchange segment codes by the rights a user holds. Segment codes look like
 * "NSE_CM": an exchange prefix and a segment suffix.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web;

#endregion NameSpaces

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        /// <summary>
        /// A missing setting gives false, because Convert.ToBoolean returns false for a null
        /// string. A value other than true or false throws while the class initializes.
        /// </summary>
        public static readonly bool EXCEPTION_STACKTRACE_STATUS = Convert.ToBoolean(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]);
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strSource, string strMethod, bool blnStackTraceStatus, Exception ex)
        {
            // Appends one line per error, stamped with the local time. The stack trace follows on
            // its own line only when the flag is set.
            File.AppendAllText(HttpRuntime.AppDomainAppPath + "App_Data/ErrorLog.txt", DateTime.Now + " " + strSource + " " + strMethod + ": " + ex.Message + Environment.NewLine + (blnStackTraceStatus ? ex.StackTrace + Environment.NewLine : string.Empty));
        }
    }

    public static class ResourceManager
    {
        private static readonly System.Resources.ResourceManager objResources = new System.Resources.ResourceManager("FT", typeof(ResourceManager).Assembly);

        public static string GetCultureSpecificNames(string strName)
        {
            // A missing resource returns the key itself, so a page id with no entry is shown as
            // written.
            return objResources.GetString(strName, System.Globalization.CultureInfo.CurrentUICulture) ?? strName;
        }
    }

    public static class CommonMethods
    {
        private static readonly Dictionary<string, int> dictSegments = new Dictionary<string, int> { { "NSE_CM", 1 }, { "NSE_FO", 2 }, { "BSE_CM", 3 }, { "MCXSX_CD", 4 } };

        public static string ConvertToMappedSegmentId(string strSegId)
        {
            // Known codes become numeric ids as strings, for example "NSE_FO" gives "2". Unknown
            // codes pass through unchanged, so a caller that parses the result as an int fails on
            // them.
            return dictSegments.ContainsKey(strSegId) ? dictSegments[strSegId].ToString() : strSegId;
        }

        public static string FormatNumber(double dblValue, int intDecimals)
        {
            // The "N" format uses the current culture's group separators, for example 1234.5 with
            // 2 decimals gives "1,234.50" in en-US.
            return dblValue.ToString("N" + intDecimals);
        }

        public static string AllowedExchInst(bool blnCM, bool blnFO, bool blnCD, bool blnMCXSX, List<string> lstExchanges, List<string> lstMCXSXFIMInstruments, bool blnCheckFIM, bool blnMCXSXOnly)
        {
            // The FIM requirement is met when the check is off or the FIM list has at least one
            // entry.
            bool blnFIM = !blnCheckFIM || (lstMCXSXFIMInstruments != null && lstMCXSXFIMInstruments.Count > 0);
            // A suffix of _CM is tested against blnCM and _FO against blnFO; any other suffix is
            // tested against blnCD. For example, {NSE_CM, MCXSX_CD} with every flag true, the FIM
            // check on and an empty FIM list gives "NSE_CM".
            return string.Join(",", lstExchanges.FindAll(strSegment => (strSegment.EndsWith("_CM") ? blnCM : strSegment.EndsWith("_FO") ? blnFO : blnCD) && (strSegment.StartsWith("MCXSX") ? blnMCXSX && blnFIM : !blnMCXSXOnly)));
        }

        public static string AllowedExchInstForOE(bool blnCM, bool blnFO, bool blnCD, bool blnMCXSX, List<string> lstLoginAllowed, List<string> lstMCXSXFIMInstruments, bool blnCheckFIM)
        {
            // Order entry never limits the result to MCXSX segments.
            return AllowedExchInst(blnCM, blnFO, blnCD, blnMCXSX, lstLoginAllowed, lstMCXSXFIMInstruments, blnCheckFIM, false);
        }
    }
}
