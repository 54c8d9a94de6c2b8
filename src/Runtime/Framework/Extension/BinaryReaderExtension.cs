using System.IO;

namespace RepairMachine
{
    public static class BinaryReaderExtension
    {
        /// <summary>
        /// 读取以 7 位压缩格式写入的 32 位整数（二进制数据表）。
        /// </summary>
        public static int Read7BitEncodedInt32(this BinaryReader binaryReader)
        {
            int value = 0;
            int shift = 0;
            byte b;
            do
            {
                b = binaryReader.ReadByte();
                // Each byte adds its low 7 bits, lowest group first, and a set high bit means
                // another byte follows. For example, 0xAC 0x02 gives 44 + 2·128 = 300.
                value |= (b & 0x7f) << shift;
                shift += 7;
            } while ((b & 0x80) != 0);

            return value;
        }
    }
}
