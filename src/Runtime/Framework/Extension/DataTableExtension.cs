using System;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public static class DataTableExtension
    {
        private const string DataRowClassPrefixName = "RepairMachine.DR";
        public static readonly char[] DataSplitSeparators = new char[] { '\t' };
        public static readonly char[] DataTrimSeparators = new char[] { '\"' };

        /// <summary>
        /// 加载数据表：表名 X 对应数据行类 DRX，资源为 dataTableAssetName。
        /// </summary>
        public static void LoadDataTable(this DataTableComponent dataTableComponent, string dataTableName, string dataTableAssetName, object userData)
        {
            if (string.IsNullOrEmpty(dataTableName))
            {
                Log.Warning("Data table name is invalid.");
                return;
            }

            string dataRowClassName = DataRowClassPrefixName + dataTableName;
            Type dataRowType = Type.GetType(dataRowClassName);
            if (dataRowType == null)
            {
                Log.Warning("Can not get data row type with class name '{0}'.", dataRowClassName);
                return;
            }

            DataTableBase dataTable = dataTableComponent.CreateDataTable(dataRowType);
            dataTable.ReadData(dataTableAssetName, Constant.AssetPriority.DataTableAsset, userData);
        }
    }
}
