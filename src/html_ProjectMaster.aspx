<%@ Page Language="C#" AutoEventWireup="true" CodeFile="html_ProjectMaster.aspx.cs" Inherits="html_ProjectMaster" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Project Master</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:SqlDataSource ID="sds_employees" runat="server" ConnectionString="<%$ ConnectionStrings:Project_monitorConnectionString %>"
        SelectCommand="SELECT Emp_id, Emp_name FROM Employee_master WHERE user_id = @user_id ORDER BY Emp_name">
        <SelectParameters><asp:SessionParameter Name="user_id" SessionField="User_id" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sds_project_names" runat="server" ConnectionString="<%$ ConnectionStrings:Project_monitorConnectionString %>"
        SelectCommand="SELECT DISTINCT PName FROM PName_codes WHERE user_id = @user_id ORDER BY PName">
        <SelectParameters><asp:SessionParameter Name="user_id" SessionField="User_id" /></SelectParameters>
    </asp:SqlDataSource>
    <h2>Project Master</h2>
    <table>
        <tr><td>Project</td><td><asp:DropDownList ID="ddlPDetails" runat="server" AutoPostBack="true" AppendDataBoundItems="true" DataSourceID="sds_project_names"
            DataTextField="PName" DataValueField="PName" OnSelectedIndexChanged="ddlPDetails_SelectedIndexChanged"><asp:ListItem Text="-Select-" Value="" /></asp:DropDownList></td></tr>
        <tr><td>Project code</td><td><asp:TextBox ID="txtPCode" runat="server" /></td></tr>
        <tr><td>Project name</td><td><asp:TextBox ID="txtPName" runat="server" /></td></tr>
        <tr><td>Client</td><td><asp:DropDownList ID="ddlCName" runat="server" AppendDataBoundItems="true" DataTextField="CName" DataValueField="CID"
            OnSelectedIndexChanged="ddlCName_SelectedIndexChanged" /></td></tr>
        <tr><td>Project head</td><td><asp:DropDownList ID="ddl_selectProjectManager" runat="server" /></td></tr>
        <tr><td>Team members</td><td><asp:CheckBoxList ID="ddl_employee11" runat="server" DataSourceID="sds_employees" DataTextField="Emp_name"
            DataValueField="Emp_id" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>End user</td><td><asp:TextBox ID="txtenduser" runat="server" /></td></tr>
        <tr><td>Description</td><td><asp:TextBox ID="txt_projectdesc" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Currency</td><td><asp:RadioButtonList ID="rb_currency" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem>INR</asp:ListItem><asp:ListItem>USD</asp:ListItem><asp:ListItem>EUR</asp:ListItem></asp:RadioButtonList></td></tr>
        <tr><td>Project cost</td><td><asp:TextBox ID="txt_projectcost" runat="server" /></td></tr>
        <tr><td>Supply cost</td><td><asp:TextBox ID="txtSupplyCost" runat="server" /></td></tr>
        <tr><td>Start date (MM/dd/yyyy)</td><td><asp:TextBox ID="txt_time" runat="server" AutoPostBack="true" OnTextChanged="txt_time_TextChanged" /></td></tr>
        <tr><td>End date (MM/dd/yyyy)</td><td><asp:TextBox ID="EndDate" runat="server" AutoPostBack="true" OnTextChanged="EndDate_TextChanged" /></td></tr>
        <tr><td>Completion days</td><td><asp:TextBox ID="txt_completion_time" runat="server" /> <asp:Label ID="lblmsg" runat="server" ForeColor="Red" /></td></tr>
        <tr><td></td><td><asp:RadioButton ID="rbPartial" runat="server" GroupName="partial_full" Text="Partial" AutoPostBack="true" OnCheckedChanged="rbPartial_CheckedChanged" />
            <asp:RadioButton ID="rbFull" runat="server" Checked="true" GroupName="partial_full" Text="Full" AutoPostBack="true" OnCheckedChanged="rbFull_CheckedChanged" /></td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnAddAssign" runat="server" Text="Add Assignment" OnClick="btnAddAssign_Click" />
    <asp:Button ID="btnCloseAssign" runat="server" Text="Close Assignment" OnClick="btnCloseAssign_Click" />
    <asp:Button ID="btnShowAll" runat="server" Text="Show All" OnClick="btnShowAll_Click" />
    <asp:Button ID="btnExit" runat="server" Text="Exit" OnClick="btnExit_Click" />
    <p><asp:Label ID="lblInsert" runat="server" /> <asp:HyperLink ID="lnl_go_projet_plan" runat="server" Visible="false" NavigateUrl="ProjectPlan.aspx" Text="Go to the project plan" /></p>
    <asp:GridView ID="gv_Project_details" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="5"
        OnRowEditing="gv_Project_details_RowEditing1" OnRowCancelingEdit="gv_Project_details_RowCancelingEdit1" OnRowUpdating="gv_Project_details_RowUpdating1"
        OnRowDeleting="gv_Project_details_RowDeleting" OnRowCommand="gv_Project_details_RowCommand"
        OnPageIndexChanging="gv_Project_details_PageIndexChanging" OnRowDataBound="gv_Project_details_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="Id"><ItemTemplate><asp:Label ID="lbl_prid" runat="server" Text='<%# Eval("PrID") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="PCode" HeaderText="Code" ReadOnly="true" />
            <asp:TemplateField HeaderText="Name"><ItemTemplate><%# Eval("PName") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_pname" runat="server" Text='<%# Eval("PName") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Team"><ItemTemplate><%# Eval("Project_team") %></ItemTemplate>
                <EditItemTemplate><asp:CheckBoxList ID="chkprojectteam" runat="server" ClientIDMode="AutoID" DataSourceID="sds_employees" DataTextField="Emp_name" DataValueField="Emp_id" /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="End user"><ItemTemplate><%# Eval("End_user") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_enduser" runat="server" Text='<%# Eval("End_user") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Description"><ItemTemplate><%# Eval("project_desc") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_project_desc" runat="server" Text='<%# Eval("project_desc") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Cost"><ItemTemplate><asp:Label ID="lbl_project_cost" runat="server" Text='<%# Eval("project_cost") %>' /></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lbl_project_cost" runat="server" Text='<%# Eval("project_cost") %>' /> <asp:TextBox ID="txt_project_cost" runat="server" Text='<%# Eval("project_cost") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Supply cost"><ItemTemplate><%# Eval("supply_cost") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_project_cost1" runat="server" Text='<%# Eval("supply_cost") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Start"><ItemTemplate><%# Eval("pro_startdate", "{0:MM/dd/yyyy}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_pro_start_date" runat="server" Text='<%# Eval("pro_startdate", "{0:MM/dd/yyyy}") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="End"><ItemTemplate><%# Eval("End_Date", "{0:MM/dd/yyyy}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_pro_end_date" runat="server" Text='<%# Eval("End_Date", "{0:MM/dd/yyyy}") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Days"><ItemTemplate><%# Eval("project_Time") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txt_time" runat="server" ReadOnly="true" Text='<%# Eval("project_Time") %>' /></EditItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Status" HeaderText="Status" ReadOnly="true" />
            <asp:BoundField DataField="Plan_approval" HeaderText="Plan" ReadOnly="true" />
            <asp:ButtonField CommandName="Close" Text="Close" />
            <asp:ButtonField CommandName="Approve" Text="Approve" />
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
</form>
</body>
</html>
