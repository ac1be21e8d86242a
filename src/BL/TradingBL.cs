/*
 * Holds the signed-in user and runs parameterized SQLite queries for scrip search and tick
 * history. The session user supplies the connection strings, and each query returns a filled
 * DataTable.
 */
#region NameSpaces

using System.Collections.Generic;
using System.Data;
using System.Web;
using Mono.Data.Sqlite;

#endregion NameSpaces

namespace FT.TradingBL
{
    public class UserInfo
    {
        public string OMConString { get; set; }
        public string OFConString { get; set; }
    }

    public class User
    {
        public UserInfo UserInfo { get; } = new UserInfo();
        public List<string> LoginAllowed { get; set; }
        public List<string> ExchangesAllowed { get; set; }
        public List<string> LstMCXSXFIMInstruments { get; set; }
    }

    public static class SessionManager
    {
        public static User GetLoggedinUser
        {
            // Returns null when the session has no "User" entry or holds another type.
            get { return HttpContext.Current.Session["User"] as User; }
        }
    }

    public static class Reports
    {
        public static DataTable GetMarketMovement(string strOMConString, string strOFConString, int intToken, int intMktSegId, int intRows)
        {
            // Reads the Tick table newest first and returns at most intRows rows for one token and
            // segment.
            return ExecuteQuery(strOFConString, "SELECT * FROM Tick WHERE Token = @p0 AND MktSegId = @p1 ORDER BY Time DESC LIMIT @p2", intToken, intMktSegId, intRows);
        }

        internal static DataTable ExecuteQuery(string strConString, string strQuery, params object[] arrParams)
        {
            SqliteDataAdapter objAdapter = new SqliteDataAdapter(strQuery, strConString);
            for (int intCtr = 0; intCtr < arrParams.Length; intCtr++)
            {
                objAdapter.SelectCommand.Parameters.AddWithValue("@p" + intCtr, arrParams[intCtr]);
            }
            DataTable dtbl = new DataTable();
            objAdapter.Fill(dtbl);
            return dtbl;
        }
    }

    public static class ScripMaster
    {
        public static DataTable SearchScrips(string strOMConString, int intMktSegId, string strSymbol)
        {
            // SQL appends the wildcard to the symbol, so "INF" matches "INFY". The match is a
            // prefix search within one segment.
            return Reports.ExecuteQuery(strOMConString, "SELECT Token, Symbol, Description FROM Scrip WHERE MktSegId = @p0 AND Symbol LIKE @p1 || '%' ORDER BY Symbol", intMktSegId, strSymbol);
        }
    }
}
