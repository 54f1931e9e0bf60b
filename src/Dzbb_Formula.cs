using System;
using System.Windows.Forms;

namespace ZENLEREX.Client.Dzbb
{
    /// <summary>公式编辑: 保存时 DialogOK 为 1, FormulaString 为新公式</summary>
    public class Dzbb_Formula : Form
    {
        private TextBox textFormula = new TextBox();
        private int _OperationState = 0;
        private string _FormulaString = string.Empty;
        private int _DialogOK = 0;

        public Dzbb_Formula()
        {
            Text = "公式";
            textFormula.Name = "textFormula";
            textFormula.Multiline = true;
            textFormula.Dock = DockStyle.Fill;
            Controls.Add(textFormula);
            AddButton("ExitButton", "退出", new EventHandler(ExitButton_Click));
            AddButton("SaveButton", "保存", new EventHandler(SaveButton_Click));
        }
        private void AddButton(string Name, string Text, EventHandler Click)
        {
            Button NewButton = new Button();
            NewButton.Name = Name;
            NewButton.Text = Text;
            NewButton.Dock = DockStyle.Bottom;
            NewButton.Click += Click;
            Controls.Add(NewButton);
        }
        public int OperationState { get { return _OperationState; } set { _OperationState = value; } }
        public string FormulaString { get { return _FormulaString; } set { _FormulaString = value; } }
        public int DialogOK { get { return _DialogOK; } set { _DialogOK = value; } }

        protected override void OnLoad(EventArgs e)
        {
            textFormula.Text = _FormulaString;
            base.OnLoad(e);
        }
        private void SaveButton_Click(object sender, EventArgs e)
        {
            _FormulaString = textFormula.Text;
            _DialogOK = 1;
            Close();
        }
        private void ExitButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
