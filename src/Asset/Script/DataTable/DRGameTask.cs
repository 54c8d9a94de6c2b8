using GameFramework;
using System;
using System.IO;
using System.Text;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// GameTask表主键Id的数据行。
    /// </summary>
    public class DRGameTask : DataRowBase
    {
        private int m_Id = 0;

        /// <summary>
        /// GameTask表主键Id。
        /// </summary>
        public override int Id
        {
            get
            {
                return m_Id;
            }
        }
        
        /// <summary>
        /// GameTask表TaskName属性。
        /// </summary>
        public string TaskName
        {
            get;
            private set;
        }
        
        /// <summary>
        /// GameTask表UIFormId属性。
        /// </summary>
        public int UIFormId
        {
            get;
            private set;
        }

        /// <summary>
        /// GameTask表ThreeTitle属性。
        /// </summary>
        public string ThreeTitle
        {
            get;
            private set;
        }
        
        /// <summary>
        /// GameTask表FourTitle属性。
        /// </summary>
        public string FourTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// GameTask表TaskGuide属性。
        /// </summary>
        public string TaskGuide
        {
            get;
            private set;
        }

        /// <summary>
        /// GameTask表PositionX属性。
        /// </summary>
        public string PositionX
        {
            get;
            private set;
        }

        /// <summary>
        /// GameTask表PositionY属性。
        /// </summary>
        public string PositionY
        {
            get;
            private set;
        }
        
        /// <summary>
        /// GameTask表PositionZ属性。
        /// </summary>
        public string PositionZ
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
            TaskName = columnStrings[index++];
            UIFormId = int.Parse(columnStrings[index++]);
            ThreeTitle = columnStrings[index++];
            FourTitle = columnStrings[index++];
            TaskGuide = columnStrings[index++];
            PositionX = columnStrings[index++];
            PositionY = columnStrings[index++];
            PositionZ = columnStrings[index++];
            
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
                    TaskName = binaryReader.ReadString();
                    UIFormId = binaryReader.Read7BitEncodedInt32();
                    ThreeTitle = binaryReader.ReadString();
                    FourTitle = binaryReader.ReadString();
                    TaskGuide = binaryReader.ReadString();
                    PositionX = binaryReader.ReadString();
                    PositionY = binaryReader.ReadString();
                    PositionZ = binaryReader.ReadString();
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
