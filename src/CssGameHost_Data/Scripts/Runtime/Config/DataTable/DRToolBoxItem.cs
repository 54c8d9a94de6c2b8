/*
 * Data row for the toolbox item table, holding an Id plus tool name, sprite name, tool type and
 * sprite atlas name strings. The text and binary parsers fill the same properties. The text parser
 * works by column position and the binary parser by read order.
 */
using GameFramework;
using System;
using System.IO;
using System.Text;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 工具箱物品表。
    /// </summary>
    public class DRToolBoxItem : DataRowBase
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
        /// 工具名称。
        /// </summary>
        public string ToolName
        {
            get;
            private set;
        }

        public string SpriteName
        {
            get;
            private set;
        }

        public string ToolType
        {
            get;
            private set;
        }

        public string SpriteAtlasName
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
            // Columns 0 and 2 are skipped. For columns [x, 7, y, n, s, t, a] this gives Id 7,
            // ToolName n, SpriteName s, ToolType t and SpriteAtlasName a.
            index++;
            // A line needs at least seven columns, or a later read throws
            // IndexOutOfRangeException. A non-integer Id column makes int.Parse throw.
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            ToolName = columnStrings[index++];
            SpriteName = columnStrings[index++];
            ToolType = columnStrings[index++];
            SpriteAtlasName = columnStrings[index++];
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // Read order must mirror the writer: a 7-bit Id followed by four
                    // length-prefixed UTF-8 strings. Reordering any read shifts every later field.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    ToolName = binaryReader.ReadString();
                    SpriteName = binaryReader.ReadString();
                    ToolType = binaryReader.ReadString();
                    SpriteAtlasName = binaryReader.ReadString();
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
