<%@ Control Inherits="FTReportGridUC" %>
<asp:ImageButton ID="ibtnExcel" runat="server" AlternateText="Excel" />
<asp:TextBox ID="txtEmail" runat="server" />
<asp:Button ID="btnEmail" runat="server" Text="Email" />
<asp:Label ID="lblMessage" runat="server" EnableViewState="false" />
<asp:GridView ID="gvReport" runat="server" CssClass="Grid" AllowPaging="true" PageSize="10" />
