<%@ Page Language="C#" Inherits="MarketMovement" %>
<%@ Register TagPrefix="ft" Namespace="FTWebControl" Assembly="FT" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/UserControls/PopupHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="FTReportGridUC" Src="~/UserControls/FTReportGridUC.ascx" %>
<%@ Register TagPrefix="uc" TagName="LookupTabletUC" Src="~/UserControls/LookupTabletUC.ascx" %>
<%@ Register TagPrefix="uc" TagName="PageMenuMUC" Src="~/UserControls/PageMenuMUC.ascx" %>
<!DOCTYPE html>
<html>
<head><title>Market Movement</title><%= strCSS %></head>
<body>
<form id="frmMarketMovement" runat="server">
<input type="hidden" id="hidSelToken" runat="server" />
<input type="hidden" id="hidSelSegId" runat="server" />
<input type="hidden" id="hidExAllowed" value="<%= strExAllowed %>" />
<uc:PageMenuMUC ID="PMUC" runat="server" Visible="false" />
<uc:PopupHeader ID="PopupHeader1" runat="server" Title="Market Movement" />
<ft:FTWebLabel ID="FTWebLabel2" runat="server" Text="Scrip:" />
<ft:FTWebLabel ID="lblScripDesc" runat="server" />
<ft:FTWebButton ID="btnLookup" runat="server" Text="Lookup" OnClientClick="ocDiv.hidden=!ocDiv.hidden;return false;" />
<ft:FTWebButton ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
<div id="ocDiv" runat="server"><uc:LookupTabletUC ID="LookupUC" runat="server" /></div>
<uc:FTReportGridUC ID="FTReportGridUC1" runat="server" />
</form>
</body>
</html>
