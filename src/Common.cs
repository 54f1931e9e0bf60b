using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ZENLEREX.Win.Common
{
    /// <summary>全局变量: 服务器代理、提示框标题、登录用户</summary>
    public class StaticVariable
    {
        public static ZENLEREXWebService sZENLEREXWebService;
        public static string MessageBoxTitle = "ZENLEREX";
        public static string UserCode = string.Empty;
    }

    public class AccessDataSet
    {
        /// <summary>请求数据集: 表 Operation 写明操作对象代码和登录用户</summary>
        public DataSet CreatInDataSet(string OperationObjectCode)
        {
            DataSet dsIn = new DataSet("InDataSet");
            DataTable dtOperation = dsIn.Tables.Add("Operation");
            dtOperation.Columns.Add("OperationObjectCode");
            dtOperation.Columns.Add("UserCode");
            dtOperation.Rows.Add(new object[] { OperationObjectCode, StaticVariable.UserCode });
            return dsIn;
        }
    }

    public class CommonFunction
    {
        public static Control FindControl(Control Parent, string Name)
        {
            Control[] Found = Parent.Controls.Find(Name, true);
            return Found.Length > 0 ? Found[0] : null;
        }
        /// <summary>向服务器询问登录用户有无此权限</summary>
        public static bool Security(string RightCode, bool ShowMessage)
        {
            AccessDataSet Access = new AccessDataSet();
            DataSet dsSource = Access.CreatInDataSet("Sys_Security");
            DataTable dtSourceCondition = dsSource.Tables.Add("QueryCondition");
            dtSourceCondition.Columns.Add("Name");
            dtSourceCondition.Columns.Add("Value");
            dtSourceCondition.Rows.Add(new object[] { "RightCode", RightCode });
            DataSet dsResult = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsSource, ref dsResult))
                return true;
            if (ShowMessage)
                MessageWindow.Show(dsResult.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        /// <summary>外观设置文件中某外观编码下的各项</summary>
        public static XmlNodeList GetStyles(string StylesCode, string Item)
        {
            XmlDocument Doc = new XmlDocument();
            Doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml"));
            return Doc.SelectNodes("/InputControlsStyles/Style[@Code='" + StylesCode + "']/" + Item);
        }
    }

    public class MessageWindow : Form
    {
        public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
        {
            MessageWindow Window = new MessageWindow();
            Window.Text = Caption;
            TextBox Message = new TextBox();
            Message.Name = "textMessage";
            Message.Multiline = true;
            Message.ReadOnly = true;
            Message.TabStop = false;
            Message.ScrollBars = ScrollBars.Vertical;
            Message.Dock = DockStyle.Fill;
            Message.Text = Text;
            Window.Controls.Add(Message);
            // OKCancel 等拆成各个按钮
            foreach (Match Result in Regex.Matches(Buttons.ToString(), "OK|[A-Z][a-z]+"))
            {
                Button ResultButton = new Button();
                ResultButton.Text = Result.Value;
                ResultButton.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), Result.Value);
                ResultButton.Dock = DockStyle.Bottom;
                Window.Controls.Add(ResultButton);
            }
            return Window.ShowDialog();
        }
    }
}
