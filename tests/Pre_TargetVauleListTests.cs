using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Pre;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

public class Pre_TargetVauleListTests
{
    private delegate void DialogAction(Form Dialog);
    private const BindingFlags Protected = BindingFlags.NonPublic | BindingFlags.Instance;

    // 同 Program.Main
    private static Pre_TargetVauleList Start(string UserCode)
    {
        StaticVariable.UserCode = UserCode;
        StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREXData.xml"));
        Pre_TargetVauleList Form = new Pre_TargetVauleList();
        Form.Show();
        Application.DoEvents();
        return Form;
    }
    private static Control Find(Control Parent, string Name)
    {
        return CommonFunction.FindControl(Parent, Name);
    }
    // 如用户: 填行业、批次, 离开
    private static GridInput Query(Form Form, string TradeCode, string BulkCode)
    {
        Find(Form, "TradeCode").Focus();
        Application.DoEvents();
        Find(Form, "TradeCode").Text = TradeCode;
        Find(Form, "BulkCode").Focus();
        Application.DoEvents();
        Find(Form, "BulkCode").Text = BulkCode;
        Find(Form, "gridInputFixedRow").Focus();
        Application.DoEvents();
        return (GridInput)Find(Form, "gridInputFixedRow");
    }
    // 模态窗口打开后对它执行 Action
    private static void OnDialog(DialogAction Action)
    {
        Timer Wait = new Timer();
        Wait.Tick += delegate
        {
            foreach (Form Dialog in Application.OpenForms)
                if (Dialog.Modal)
                {
                    Wait.Stop();
                    Action(Dialog);
                    return;
                }
        };
        Wait.Start();
    }
    // 读出并关闭下一个提示窗口
    private static string[] CatchMessage()
    {
        string[] Text = new string[1];
        OnDialog(delegate(Form Dialog) { Text[0] = Find(Dialog, "textMessage").Text; Dialog.Close(); });
        return Text;
    }
    private static void Edit(GridInput Grid, int Row, string ColName, string Text)
    {
        Grid.CurrentCell = Grid[ColName, Row - 1];
        Grid.StartEditing();
        Grid.Editor.Text = Text;
    }
    private static void Click(Pre_TargetVauleList Form, int Button)
    {
        typeof(ToolBar).GetMethod("OnButtonClick", Protected).Invoke(Form.toolBarBase, new object[] { new ToolBarButtonClickEventArgs(Form.toolBarBase.Buttons[Button]) });
    }

    [Fact]
    public void StartShowsToolbarFieldsAndGridAndExitCloses()
    {
        Pre_TargetVauleList Form = Start("admin");
        Assert.Equal("退出", Form.toolBarBase.Buttons[5].Text);
        Assert.True(Find(Form, "TradeCode").Visible && Find(Form, "BulkCode").Visible && Find(Form, "gridInputFixedRow").Visible);
        GridInput Grid = (GridInput)Find(Form, "gridInputFixedRow");
        Grid.StartEditing();
        Grid.Editor.Text = "1";
        Grid.Row = 2;
        Click(Form, 5);
        Assert.True(Form.IsDisposed);
    }

    [Fact]
    public void QueryShowsRowsOfIndustryAndBatchAndEmptyBatchQueriesNothing()
    {
        Pre_TargetVauleList Form = Start("admin");
        GridInput Grid = Query(Form, "01", "2026A");
        Assert.Equal(3, Grid.Rows.Count);
        Assert.Equal(2, Grid.Rows[2]["SModelMainId"]);
        Query(Form, "02", "2026A");
        Assert.Equal(3, Grid.Rows.Count);
        Assert.Equal(4, Grid.Rows[1]["SModelMainId"]);
        Query(Form, "02", "");
        Assert.Equal(4, Grid.Rows[1]["SModelMainId"]);
        Form.Close();
    }

    [Fact]
    public void EmptyIndustryAndServerFailureShowTheirMessages()
    {
        Pre_TargetVauleList Form = Start("admin");
        string[] Message = CatchMessage();
        Query(Form, "", "2026A");
        Assert.Equal("“行业”不能为空！", Message[0]);
        Assert.True(Find(Form, "TradeCode").Focused);
        Form.ServerQueryOperationObjectCode = "Pre_Unknown";
        Message = CatchMessage();
        Query(Form, "01", "2026A");
        Assert.Contains("Pre_Unknown", Message[0]);
        Form.Close();
    }

    [Fact]
    public void EditedRowIsSavedWhenLeavingTheRowOrTheGrid()
    {
        Pre_TargetVauleList Form = Start("admin");
        GridInput Grid = Query(Form, "01", "2026A");
        Edit(Grid, 1, "TargetVaule", "1300");
        Grid.Row = 2;
        Edit(Grid, 2, "TargetVaule", "350");
        Find(Form, "TradeCode").Focus();
        Application.DoEvents();
        Form.QueryOperation();
        Assert.Equal(1300m, Grid.Rows[1]["TargetVaule"]);
        Assert.Equal(350m, Grid.Rows[2]["TargetVaule"]);
        Form.Close();
    }

    [Fact]
    public void RejectedRowShowsServerMessageAndKeepsTheCursor()
    {
        Pre_TargetVauleList Form = Start("admin");
        GridInput Grid = Query(Form, "01", "2026A");
        string[] Message = CatchMessage();
        Edit(Grid, 1, "TargetVaule", "abc");
        Grid.Row = 2;
        Assert.Contains("abc", Message[0]);
        Assert.Equal(1, Grid.Row);
        Message = CatchMessage();
        Edit(Grid, 1, "SModelMainId", "99");
        Grid.Row = 0;
        Assert.Contains("99", Message[0]);
        Assert.Equal(1, Grid.Row);
        Form.QueryOperation();
        Assert.Equal(1200m, Grid.Rows[1]["TargetVaule"]);
        Form.Close();
    }

    [Fact]
    public void UserWithoutEditRightGetsReadOnlyGrid()
    {
        Pre_TargetVauleList Form = Start("guest");
        Assert.False(Query(Form, "01", "2026A").StartEditing());
        Form.Close();
    }

    [Fact]
    public void FormulaSavedInDialogIsStoredAndExitChangesNothing()
    {
        Pre_TargetVauleList Form = Start("admin");
        GridInput Grid = Query(Form, "01", "2026A");
        string[] Shown = new string[1];
        for (int Row = 1; Row <= 2; Row++)
        {
            string Button = Row == 1 ? "SaveButton" : "ExitButton";
            OnDialog(delegate(Form Dialog)
            {
                Shown[0] = Find(Dialog, "textFormula").Text;
                Find(Dialog, "textFormula").Text = "[101]*2";
                ((Button)Find(Dialog, Button)).PerformClick();
            });
            Grid.CurrentCell = Grid["DataFormula", Row - 1];
            typeof(DataGridView).GetMethod("OnCellMouseClick", Protected).Invoke(Grid, new object[] {
                new DataGridViewCellMouseEventArgs(5, Row - 1, Grid.Columns[5].Width - 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
            Assert.Equal(Row == 1 ? "[101]+[102]" : "[201]-[202]", Shown[0]);
            Grid.Row = 0;
        }
        Form.QueryOperation();
        Assert.Equal("[101]*2", Grid.Rows[1]["DataFormula"]);
        Assert.Equal("[201]-[202]", Grid.Rows[2]["DataFormula"]);
        Form.Close();
    }

    [Fact]
    public void LandscapeChosenInSetupIsUsedByPreviewAndPrint()
    {
        Pre_TargetVauleList Form = Start("admin");
        Query(Form, "01", "2026A");
        OnDialog(delegate(Form Dialog)
        {
            ((RadioButton)Find(Dialog, "radio_landscape")).Checked = true;
            ((Button)Find(Dialog, "button_ok")).PerformClick();
        });
        Click(Form, 0);
        PreviewPrintController Preview = new PreviewPrintController();
        OnDialog(delegate(Form Dialog)
        {
            ((PrintPreviewDialog)Dialog).Document.PrintController = Preview;
            ((PrintPreviewDialog)Dialog).Document.Print();
            Dialog.Close();
        });
        Click(Form, 2);
        Image Page = Preview.GetPreviewPageInfo()[0].Image;
        Assert.True(Page.Width > Page.Height);
        string Count = Run("ls ~/PDF | wc -l");
        Click(Form, 1);
        for (int i = 0; i < 60 && Run("ls ~/PDF | wc -l") == Count; i++)
            System.Threading.Thread.Sleep(500);
        Assert.NotEqual(Count, Run("ls ~/PDF | wc -l"));
        string Pdf = Run("f=$(ls -t ~/PDF/*.pdf | head -1); pdftotext \"$f\" -; pdfinfo \"$f\"");
        Assert.Contains("[201]-[202]", Pdf);
        Match Size = Regex.Match(Pdf, "Page size: +([0-9.]+) x ([0-9.]+)");
        Assert.True(double.Parse(Size.Groups[1].Value) > double.Parse(Size.Groups[2].Value));
        Form.Close();
    }
    private static string Run(string Command)
    {
        ProcessStartInfo Info = new ProcessStartInfo("sh", "-c '" + Command + "'");
        Info.UseShellExecute = false;
        Info.RedirectStandardOutput = true;
        return Process.Start(Info).StandardOutput.ReadToEnd();
    }

    [Fact]
    public void F1ShowsTheScreensHelp()
    {
        Pre_TargetVauleList Form = Start("admin");
        string[] Help = CatchMessage();
        Control Trade = Find(Form, "TradeCode");
        typeof(Control).GetMethod("ProcessKeyMessage", Protected).Invoke(Trade, new object[] { Message.Create(Trade.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero) });
        Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help/Pre_TargetVauleList.txt")), Help[0]);
        Form.Close();
    }
}
