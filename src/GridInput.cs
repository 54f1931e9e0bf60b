using System;
using System.Data;
using System.Drawing;
using System.Xml;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>录入表格: 显示数据表, 光标离开改过的行时触发 RowEditChange</summary>
    public class GridInput : C1FlexGrid
    {
        #region 行改变事件
        public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
        public class RowChangeEventArgs : EventArgs
        {
            private int _Row;
            private bool _Cancel = false;
            public RowChangeEventArgs(int Row) { _Row = Row; }
            public int Row { get { return _Row; } }
            public bool Cancel { get { return _Cancel; } set { _Cancel = value; } }
        }
        public event RowChangeEventHandler RowEditChange;
        #endregion

        #region 属性
        private bool bRowEdited = false;
        private DataTable _GridDataSource, _StylesData;
        private DataSet _StylesDatas;
        private string[] _Colmns, _StylesDataColmns;
        private string _GridStylesCode = "", _DataTableName = "", _SelectColumnName = "", _SumLabel = "";
        private Color _SumGridBackColor;
        private int _DataRows, _OperationState;
        private bool _CopyOperation, _Print, _ReferenceDataOperation, _Resume, _ReturnData, _ShowDelete, _ShowErrMessage;
        private bool _ShowFixedRowInput, _ShowInsert, _ShowSelectColumn, _ShowSumGrid;

        public string GridStylesCode { get { return _GridStylesCode; } set { _GridStylesCode = value; } }
        public string[] Colmns { get { return _Colmns; } set { _Colmns = value; } }
        public string[] StylesDataColmns { get { return _StylesDataColmns; } set { _StylesDataColmns = value; } }
        public DataTable StylesData { get { return _StylesData; } set { _StylesData = value; } }
        public DataSet StylesDatas { get { return _StylesDatas; } set { _StylesDatas = value; } }
        public string DataTableName { get { return _DataTableName; } set { _DataTableName = value; } }
        public string SelectColumnName { get { return _SelectColumnName; } set { _SelectColumnName = value; } }
        public string SumLabel { get { return _SumLabel; } set { _SumLabel = value; } }
        public Color SumGridBackColor { get { return _SumGridBackColor; } set { _SumGridBackColor = value; } }
        public int DataRows { get { return _DataRows; } set { _DataRows = value; } }
        public int OperationState { get { return _OperationState; } set { _OperationState = value; } }
        public bool CopyOperation { get { return _CopyOperation; } set { _CopyOperation = value; } }
        public bool Print { get { return _Print; } set { _Print = value; } }
        public bool ReferenceDataOperation { get { return _ReferenceDataOperation; } set { _ReferenceDataOperation = value; } }
        public bool Resume { get { return _Resume; } set { _Resume = value; } }
        public bool ReturnData { get { return _ReturnData; } set { _ReturnData = value; } }
        public bool ShowDelete { get { return _ShowDelete; } set { _ShowDelete = value; } }
        public bool ShowErrMessage { get { return _ShowErrMessage; } set { _ShowErrMessage = value; } }
        public bool ShowFixedRowInput { get { return _ShowFixedRowInput; } set { _ShowFixedRowInput = value; } }
        public bool ShowInsert { get { return _ShowInsert; } set { _ShowInsert = value; } }
        public bool ShowSelectColumn { get { return _ShowSelectColumn; } set { _ShowSelectColumn = value; } }
        public bool ShowSumGrid { get { return _ShowSumGrid; } set { _ShowSumGrid = value; } }
        public int RowHeigth { get { return RowTemplate.Height; } set { RowTemplate.Height = value; } }
        public int FixedRowHeigth { get { return ColumnHeadersHeight; } set { ColumnHeadersHeight = value; } }
        #endregion

        public GridInput()
        {
            AfterEdit += new RowColEventHandler(GridInput_AfterEdit);
            BeforeRowColChange += new RangeEventHandler(GridInput_BeforeRowColChange);
        }

        /// <summary>显示的数据表; 外观设置中的 CellButton 列显示单元格按钮</summary>
        public DataTable GridDataSource
        {
            get { return _GridDataSource; }
            set
            {
                _GridDataSource = value;
                bRowEdited = false;
                if (value == null)
                    return;
                Cols.Count = 1;
                Cols.Count = value.Columns.Count + 1;
                Rows.Count = value.Rows.Count + 1;
                for (int c = 0; c < value.Columns.Count; c++)
                {
                    Cols[c + 1].Name = value.Columns[c].ColumnName;
                    this[0, c + 1] = value.Columns[c].ColumnName;
                    for (int r = 0; r < value.Rows.Count; r++)
                        this[r + 1, c + 1] = value.Rows[r][c];
                }
                foreach (XmlNode Node in CommonFunction.GetStyles(_GridStylesCode, "CellButton"))
                {
                    int Col = value.Columns.IndexOf(Node.Attributes["Column"].Value);
                    if (Col >= 0)
                        Cols[Col + 1].ComboList = "...";
                }
            }
        }

        /// <summary>某行的数据: 一行的数据表, 列名同表格列名</summary>
        public DataTable GetGridRowData(int Row)
        {
            DataTable dtRow = new DataTable(_GridDataSource.TableName);
            for (int c = 1; c < Cols.Count; c++)
                dtRow.Columns.Add(Cols[c].Name);
            DataRow drRow = dtRow.NewRow();
            for (int c = 1; c < Cols.Count; c++)
                drRow[c - 1] = this[Row, c] == null ? DBNull.Value : this[Row, c];
            dtRow.Rows.Add(drRow);
            return dtRow;
        }

        private void GridInput_AfterEdit(object sender, RowColEventArgs e)
        {
            bRowEdited = true;
        }
        private void GridInput_BeforeRowColChange(object sender, RangeEventArgs e)
        {
            // 只有数据表的行才是数据行
            if (!bRowEdited || _GridDataSource == null || e.OldRange.r1 == e.NewRange.r1 || RowEditChange == null)
                return;
            RowChangeEventArgs Args = new RowChangeEventArgs(e.OldRange.r1);
            RowEditChange(this, Args);
            e.Cancel = Args.Cancel;
            bRowEdited = Args.Cancel;
        }
    }
}
