/*
 * ASP.NET user controls for report pages. The report grid forwards its child controls' events to
 * the host page and can export or email HTML that the caller has rendered. The lookup control
 * lists scrips whose symbols match a prefix in a chosen segment. Each result links to the
 * requesting page, and tokens preselected by the page are checked before rendering.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;
using FT.TradingBL;

#endregion NameSpaces

public class UserControls_PopupHeader : UserControl
{
    public string Title;
}

public class PageMenuMUC : UserControl
{
    protected Label lblTitle;

    public void CreatePageMenu(string strPageId)
    {
        // The title comes from resources keyed by page id, and the menu becomes visible only once
        // this is called.
        lblTitle.Text = ResourceManager.GetCultureSpecificNames(strPageId);
        Visible = true;
    }
}

public class FTReportGridUC : UserControl
{
    protected GridView gvReport;
    protected TextBox txtEmail;
    protected Label lblMessage;
    protected ImageButton ibtnExcel;
    protected Button btnEmail;

    public event EventHandler<GridViewPageEventArgs> gvPageEvent;
    public event EventHandler<GridViewRowEventArgs> gvRowEvent;
    public event EventHandler<ImageClickEventArgs> gvExportEvent;
    public event EventHandler<EventArgs> gvEmailEvent;

    public bool ExcelClick { get; set; }
    public string EmailSubject { get; set; }

    public GridView ReportGrid { get { return gvReport; } }
    public bool GridPaging { get { return gvReport.AllowPaging; } set { gvReport.AllowPaging = value; } }
    public int BorderWidth { set { gvReport.BorderWidth = value; } }

    protected override void OnInit(EventArgs e)
    {
        // Each child event is raised again as this control's event, with the control as sender.
        // Wiring happens in OnInit so the handlers exist before postback events fire.
        gvReport.RowDataBound += (sender, args) => gvRowEvent?.Invoke(this, args);
        gvReport.PageIndexChanging += (sender, args) => gvPageEvent?.Invoke(this, args);
        ibtnExcel.Click += (sender, args) => gvExportEvent?.Invoke(this, args);
        btnEmail.Click += (sender, args) => gvEmailEvent?.Invoke(this, args);
        base.OnInit(e);
    }

    public void BindReportGrid(DataTable dtbl)
    {
        gvReport.DataSource = dtbl;
        gvReport.DataBind();
    }

    public void ReportGridPageChange(DataTable dtbl, int intPageIndex)
    {
        // The page index is set before rebinding so the grid shows the requested page.
        gvReport.PageIndex = intPageIndex;
        BindReportGrid(dtbl);
    }

    public void ExportReportGrid(StringWriter sw, DataTable dtbl, string strFileName)
    {
        // Sends the caller's HTML as an .xls download. Hiding the page keeps its own markup out of
        // the response.
        Response.Clear();
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + strFileName + ".xls");
        Response.Write(sw.ToString());
        Page.Visible = false;
    }

    public void EmailReportGrid(StringWriter sw, DataTable dtbl)
    {
        // A blank address only sets a message, and no mail is sent.
        if (txtEmail.Text.Trim().Length == 0)
        {
            lblMessage.Text = "Enter an email address.";
            return;
        }
        MailMessage objMail = new MailMessage { Subject = EmailSubject, Body = sw.ToString(), IsBodyHtml = true };
        // A malformed address makes To.Add throw, and nothing here catches it.
        objMail.To.Add(txtEmail.Text.Trim());
        // Delivery method and pickup folder come from the smtp section of configuration.
        SmtpSection objSettings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
        new SmtpClient { DeliveryMethod = objSettings.DeliveryMethod, PickupDirectoryLocation = objSettings.SpecifiedPickupDirectory.PickupDirectoryLocation }.Send(objMail);
        lblMessage.Text = "Mail sent.";
    }
}

public class UserControls_LookupTabletUC : UserControl
{
    protected Panel pnlLookup;
    protected Label lblErrMsg;
    protected DropDownList ddlExchange;
    protected TextBox txtSymbol;
    protected Button btnGo;
    protected CheckBoxList cblScrips;
    /// <summary>
    /// Keys in "Token|SegId" form. The list starts empty on each request and is filled by
    /// SetSelScripList.
    /// </summary>
    private List<string> lstSelected = new List<string>();

    public bool IsMobileDevice { get; set; }
    public string RequestingPage { get; set; }
    public string RequestingPageDetails { get; set; }
    public string RequestMarketSegment { get; set; }

    public void RegisterEvents()
    {
        // The host page must call this on every request before postback events are raised, or Go
        // clicks are ignored.
        btnGo.Click += new EventHandler(btnGo_Click);
    }

    public void PopulateExchInst()
    {
        User objUser = SessionManager.GetLoggedinUser;
        // With the FIM check on, MCXSX segments appear only if the user's FIM list is not empty.
        // An empty result still yields one blank entry after Split.
        ddlExchange.DataSource = CommonMethods.AllowedExchInst(true, true, true, true, objUser.ExchangesAllowed, objUser.LstMCXSXFIMInstruments, true, false).Split(',');
        ddlExchange.DataBind();
    }

    public void DisplayControls()
    {
        // A requested segment replaces the list with that one entry.
        if (!string.IsNullOrEmpty(RequestMarketSegment))
        {
            ddlExchange.Items.Clear();
            ddlExchange.Items.Add(RequestMarketSegment);
        }
        pnlLookup.GroupingText = Server.HtmlEncode(RequestingPageDetails);
        pnlLookup.CssClass = IsMobileDevice ? "LookupMobile" : "Lookup";
    }

    public void SetSelScripList(string[] arrTokens, string[] arrSegIds)
    {
        // The two arrays are paired by index, so arrSegIds must be at least as long as arrTokens.
        for (int intCtr = 0; intCtr < arrTokens.Length; intCtr++)
        {
            lstSelected.Add(arrTokens[intCtr] + "|" + arrSegIds[intCtr]);
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        foreach (ListItem objItem in cblScrips.Items)
        {
            // The OR keeps items already checked from the postback and adds matches, for example
            // "2885|NSE_CM".
            objItem.Selected |= lstSelected.Contains(objItem.Value);
        }
        base.OnPreRender(e);
    }

    private void btnGo_Click(object sender, EventArgs e)
    {
        try
        {
            // Clearing first means a blank symbol also empties earlier results.
            cblScrips.Items.Clear();
            if (txtSymbol.Text.Trim().Length == 0)
            {
                lblErrMsg.Text = "Enter a symbol.";
                return;
            }
            string strSegment = ddlExchange.SelectedValue;
            // The segment code is mapped to its numeric id, for example "BSE_CM" gives 3. An
            // unmapped code fails Convert.ToInt32, and the catch block logs the error.
            foreach (DataRow drow in ScripMaster.SearchScrips(SessionManager.GetLoggedinUser.UserInfo.OMConString, Convert.ToInt32(CommonMethods.ConvertToMappedSegmentId(strSegment)), txtSymbol.Text.Trim()).Rows)
            {
                // The link's SegId keeps the segment code, not the numeric id. The page defaults
                // to MarketMovement.
                string strUrl = (RequestingPage ?? "MarketMovement") + ".aspx?Token=" + drow["Token"] + "&SegId=" + strSegment + "&ScripDesc=" + Server.UrlEncode(drow["Description"].ToString());
                // The item value uses the same "Token|Segment" form as SetSelScripList, so
                // OnPreRender can match preselected items.
                cblScrips.Items.Add(new ListItem("<a href=\"" + Server.HtmlEncode(strUrl) + "\">" + Server.HtmlEncode(drow["Symbol"] + " " + drow["Description"]) + "</a>", drow["Token"] + "|" + strSegment));
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged. The user sees no message, and the list keeps any items added
            // before the failure.
            ErrorLog.WriteLog("LookupTabletUC.ascx", "btnGo_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
}
