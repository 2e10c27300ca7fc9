<%@ Page Language="C#" %>
<%-- Stand-in for the larger program's sign-in page: it takes a user id, asks no password, signs in and opens the page. --%>
<script runat="server">
    protected void btn_sign_in_Click(object sender, EventArgs e)
    {
        Session["Admin"] = "1";
        Session["User_id"] = txt_user_id.Text.Trim();
        Response.Redirect("~/html_ProjectMaster.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
<form id="form1" runat="server">
    User id <asp:TextBox ID="txt_user_id" runat="server" />
    <asp:Button ID="btn_sign_in" runat="server" Text="Sign in" OnClick="btn_sign_in_Click" />
</form>
</body>
</html>
