/*
 * Shows a market movement report for one instrument, named by the Token, SegId and ScripDesc query
 * values, in a report grid user control next to a symbol lookup control. Page_Load wires the
 * grid's paging, row, export and email events. It then sets up the lookup control, fills the
 * allowed exchanges and restores picked scrips from hidden fields. Every grid binding goes through
 * BindMarketMovement, which re-reads the query string and runs the report with the logged-in
 * user's connection strings. Export and email turn paging off, render the whole grid to a string,
 * then turn paging back on.
 */
#region NameSpaces

using System;
using System.Data;
using System.IO;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;
using FT.TradingBL;

using HtmlTextWriter = System.Web.UI.HtmlTextWriter;

#endregion NameSpaces

public class MarketMovement : FT.BasePage
{
    #region Member Variables

    /// <summary>
    /// Pipe-separated scrip tokens picked in the lookup, split in step with hidSelSegId so both
    /// arrays line up by index.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidSelToken;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidSelSegId;
    protected UserControls_PopupHeader PopupHeader1;
    protected FTWebControl.FTWebButton btnLookup;
    protected FTWebControl.FTWebButton btnRefresh;
    protected FTWebControl.FTWebLabel FTWebLabel2;
    protected FTWebControl.FTWebLabel lblScripDesc;
    protected FTReportGridUC FTReportGridUC1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ocDiv;
    protected UserControls_LookupTabletUC LookupUC;
    protected PageMenuMUC PMUC;
    protected System.Web.UI.HtmlControls.HtmlForm frmMarketMovement;

    protected string strScripDesc = string.Empty;
    /// <summary>
    /// Stays 0 when the Token query value is absent and is passed to the report as is.
    /// </summary>
    private int intToken;
    private int intMktSegId;
    protected string strCSS = string.Empty;
    /// <summary>
    /// Filled by SetAllowedExchange; left empty when a Module value other than "OE" is sent.
    /// </summary>
    protected string strExAllowed = string.Empty;
    protected bool IsMobileRequest, IsTabletRequest;
    protected string strOrderType = string.Empty;

    #endregion Member Variables

    #region Methods

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            IsMobileRequest = FT.Utility.IsMobileDevice();
            IsTabletRequest = FT.Utility.IsTabletDevice();
            strCSS = FT.Utility.IncludeCSS("Grid");

            // Handlers are wired only for a logged-in user. They must be added on every request,
            // postbacks included, because event delegates are not kept between requests.
            if (SessionManager.GetLoggedinUser != null)
            {
                FTReportGridUC1.gvPageEvent += new EventHandler<GridViewPageEventArgs>(FTReportGridUC1_gvPageEvent);
                FTReportGridUC1.gvRowEvent += new EventHandler<GridViewRowEventArgs>(FTReportGridUC1_gvRowEvent);
                FTReportGridUC1.gvExportEvent += new EventHandler<System.Web.UI.ImageClickEventArgs>(FTReportGridUC1_gvExportEvent);
                FTReportGridUC1.gvEmailEvent += new EventHandler<EventArgs>(FTReportGridUC1_gvEmailEvent);
                if (!Page.IsPostBack)
                {
                    FTReportGridUC1.BindReportGrid(BindMarketMovement());
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed so the lookup block below still runs.
            ErrorLog.WriteLog("MarketMovement.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        //FOR LOOKUP
        try
        {
            IsMobileRequest = FT.Utility.IsMobileDevice();
            IsTabletRequest = FT.Utility.IsTabletDevice();                        
            // Replaces the "Grid" stylesheet markup set in the first block whenever this line is
            // reached.
            strCSS = FT.Utility.IncludeCSS("MarketWatch");

            LookupUC.IsMobileDevice = IsMobileRequest;
            // The ReqPageId, Desc and ReqMktSeg query values are read only for mobile or tablet
            // requests.
            if (IsMobileRequest || IsTabletRequest)
            {
                if (Request.QueryString["ReqPageId"] != null)
                {
                    LookupUC.RequestingPage = Request.QueryString["ReqPageId"].ToString();
                    Session["ReqPageName"] = Request.QueryString["ReqPageId"].ToString();
                }
                if (Request.QueryString["Desc"] != null)
                {
                    LookupUC.RequestingPageDetails = Request.QueryString["Desc"].ToString();
                }
                if (Request.QueryString["ReqMktSeg"] != null)
                {
                    strOrderType = Request.QueryString["ReqMktSeg"].ToString();
                    LookupUC.RequestMarketSegment = strOrderType;
                    // Saved in view state so that a later request carrying LOGINALLOWEDERROR can
                    // restore the segment below.
                    this.ViewState.Add("MarketType", strOrderType);
                }
                Label lblErrMsg = (Label)LookupUC.FindControl("lblErrMsg");
                if (Request["LOGINALLOWEDERROR"] != null)
                {
                    // Encoded because the text comes straight from the query string into a label.
                    lblErrMsg.Text = Server.HtmlEncode(Request.QueryString["LOGINALLOWEDERROR"].ToString());
                    LookupUC.RequestMarketSegment = this.ViewState["MarketType"].ToString();
                }
                else
                {
                    lblErrMsg.Text = string.Empty;
                }

                this.PMUC.CreatePageMenu("SymbolLookup");
            }
            
            // Runs on every request, before the first-load population of exchange and instrument
            // lists.
            LookupUC.RegisterEvents();            
            SetAllowedExchange();
            if (!Page.IsPostBack)
            {
                LookupUC.PopulateExchInst();
                LookupUC.DisplayControls();
            }
                        
            // Both hidden fields must be non-empty. For example, "101|202" and "1|2" give tokens
            // [101, 202] and segments [1, 2].
            if (hidSelToken.Value.Length > 0 && hidSelSegId.Value.Length > 0)
            {
                String[] Sctokens;
                String[] SctokenSeg;
                Sctokens = hidSelToken.Value.Split("|".ToCharArray());
                SctokenSeg = hidSelSegId.Value.Split("|".ToCharArray());
                LookupUC.SetSelScripList(Sctokens, SctokenSeg);
            }

            // This binding runs on every request, first load and postbacks alike.
            FTReportGridUC1.BindReportGrid(BindMarketMovement());
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("Lookup.cs", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Reads the instrument from the query string on each call and returns the report table. On an
    /// exception it logs and returns null, and the grid is bound with that.
    /// </summary>
    private DataTable BindMarketMovement()
    {
        DataTable dtbl = null;
        try
        {
            if (Request.QueryString["Token"] != null)
            {
                intToken = Convert.ToInt32(Request.QueryString["Token"]);
            }

            if (Request.QueryString["SegId"] != null)
            {
                // The raw SegId is mapped through ConvertToMappedSegmentId before it is converted
                // to an integer.
                intMktSegId =Convert.ToInt32(CommonMethods.ConvertToMappedSegmentId(Request.QueryString["SegId"]));
            }

            if (Request.QueryString["ScripDesc"] != null)
            {
                strScripDesc = Request.QueryString["ScripDesc"].ToString();
                // Turns "AMP;" back into "&", so "M AMP; N" becomes "M & N". The result is then
                // HTML-encoded for display.
                if (strScripDesc.IndexOf("AMP;") != -1)
                {
                    strScripDesc = strScripDesc.Replace("AMP;", "&");
                }
                lblScripDesc.Text = Server.HtmlEncode(strScripDesc);
            }

            dtbl = Reports.GetMarketMovement(SessionManager.GetLoggedinUser.UserInfo.OMConString, SessionManager.GetLoggedinUser.UserInfo.OFConString,intToken,intMktSegId, 30);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MarketMovement.aspx", "BindMarketMovement", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        return dtbl;
    }

    /// <summary>
    /// Refresh runs the query again with the current query-string values.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        this.FTReportGridUC1.BindReportGrid(BindMarketMovement());
    }

    private void FTReportGridUC1_gvPageEvent(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // Each page change fetches the full table again and hands it to the grid with the new
            // index.
            this.FTReportGridUC1.ReportGridPageChange(BindMarketMovement(), e.NewPageIndex);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MarketMovement.aspx", "FTReportGridUC1_gvPageEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    private void FTReportGridUC1_gvRowEvent(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Header texts are replaced with their culture-specific names.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                for (int intCtr = 0; intCtr < e.Row.Cells.Count; intCtr++)
                {
                    string strResourceData = ResourceManager.GetCultureSpecificNames(e.Row.Cells[intCtr].Text);
                    e.Row.Cells[intCtr].Text = strResourceData;
                }
            }
            // Pager and empty-data rows are skipped. On screen, columns 8 and 9 stay in the markup
            // but are hidden with CSS. During Excel export, Visible=false leaves them out of the
            // output entirely.
            if (e.Row.RowType != DataControlRowType.Pager && e.Row.RowType != DataControlRowType.EmptyDataRow)
            {
                if (FTReportGridUC1.ExcelClick == false)
                {
                    e.Row.Cells[8].Style.Add("display", "none");
                    e.Row.Cells[9].Style.Add("display", "none");
                }
                else
                {
                    e.Row.Cells[8].Visible = false;
                    e.Row.Cells[9].Visible = false;
                }
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // In columns 1 to 5, a value of exactly "0" is shown blank.
                if (e.Row.Cells[1].Text == "0")
                {
                    e.Row.Cells[1].Text = "";
                }
                if (e.Row.Cells[2].Text == "0")
                {
                    e.Row.Cells[2].Text = "";
                }
                if (e.Row.Cells[3].Text == "0")
                {
                    e.Row.Cells[3].Text = "";
                }
                if (e.Row.Cells[4].Text == "0")
                {
                    e.Row.Cells[4].Text = "";
                }
                if (e.Row.Cells[5].Text == "0")
                {
                    e.Row.Cells[5].Text = "";
                }
                // Column 6 keeps a literal "0". Any other value goes through
                // CommonMethods.FormatNumber with 0 as its second argument.
                if (e.Row.Cells[6].Text == "0")
                {
                    e.Row.Cells[6].Text = "0";
                }
                else
                {
                    e.Row.Cells[6].Text = CommonMethods.FormatNumber(Convert.ToDouble(e.Row.Cells[6].Text),0);
                }
                if (e.Row.Cells[7].Text == "0")
                {
                    e.Row.Cells[7].Text = "";
                }
                else
                {
                    // A nonzero column 7 is shown with two decimals, so "12.5" becomes "12.50".
                    // Text that is not numeric throws here, the error is logged below, and the
                    // rest of the row is left unformatted.
                    e.Row.Cells[7].Text = Convert.ToDouble(e.Row.Cells[7].Text).ToString("0.00");
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MarketMovement.aspx", "FTReportGridUC1_gvRowEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    private void FTReportGridUC1_gvExportEvent(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            // Turning paging off makes the render include every row. ExcelClick makes the row
            // handler drop columns 8 and 9.
            this.FTReportGridUC1.GridPaging = false;
            this.FTReportGridUC1.ExcelClick = true;
            this.FTReportGridUC1.BorderWidth = 1;
            DataTable dtbl = BindMarketMovement();
            this.FTReportGridUC1.BindReportGrid(dtbl);
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            this.FTReportGridUC1.ReportGrid.RenderControl(htw);
            // Paging is turned back on before handing off, so later bindings are paged again.
            this.FTReportGridUC1.GridPaging = true;
            this.FTReportGridUC1.ExportReportGrid(sw, dtbl, "MarketMovement");
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MarketMovement.aspx", "FTReportGridUC1_gvExportEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Left empty so that rendering the grid into a StringWriter, outside the form's render, does
    /// not raise ASP.NET's server-form check.
    /// </summary>
    public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
    {
    }

    /// <summary>
    /// Same render path as export, but ExcelClick is not set, so columns 8 and 9 stay in the
    /// emailed markup with display:none.
    /// </summary>
    private void FTReportGridUC1_gvEmailEvent(object sender, EventArgs e)
    {
        try
        {
            this.FTReportGridUC1.GridPaging = false;
            DataTable dtbl = BindMarketMovement();
            this.FTReportGridUC1.BindReportGrid(dtbl);
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            this.FTReportGridUC1.ReportGrid.RenderControl(htw);
            this.FTReportGridUC1.GridPaging = true;
            this.FTReportGridUC1.EmailSubject = "Market Movement";
            this.FTReportGridUC1.EmailReportGrid(sw, dtbl);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MarketMovement.aspx", "FTReportGridUC1_gvEmailEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #region SetAllowedExchange
    /// <summary>
    /// Loads the session user if none is loaded yet. Module "OE" builds the list from LoginAllowed.
    /// A missing Module builds it from ExchangesAllowed and the instrument list. Any other Module
    /// value leaves strExAllowed unchanged.
    /// </summary>
    private void SetAllowedExchange()
    {
        try
        {
            if (objUser == null)
            {
                objUser = SessionManager.GetLoggedinUser;
            }
            if (Request["Module"] != null)
            {
                if (Request.QueryString["Module"] == "OE")
                {
                    strExAllowed = CommonMethods.AllowedExchInstForOE(true, true, true, true, objUser.LoginAllowed, null, true);
                }
            }
            else
            {
                strExAllowed = CommonMethods.AllowedExchInst(true, true, true, true, objUser.ExchangesAllowed, objUser.LstMCXSXFIMInstruments, true, false);
            }

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateDataonPageLoad", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Cached per page instance; filled on first use by SetAllowedExchange.
    /// </summary>
    private FT.TradingBL.User objUser;

    #endregion
    #endregion Methods
}
