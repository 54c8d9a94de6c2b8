using GameFramework;
using System;
using System.IO;
using System.Text;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// Entity表主键ID的数据行。
    /// </summary>
    public class DREntity : DataRowBase
    {
        private int m_Id = 0;

        /// <summary>
        /// Entity表主键ID。
        /// </summary>
        public override int Id
        {
            get
            {
                return m_Id;
            }
        }
        
        /// <summary>
        /// Entity表EntityGroup属性。
        /// </summary>
        public string EntityGroup
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Entity表AssetName属性。
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }
            int index = 0;
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            EntityGroup = columnStrings[index++];
            AssetName = columnStrings[index++];
            
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    EntityGroup = binaryReader.ReadString();
                    AssetName = binaryReader.ReadString();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        private void GeneratePropertyArray()
        {
        }
    }
}
