// Stand-in for SQL Server (not the real server): writes the TDS tokens of a reply (little-endian).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStub
{
    internal class TdsWriter
    {
        private const int DecimalScale = 6;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly MemoryStream _buffer = new MemoryStream();

        public byte[] ToArray() => _buffer.ToArray();

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3);
            UShort(1 + newValue.Length + oldValue.Length);
            Byte(type);
            Bytes(newValue);
            Bytes(oldValue);
        }

        public void LoginAck(string programName)
        {
            Byte(0xAD);
            UShort(1 + 4 + 1 + programName.Length * 2 + 4);
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(programName);
            Bytes(new byte[] { 16, 0, 0, 0 });
        }

        public void Done(byte token, ushort status, ushort command, long rowCount)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Bytes(BitConverter.GetBytes(rowCount));
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Bytes(BitConverter.GetBytes(value));
        }

        public void Error(int number, string message)
        {
            const string server = "SqlServerStub";
            Byte(0xAA);
            // Class is fixed at 16, state at 1 and line number at 1, the procedure name is always
            // empty and the server name is always SqlServerStub; SQL Server sends the actual
            // values for the error it raised.
            UShort(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4);
            Bytes(BitConverter.GetBytes(number));
            Byte(1);
            Byte(16);
            UShort(message.Length);
            Bytes(Encoding.Unicode.GetBytes(message));
            BVarChar(server);
            BVarChar(string.Empty);
            Bytes(BitConverter.GetBytes(1));
        }

        public void ColumnMetadata(IList<StubColumn> columns)
        {
            Byte(0x81);
            UShort(columns.Count);
            foreach (var column in columns)
            {
                Bytes(BitConverter.GetBytes(0));
                UShort(0x0001);
                switch (column.Type)
                {
                    case StubColumnType.Int:
                        Bytes(new byte[] { 0x26, 4 });
                        break;
                    case StubColumnType.Bit:
                        Bytes(new byte[] { 0x68, 1 });
                        break;
                    case StubColumnType.Decimal:
                        // Every decimal column is announced with precision 28 and scale 6, and
                        // Decimal rounds each value to six places; SQL Server instead reports each
                        // column's own declared precision and scale.
                        Bytes(new byte[] { 0x6A, 13, 28, DecimalScale });
                        break;
                    case StubColumnType.NVarChar:
                        Byte(0xE7);
                        UShort(8000);
                        Bytes(Collation);
                        break;
                    case StubColumnType.DateTime:
                        Bytes(new byte[] { 0x6F, 8 });
                        break;
                }

                BVarChar(column.Name);
            }
        }

        public void Row(IList<StubColumn> columns, object[] values)
        {
            Byte(0xD1);
            for (var i = 0; i < columns.Count; i++)
            {
                var value = values[i];
                switch (columns[i].Type)
                {
                    case StubColumnType.Int:
                        if (value == null) Byte(0);
                        else { Byte(4); Bytes(BitConverter.GetBytes((int)value)); }
                        break;
                    case StubColumnType.Bit:
                        if (value == null) Byte(0);
                        else { Byte(1); Byte((bool)value ? (byte)1 : (byte)0); }
                        break;
                    case StubColumnType.Decimal:
                        if (value == null) Byte(0);
                        else Decimal((decimal)value);
                        break;
                    case StubColumnType.NVarChar:
                        if (value == null) UShort(0xFFFF);
                        else { var text = Encoding.Unicode.GetBytes((string)value); UShort(text.Length); Bytes(text); }
                        break;
                    case StubColumnType.DateTime:
                        if (value == null) Byte(0);
                        else DateTime((DateTime)value);
                        break;
                }
            }
        }

        /// <summary>
        /// DECIMALN value: length, sign, then |value| x 10^scale as a 12-byte unsigned integer.
        /// </summary>
        private void Decimal(decimal value)
        {
            var scaled = decimal.Truncate(Math.Round(Math.Abs(value) * (decimal)Math.Pow(10, DecimalScale)));
            var bits = decimal.GetBits(scaled);
            Byte(13);
            Byte(value < 0 ? (byte)0 : (byte)1);
            for (var i = 0; i < 3; i++) Bytes(BitConverter.GetBytes(bits[i]));
        }

        /// <summary>
        /// DATETIME value: days since 1900-01-01 and 1/300 seconds since midnight.
        /// </summary>
        private void DateTime(DateTime value)
        {
            Byte(8);
            Bytes(BitConverter.GetBytes((value.Date - new DateTime(1900, 1, 1)).Days));
            Bytes(BitConverter.GetBytes((uint)Math.Round(value.TimeOfDay.TotalMilliseconds * 0.3)));
        }

        private void BVarChar(string value)
        {
            Byte((byte)value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        private void UShort(int value) => Bytes(BitConverter.GetBytes((ushort)value));

        private void Byte(byte value) => _buffer.WriteByte(value);

        private void Bytes(byte[] value) => _buffer.Write(value, 0, value.Length);
    }
}
