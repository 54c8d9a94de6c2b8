/*
 * Data row for the return-code table. Each row yields an integer Id and a message string, parsed
 * either from a separator-split text line or from a binary block.
 */
using GameFramework;
using System;
using System.IO;
using System.Text;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 请求返回码表。
    /// </summary>
    public class DRHttpCode : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// 返回码信息。
        /// </summary>
        public string Msg
        {
            get;
            private set;
        }


        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Every column is split and then trimmed, so trim characters never reach int.Parse or
            // Msg.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            // Columns 0 and 2 are skipped: with columns [a, 404, b, text], Id becomes 404 and Msg
            // becomes text.
            index++;
            // A non-numeric column makes int.Parse throw, and a line with fewer than four columns
            // throws IndexOutOfRangeException when Msg is read.
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            Msg = columnStrings[index++];

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {

            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {

                    // Fields must be read in the order the writer wrote them: a 7-bit encoded Id,
                    // then a length-prefixed UTF-8 string.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    Msg = binaryReader.ReadString();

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
