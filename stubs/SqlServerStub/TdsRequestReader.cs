// Stand-in for SQL Server (not the real server): reads the parts of a client request (ALL_HEADERS,
// names, typed parameter values) that the stand-in needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStub
{
    internal class TdsRequestReader
    {
        private readonly byte[] _data;
        private int _position;

        public TdsRequestReader(byte[] data)
        {
            _data = data;
        }

        public bool AtEnd => _position >= _data.Length;

        /// <summary>
        /// The ALL_HEADERS block, which on SQL Server carries the transaction descriptor of the
        /// request, is skipped unread here, so no request is tied to the client's transaction.
        /// </summary>
        public void SkipAllHeaders() => Take(BitConverter.ToInt32(Take(4), 0) - 4);

        public byte Byte() => Take(1)[0];

        public int UShort() => BitConverter.ToUInt16(Take(2), 0);

        public string Unicode(int characters) => Encoding.Unicode.GetString(Take(characters * 2));

        public string BVarChar() => Unicode(Byte());

        public string RestAsUnicode() => Unicode((_data.Length - _position) / 2);

        /// <summary>
        /// A TYPE_INFO and its value; a table-valued parameter gives the values of its first column.
        /// </summary>
        public object TypedValue()
        {
            var type = Byte();
            if (type == 0xF3)
            {
                return Table();
            }

            return Value(type, TypeInfo(type));
        }

        /// <summary>
        /// Reads the rest of a TYPE_INFO (int, bit and nvarchar, which SqlClient uses for a null
        /// sent as default) and returns its maximum length.
        /// </summary>
        private int TypeInfo(byte type)
        {
            // Only INTN, BITN, NVARCHAR and NCHAR parameters are read here and any other type
            // throws, whereas SQL Server accepts every TDS parameter type.
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                    return Byte();
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                    var maxLength = UShort();
                    Take(5);
                    return maxLength;
                default:
                    throw new InvalidDataException($"Parameter type 0x{type:X2} is not supported by the stand-in.");
            }
        }

        private object Value(byte type, int maxLength)
        {
            if (type == 0x26 || type == 0x68)
            {
                var bytes = Take(Byte());
                switch (bytes.Length)
                {
                    case 0: return null;
                    case 1: return type == 0x68 ? bytes[0] != 0 : (object)(int)bytes[0];
                    case 2: return (int)BitConverter.ToInt16(bytes, 0);
                    case 4: return BitConverter.ToInt32(bytes, 0);
                    default: return BitConverter.ToInt64(bytes, 0);
                }
            }

            var text = maxLength == 0xFFFF ? PartiallyLengthPrefixed() : Take0xFFFFNull();
            return text == null ? null : Encoding.Unicode.GetString(text);
        }

        private byte[] Take0xFFFFNull()
        {
            var length = UShort();
            return length == 0xFFFF ? null : Take(length);
        }

        private byte[] PartiallyLengthPrefixed()
        {
            if (BitConverter.ToUInt64(Take(8), 0) == ulong.MaxValue) return null;
            var result = new MemoryStream();
            int chunk;
            while ((chunk = BitConverter.ToInt32(Take(4), 0)) != 0)
            {
                result.Write(Take(chunk), 0, chunk);
            }

            return result.ToArray();
        }

        /// <summary>
        /// TVP: type name, column metadata (0xFFFF for none), optional tokens, then rows until 0x00.
        /// </summary>
        private List<object> Table()
        {
            BVarChar();
            BVarChar();
            BVarChar();
            var types = new List<(byte Type, int MaxLength)>();
            var columnCount = UShort();
            for (var i = 0; columnCount != 0xFFFF && i < columnCount; i++)
            {
                Take(6);
                var type = Byte();
                types.Add((type, TypeInfo(type)));
                BVarChar();
            }

            byte token;
            while ((token = Byte()) != 0x00)
            {
                var count = UShort();
                Take(count * (token == 0x10 ? 3 : 2));
            }

            var values = new List<object>();
            while (Byte() == 0x01)
            {
                // Every column of each row is read to move past it, but only the first column's
                // value is kept, whereas SQL Server passes all columns of a table-valued
                // parameter.
                for (var i = 0; i < types.Count; i++)
                {
                    var value = Value(types[i].Type, types[i].MaxLength);
                    if (i == 0) values.Add(value);
                }
            }

            return values;
        }

        private byte[] Take(int count)
        {
            if (_position + count > _data.Length) throw new InvalidDataException("The request ended early.");
            var result = new byte[count];
            Array.Copy(_data, _position, result, 0, count);
            _position += count;
            return result;
        }
    }
}
