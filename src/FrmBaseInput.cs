using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
    /// <summary>录入窗体基类: 录入框、打印、帮助</summary>
    public class FrmBaseInput : Form
    {
        private static Hashtable PageSettingsList = new Hashtable();
        private bool _StateExplain = true;
        /// <summary>录入框文字改变后离开时触发</summary>
        public event EventHandler InputTextTextChangedLeave;

        public FrmBaseInput()
        {
            KeyPreview = true;
        }
        public bool StateExplain { get { return _StateExplain; } set { _StateExplain = value; } }

        #region 录入框
        /// <summary>在工具栏与表格之间生成录入框, 外观编码交给其中的表格</summary>
        public void CommonlyInputInitialize(string InputControlsStylesCode, int State)
        {
            int Left = 10;
            foreach (XmlNode Node in CommonFunction.GetStyles(InputControlsStylesCode, "Input"))
            {
                Label Caption = new Label();
                Caption.Text = Node.Attributes["Caption"].Value;
                Caption.AutoSize = true;
                Caption.Location = new Point(Left, 52);
                TextBox InputText = new TextBox();
                InputText.Name = Node.Attributes["Name"].Value;
                InputText.Location = new Point(Left + 40, 48);
                InputText.TextChanged += new EventHandler(InputText_TextChanged);
                InputText.Leave += new EventHandler(InputText_Leave);
                Controls.Add(Caption);
                Controls.Add(InputText);
                Left += 180;
            }
            foreach (XmlNode Node in CommonFunction.GetStyles(InputControlsStylesCode, "Grid"))
                ((GridInput)CommonFunction.FindControl(this, Node.Attributes["Name"].Value)).GridStylesCode = InputControlsStylesCode;
        }
        private void InputText_TextChanged(object sender, EventArgs e)
        {
            ((Control)sender).Tag = "Changed";
        }
        private void InputText_Leave(object sender, EventArgs e)
        {
            if (((Control)sender).Tag == null)
                return;
            ((Control)sender).Tag = null;
            if (InputTextTextChangedLeave != null)
                InputTextTextChangedLeave(sender, e);
        }
        #endregion

        #region 打印
        private PageSettings GetPageSettings(string InputControlsStylesCode)
        {
            if (PageSettingsList[InputControlsStylesCode] == null)
                PageSettingsList[InputControlsStylesCode] = new PageSettings();
            return (PageSettings)PageSettingsList[InputControlsStylesCode];
        }
        public void PrintSetupOperation(string InputControlsStylesCode)
        {
            PageSetupDialog Setup = new PageSetupDialog();
            Setup.PageSettings = GetPageSettings(InputControlsStylesCode);
            Setup.ShowDialog();
        }
        public void PrintViewOperation(string InputControlsStylesCode, GridInput Grid)
        {
            PageSettings Settings = (PageSettings)GetPageSettings(InputControlsStylesCode).Clone();
            // Mono 的预览总按纸的宽高出页: 横向时把纸转过来
            if (Settings.Landscape)
            {
                Settings.PaperSize = new PaperSize("", Settings.PaperSize.Height, Settings.PaperSize.Width);
                Settings.Landscape = false;
            }
            PrintPreviewDialog View = new PrintPreviewDialog();
            View.Document = Grid.PrintParameters.PrintDocument;
            View.Document.DefaultPageSettings = Settings;
            View.ShowDialog();
        }
        public void PrintOperation(string InputControlsStylesCode, GridInput Grid)
        {
            PrintDocument Document = Grid.PrintParameters.PrintDocument;
            Document.DefaultPageSettings = GetPageSettings(InputControlsStylesCode);
            // Mono 的预览窗口把预览控制器留在文档上
            Document.PrintController = new StandardPrintController();
            Document.Print();
        }
        #endregion

        /// <summary>F1: 显示以窗体命名的帮助文件</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
                MessageWindow.Show(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help/" + Name + ".txt")), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
