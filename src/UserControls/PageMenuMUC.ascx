<%@ Control Inherits="PageMenuMUC" %>
<div class="PageMenu"><a href="javascript:history.back()">Back</a> <asp:Label ID="lblTitle" runat="server" /></div>
