/*
 * Lets a user look up target values by trade code and bulk code, edit them row by row in a grid,
 * and print the grid. Load sets the server operation codes and the input style code, initializes
 * the inputs, and makes the grid read-only without edit permission. When the input text changes
 * and loses focus, the trade code is checked and QueryOperation fills the grid from the web
 * service. Each row edit is sent back through SaveRow, and a failed save keeps the user on that
 * row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Client.Pre
{
    /// <summary>
    /// Pre_TargetVauleList 的摘要说明。
    /// </summary>
    public class Pre_TargetVauleList : ZENLEREX.Win.Frm.FrmBaseInput
    {
        #region 构造函数和属性======================================

        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.ToolBar toolBarBase;
        private System.Windows.Forms.ToolBarButton PrintSetButton;
        private System.Windows.Forms.ToolBarButton PrintButton;
        private System.Windows.Forms.ToolBarButton PrintViewButton;
        private System.Windows.Forms.ToolBarButton toolBarButton;
        public System.Windows.Forms.ImageList imageListBase;
        private System.Windows.Forms.ToolBarButton SysHelpButton;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private ZENLEREX.Win.UserControl.GridInput gridInputFixedRow;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 上月会计年
        /// </summary>
        private string BeginKjYear = "";
        /// <summary>
        /// 上月会计月
        /// </summary>
        private string BeginPeriod = "";
        /// <summary>
        /// Cleared on load, together with turning off grid editing, when the edit-permission check
        /// fails.
        /// </summary>
        private bool bSecurity = true;
        private string _InputControlsStylesCode = string.Empty;
        private string _ServerQueryOperationObjectCode = string.Empty;
        private string _ServerUpdateOperationObjectCode = string.Empty;
        private string _OperationColumnID = string.Empty;
        public Pre_TargetVauleList()
        {
            InitializeComponent();
        }
        #region Dispose
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion
        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Pre_TargetVauleList));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarBase = new System.Windows.Forms.ToolBar();
            this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
            this.PrintButton = new System.Windows.Forms.ToolBarButton();
            this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.imageListBase = new System.Windows.Forms.ImageList(this.components);
            this.gridInputFixedRow = new ZENLEREX.Win.UserControl.GridInput();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInputFixedRow)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.toolBarBase);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(656, 42);
            this.panel1.TabIndex = 13;
            // 
            // toolBarBase
            // 
            this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
            this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.PrintSetButton,
																							this.PrintButton,
																							this.PrintViewButton,
																							this.toolBarButton,
																							this.SysHelpButton,
																							this.ExitButton});
            this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
            this.toolBarBase.Divider = false;
            this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBarBase.DropDownArrows = true;
            this.toolBarBase.ImageList = this.imageListBase;
            this.toolBarBase.Location = new System.Drawing.Point(10, 1);
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.ShowToolTips = true;
            this.toolBarBase.Size = new System.Drawing.Size(657, 43);
            this.toolBarBase.TabIndex = 13;
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
            // 
            // PrintSetButton
            // 
            this.PrintSetButton.ImageIndex = 1;
            this.PrintSetButton.Tag = "PrintSetButton";
            this.PrintSetButton.Text = "设置";
            this.PrintSetButton.ToolTipText = "打印设置";
            // 
            // PrintButton
            // 
            this.PrintButton.ImageIndex = 0;
            this.PrintButton.Tag = "PrintButton";
            this.PrintButton.Text = "打印";
            this.PrintButton.ToolTipText = "打印当前表格内容";
            // 
            // PrintViewButton
            // 
            this.PrintViewButton.ImageIndex = 2;
            this.PrintViewButton.Tag = "PrintViewButton";
            this.PrintViewButton.Text = "预览";
            this.PrintViewButton.ToolTipText = "打印预览";
            // 
            // toolBarButton
            // 
            this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // SysHelpButton
            // 
            this.SysHelpButton.ImageIndex = 9;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
            // 
            // ExitButton
            // 
            this.ExitButton.ImageIndex = 10;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            // 
            // imageListBase
            // 
            this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
            // 
            // gridInputFixedRow
            // 
            this.gridInputFixedRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.gridInputFixedRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridInputFixedRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridInputFixedRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputFixedRow.CellButtonImage")));
            this.gridInputFixedRow.Colmns = null;
            this.gridInputFixedRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
            this.gridInputFixedRow.CopyOperation = false;
            this.gridInputFixedRow.DataRows = 8;
            this.gridInputFixedRow.DataTableName = "";
            this.gridInputFixedRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInputFixedRow.FixedRowHeigth = 21;
            this.gridInputFixedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridInputFixedRow.GridDataSource = null;
            this.gridInputFixedRow.GridStylesCode = "";
            this.gridInputFixedRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.gridInputFixedRow.Location = new System.Drawing.Point(0, 0);
            this.gridInputFixedRow.Name = "gridInputFixedRow";
            this.gridInputFixedRow.OperationState = 0;
            this.gridInputFixedRow.Print = false;
            this.gridInputFixedRow.ReferenceDataOperation = false;
            this.gridInputFixedRow.Resume = true;
            this.gridInputFixedRow.ReturnData = true;
            this.gridInputFixedRow.RowHeigth = 21;
            this.gridInputFixedRow.Rows.Count = 9;
            this.gridInputFixedRow.SelectColumnName = "";
            this.gridInputFixedRow.ShowDelete = false;
            this.gridInputFixedRow.ShowErrMessage = false;
            this.gridInputFixedRow.ShowFixedRowInput = false;
            this.gridInputFixedRow.ShowInsert = false;
            this.gridInputFixedRow.ShowSelectColumn = false;
            this.gridInputFixedRow.ShowSumGrid = false;
            this.gridInputFixedRow.Size = new System.Drawing.Size(656, 354);
            this.gridInputFixedRow.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,"
				+"Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:"
				+"Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:"
				+"AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeC"
				+"olor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{Back"
				+"Color:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeCo"
				+"lor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackC"
				+"olor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeCol"
				+"or:White;}\t");
            this.gridInputFixedRow.StylesData = null;
            this.gridInputFixedRow.StylesDataColmns = null;
            this.gridInputFixedRow.StylesDatas = null;
            this.gridInputFixedRow.SumGridBackColor = System.Drawing.Color.Empty;
            this.gridInputFixedRow.SumLabel = "";
            this.gridInputFixedRow.TabIndex = 16;
            this.gridInputFixedRow.RowEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputFixedRow_RowEditChange);
            this.gridInputFixedRow.Leave += new System.EventHandler(this.gridInputFixedRow_Leave);
            this.gridInputFixedRow.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridInputFixedRow_CellButtonClick);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
            this.panel2.Controls.Add(this.gridInputFixedRow);
            this.panel2.Location = new System.Drawing.Point(0, 78);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(656, 354);
            this.panel2.TabIndex = 17;
            // 
            // Pre_TargetVauleList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(656, 429);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Pre_TargetVauleList";
            this.StateExplain = false;
            this.InputTextTextChangedLeave += new System.EventHandler(this.Pre_TargetVauleList_InputTextTextChangedLeave);
            this.Load += new System.EventHandler(this.Pre_TargetVauleList_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridInputFixedRow)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region 外观自定义
        /// <summary>
        /// 控件组外观编码
        /// </summary>
        [Category("新增"),Description("控件组外观编码")]
        public string InputControlsStylesCode
        {
            get{ return _InputControlsStylesCode;}
            set{ _InputControlsStylesCode=value;}
        }
        /// <summary>
        /// Server端进行查询操作的对象代码
        /// </summary>
        [Category("新增"),Description("Server端进行查询操作的对象代码")]
        public string ServerQueryOperationObjectCode
        {
            get{ return _ServerQueryOperationObjectCode;}
            set{ _ServerQueryOperationObjectCode=value;}
        }
        /// <summary>
        /// Server端进行修改操作的对象代码
        /// </summary>
        [Category("新增"),Description("Server端进行修改操作的对象代码")]
        public string ServerUpdateOperationObjectCode
        {
            get{ return _ServerUpdateOperationObjectCode;}
            set{ _ServerUpdateOperationObjectCode=value;}
        }
        #endregion
        #endregion
        private void Pre_TargetVauleList_Load(object sender, System.EventArgs e)
        {
            // QueryOperation and SaveRow pass these codes to AccessDataSet.CreatInDataSet, so they
            // must be set before any query or save can run.
            ServerQueryOperationObjectCode="Pre_TargetVaule_QueryAll";
            ServerUpdateOperationObjectCode="Pre_TargetVaule_Update";
            this.InputControlsStylesCode="Pre_TargetVauleList";
            this.CommonlyInputInitialize(InputControlsStylesCode,0);
            // Checks the "Pre_TargetVaule_Edit" right; without it the grid stays viewable and
            // printable but cannot be edited, so no row edits are saved.
            if (!SecurityOperation())
            {
                this.gridInputFixedRow.AllowEditing=false;
                bSecurity=false;
            }
        }
        //查询操作
        public void QueryOperation()
        {
            // Both inputs are looked up by control name on the form; the query runs only when both
            // trimmed values are non-empty, otherwise the grid keeps its current data.
            string TradeCode = CommonFunction.FindControl(this, "TradeCode").Text.Trim();
            string BulkCode = CommonFunction.FindControl(this, "BulkCode").Text.Trim();
            if (TradeCode!="" && BulkCode!="")
            {
                // The request is the dataset created for the query operation code plus a
                // "QueryCondition" table of Name/Value rows, e.g. ("TradeCode","A1") and
                // ("BulkCode","B2").
                AccessDataSet Access = new AccessDataSet();
                DataSet dsSource = Access.CreatInDataSet(ServerQueryOperationObjectCode);
                DataTable dtSourceCondition = new DataTable("QueryCondition");
                dtSourceCondition.Columns.Add("Name");
                dtSourceCondition.Columns.Add("Value");
                DataRow drSource = dtSourceCondition.NewRow();
                drSource["Name"] = "TradeCode";
                drSource["Value"] = TradeCode;
                dtSourceCondition.Rows.Add(drSource);
                drSource = dtSourceCondition.NewRow();
                drSource["Name"] = "BulkCode";
                drSource["Value"] = BulkCode;
                dtSourceCondition.Rows.Add(drSource);
                dsSource.Tables.Add(dtSourceCondition);
                DataSet dsResult = new DataSet();
                // On success the grid is bound to the "BaseSetDataTable" result table; on failure
                // the first "Message" in the returned "Exception" table is shown and the grid is
                // left unchanged.
                if (StaticVariable.sZENLEREXWebService.Execute(dsSource, ref dsResult))
                    gridInputFixedRow.GridDataSource = dsResult.Tables["BaseSetDataTable"];
                else
                    MessageWindow.Show(dsResult.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //通用按钮,触发工具按钮事件操作
        private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            //如果是控件的事件则返回
            if(e.Button.Tag==null)
                return;
            // Cases match the Tag strings set in InitializeComponent; the separator button has no
            // Tag and returns before this switch.
            switch(e.Button.Tag.ToString())
            {
                case "SysHelpButton":     //功能帮助
                    // Help is opened by sending an F1 keystroke rather than by a direct call.
                    SendKeys.Send("{F1}");
                    break;
                case "ExitButton":        //退出
                    this.Close();
                    break;
                case "PrintSetButton":    //打印设置
                    PrintSetButtonOperation();
                    break;
                case "PrintButton":       //打印
                    PrintButtonOperation();
                    break;
                case "PrintViewButton":   //打印预览
                    PrintViewButtonOperation();
                    break;
            }
        }
        //点击打印设置按钮
        private void PrintSetButtonOperation()
        {
            // All three print actions pass InputControlsStylesCode to the base class; preview and
            // print also pass the grid as the content.
            base.PrintSetupOperation(InputControlsStylesCode);
        }
        //在预览窗口显示打印结果
        private void PrintViewButtonOperation()
        {
            base.PrintViewOperation(InputControlsStylesCode,gridInputFixedRow);
        }
        //打印当前表格内容
        private void PrintButtonOperation()
        {
            base.PrintOperation(InputControlsStylesCode,gridInputFixedRow);
        }
        private void gridInputFixedRow_RowEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            // A failed save cancels the row change and puts the cursor back on the edited row, so
            // the user cannot leave a row whose changes the server rejected.
            if(!SaveRow(e.Row))
            {
                e.Cancel=true;
                this.gridInputFixedRow.Row=e.Row;
            }
        }
        //保存行到ERP
        private bool SaveRow(int CurrentRow)
        {
            //根据当前行,得到SModelMainId
            int SModelMainId=int.Parse(gridInputFixedRow.Rows[CurrentRow]["SModelMainId"].ToString().Trim());
            // The update request carries a "QueryCondition" table with one entry for the row's id,
            // e.g. ("SModelMainId", 42), and then the row's data from GetGridRowData. The id is
            // read with int.Parse, which throws when the cell is empty or not a whole number.
            AccessDataSet Access=new AccessDataSet();
            DataSet dsSource=Access.CreatInDataSet(ServerUpdateOperationObjectCode);
            DataTable dtSourceCondition=new DataTable("QueryCondition");
            dtSourceCondition.Columns.Add("Name");
            dtSourceCondition.Columns.Add("Value");
            DataRow drSource=dtSourceCondition.NewRow();
            drSource["Name"]="SModelMainId";
            drSource["Value"]=SModelMainId;
            dtSourceCondition.Rows.Add(drSource);
            dsSource.Tables.Add(dtSourceCondition);
            dsSource.Tables.Add(this.gridInputFixedRow.GetGridRowData(CurrentRow));

            DataSet dsResult=new DataSet();
            // Returns true only when the web service reports success; on failure it shows the
            // server message and returns false, which the row-change handler uses to cancel the
            // move.
            if (StaticVariable.sZENLEREXWebService.Execute(dsSource, ref dsResult))
                return true;
            else
            {
                MessageWindow.Show(dsResult.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #region TextEmpty
        private bool TextEmpty()
        {
            string TradeCode=CommonFunction.FindControl(this, "TradeCode").Text.Trim();
            // Only the trade code is required here; an empty bulk code produces no message, and
            // QueryOperation then skips the query.
            if (TradeCode=="" || TradeCode==null)
            {
                MessageWindow.Show("“行业”不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                CommonFunction.FindControl(this, "TradeCode").Focus();
                return false;
            }
            return true;
        }
        #endregion
        #region 权限管理
        /// <summary>
        /// 权限管理功能
        /// </summary>
        private bool SecurityOperation()
        {
            // Edit rights are checked against the fixed code "Pre_TargetVaule_Edit".
            return CommonFunction.Security("Pre_TargetVaule_Edit", false);
        }
        #endregion
        private void gridInputFixedRow_Leave(object sender, System.EventArgs e)
        {
            // When focus leaves the grid, the current row is set to row 0.
            gridInputFixedRow.Row=0;
        }

        private void Pre_TargetVauleList_InputTextTextChangedLeave(object sender, System.EventArgs e)
        {
            // Queries only after the trade code passes validation; otherwise the user sees a
            // message and focus returns to the trade code input.
            if (TextEmpty())
                QueryOperation();
        }

        private void gridInputFixedRow_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Only cell buttons in the "DataFormula" column do anything; the cell text, or "" when
            // the cell is null, is handed to the formula editor as its starting formula.
            GridInput Grid=(GridInput)sender; 
            string Cell="";
            if(Grid[e.Row,e.Col]!=null)
                Cell=Grid[e.Row,e.Col].ToString().Trim();
            if(Grid.Cols[e.Col].Name=="DataFormula")
            {
                ZENLEREX.Client.Dzbb.Dzbb_Formula FormulaForm=new ZENLEREX.Client.Dzbb.Dzbb_Formula();
                // The editor opens as a modal dialog. When DialogOK is 1, the returned formula is
                // written through the grid's own editor rather than straight into the cell, so it
                // follows the normal edit path that leads to a row save.
                FormulaForm.OperationState=1;
                FormulaForm.FormulaString=Cell;
                FormulaForm.ShowDialog();
                if(FormulaForm.DialogOK==1)
                {
                    //按保存按钮
                    Grid.StartEditing();
                    Grid.Editor.Text=FormulaForm.FormulaString.Trim();
                }
                // The dialog is disposed whether or not it was confirmed, since ShowDialog does
                // not dispose the form on close.
                FormulaForm.Dispose();
            }
        }
    }
}
