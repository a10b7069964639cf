<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Back office - sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnlSignIn" runat="server">
            <h3>Sign in</h3>
            <table>
                <tr>
                    <td>Login Id</td>
                    <td><asp:TextBox ID="txtLoginId" runat="server" /></td>
                </tr>
                <tr>
                    <td>Password</td>
                    <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnSignIn" runat="server" Text="Sign In" OnClick="btnSignIn_Click" /></td>
                </tr>
            </table>
        </asp:Panel>
        <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
        <asp:Panel ID="pnlMenu" runat="server" Visible="false">
            <h3>Pages</h3>
            <asp:Label ID="lblUser" runat="server" />
            <asp:BulletedList ID="blMenu" runat="server" DisplayMode="HyperLink" />
        </asp:Panel>
    </form>
</body>
</html>
