// 替身(stand-in): ERP 服务器及其 Web 服务代理, 在进程内执行, 数据在 ZENLEREXData.xml, 只在内存中修改。
// 返回副本 (如同经 Web 服务传回); 失败时返回 false 和表 Exception (列 Message)。
using System;
using System.Collections;
using System.Data;

namespace ZENLEREX.Win.Common
{
    public class ZENLEREXWebService
    {
        private DataSet dsData = new DataSet();

        public ZENLEREXWebService(string FileName)
        {
            dsData.ReadXml(FileName);
        }

        /// <summary>表 Operation 写明操作对象代码和用户, 表 QueryCondition 为 Name/Value 条件</summary>
        public bool Execute(DataSet dsIn, ref DataSet dsOut)
        {
            dsOut = new DataSet();
            try
            {
                DataRow drOperation = dsIn.Tables["Operation"].Rows[0];
                string OperationObjectCode = drOperation["OperationObjectCode"].ToString();
                Hashtable Condition = new Hashtable();
                foreach (DataRow dr in dsIn.Tables["QueryCondition"].Rows)
                    Condition[dr["Name"].ToString()] = dr["Value"].ToString();
                DataTable dtTargetVaule = dsData.Tables["Pre_TargetVaule"];
                switch (OperationObjectCode)
                {
                    case "Pre_TargetVaule_QueryAll":
                        DataTable dtResult = dtTargetVaule.Clone();
                        dtResult.TableName = "BaseSetDataTable";
                        foreach (DataRow dr in dtTargetVaule.Rows)
                            if (dr["TradeCode"].Equals(Condition["TradeCode"]) && dr["BulkCode"].Equals(Condition["BulkCode"]))
                                dtResult.ImportRow(dr);
                        dsOut.Tables.Add(dtResult);
                        return true;
                    case "Pre_TargetVaule_Update":
                        DataRow drStored = null;
                        foreach (DataRow dr in dtTargetVaule.Rows)
                            if (dr["SModelMainId"].ToString() == (string)Condition["SModelMainId"])
                                drStored = dr;
                        if (drStored == null)
                            throw new Exception("没有 SModelMainId 为 " + Condition["SModelMainId"] + " 的目标值");
                        // 先在新行上换成列的类型, 全部可存才改
                        DataTable dtRow = dsIn.Tables["BaseSetDataTable"];
                        DataRow drNew = dtTargetVaule.NewRow();
                        drNew.ItemArray = drStored.ItemArray;
                        foreach (DataColumn Column in dtRow.Columns)
                            drNew[Column.ColumnName] = dtRow.Rows[0][Column];
                        drStored.ItemArray = drNew.ItemArray;
                        return true;
                    case "Sys_Security":
                        foreach (DataRow dr in dsData.Tables["UserRight"].Rows)
                            if (dr["UserCode"].Equals(drOperation["UserCode"]) && dr["RightCode"].Equals(Condition["RightCode"]))
                                return true;
                        throw new Exception("用户 " + drOperation["UserCode"] + " 没有权限 " + Condition["RightCode"]);
                }
                throw new Exception("未知的操作对象代码: " + OperationObjectCode);
            }
            catch (Exception ex)
            {
                dsOut = new DataSet();
                DataTable dtException = dsOut.Tables.Add("Exception");
                dtException.Columns.Add("Message");
                dtException.Rows.Add(new object[] { ex.Message });
                return false;
            }
        }
    }
}
