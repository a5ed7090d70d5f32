using System.Text;

namespace ITSLite.ApplicationLayer
{
    /// <summary>
    /// Appends the checksum line that the devices expect to a request: "CRC=XXXX", the
    /// CRC-16/CCITT-FALSE (polynomial 0x1021, start value 0xFFFF, no reflection, no final XOR) of the
    /// request's lines up to it, as four hex digits, before the request's closing blank lines.
    /// </summary>
    internal static class CRCCalculator
    {
        public static string CalculateFullMsg(string text)
        {
            string body = text.TrimEnd('\n') + "\n";
            return body + "CRC=" + Crc16(Encoding.ASCII.GetBytes(body)).ToString("X4") + text.Substring(body.Length - 1);
        }

        public static ushort Crc16(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
