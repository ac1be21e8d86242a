// Stand-in for the trading system's sign-in service: SignIn.ashx?UserId=... puts a User into the session and redirects to the page.
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using FT.TradingBL;

public class SignIn : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        if (!string.IsNullOrEmpty(context.Request["UserId"]))
        {
            User objUser = new User { LoginAllowed = GetSettingList("LoginAllowed"), ExchangesAllowed = GetSettingList("ExchangesAllowed"), LstMCXSXFIMInstruments = GetSettingList("MCXSXFIMInstruments") };
            objUser.UserInfo.OMConString = ConfigurationManager.ConnectionStrings["OM"].ConnectionString;
            objUser.UserInfo.OFConString = ConfigurationManager.ConnectionStrings["OF"].ConnectionString;
            context.Session["User"] = objUser;
        }
        context.Response.Redirect(context.Request["ReturnUrl"] ?? "~/frm/MarketMovement.aspx");
    }

    private static List<string> GetSettingList(string strKey)
    {
        return new List<string>(ConfigurationManager.AppSettings[strKey].Split(','));
    }
}
