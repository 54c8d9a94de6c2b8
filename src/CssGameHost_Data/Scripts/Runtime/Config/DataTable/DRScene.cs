/*
 * Holds one row of the scene table and fills it from either a delimited text row or a binary row.
 * Both parsers set the id, asset name and background music id in the same order, then call
 * GeneratePropertyArray and return true.
 */
using GameFramework;
using System;
using System.IO;
using System.Text;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 加载场景表。
    /// </summary>
    public class DRScene : DataRowBase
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
        /// 场景资源名称。
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 背景音乐编号。
        /// </summary>
        public int BackgroundMusicId
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // The row is split on DataTableExtension.DataSplitSeparators, and each cell is trimmed
            // of DataTrimSeparators before any value is parsed.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            // Column 0 is skipped and Id comes from column 1. Column 2 is also skipped, so
            // AssetName is column 3 and BackgroundMusicId is column 4. A row with fewer than five
            // cells throws IndexOutOfRangeException, and non-numeric text throws FormatException
            // from int.Parse.
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            AssetName = columnStrings[index++];
            BackgroundMusicId = int.Parse(columnStrings[index++]);

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {

            // The stream is a read-only view of only length bytes from startIndex, so several rows
            // can share one buffer.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {

                    // Fields must be read in the order they were written: id, length-prefixed
                    // UTF-8 name, then music id. Reordering them misaligns every later field.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    AssetName = binaryReader.ReadString();
                    BackgroundMusicId = binaryReader.Read7BitEncodedInt32();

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
