using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Pre
{
    public class Program
    {
        /// <summary>命令行给出登录用户 (登录不在此重建)</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            StaticVariable.UserCode = args[0];
            StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREXData.xml"));
            Application.Run(new Pre_TargetVauleList());
        }
    }
}
