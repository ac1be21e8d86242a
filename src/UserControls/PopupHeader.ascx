<%@ Control Inherits="UserControls_PopupHeader" %>
<div class="PopupHeader"><%= Title %> <a href="javascript:window.close()">Close</a></div>
