<%@ Control Inherits="UserControls_LookupTabletUC" %>
<asp:Panel ID="pnlLookup" runat="server">
<asp:DropDownList ID="ddlExchange" runat="server" />
<asp:TextBox ID="txtSymbol" runat="server" />
<asp:Button ID="btnGo" runat="server" Text="Go" />
<asp:Label ID="lblErrMsg" runat="server" EnableViewState="false" />
<asp:CheckBoxList ID="cblScrips" runat="server" />
</asp:Panel>
