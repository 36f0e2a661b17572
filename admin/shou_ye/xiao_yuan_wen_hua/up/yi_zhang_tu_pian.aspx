<%@ Page Language="C#" AutoEventWireup="true" Inherits="Inc_up_yi_zhang_tu_pian, App_Web_admin_shou_ye_xiao_yuan_wen_hua_up_yi_zhang_tu_pian" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>上传图片</title></head>
<body>
<form id="form2" runat="server">
<asp:FileUpload ID="FileUpload1" runat="server" />
<asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
<asp:Label ID="Label1" runat="server"></asp:Label>
</form>
</body>
</html>
