// Stand-in for SQL Server (not the real server): one client connection, answering each TDS message
// (login, SQL batch, RPC, transaction manager) without encryption.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub
{
    internal class TdsSession
    {
        private const int PacketSize = 4096;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly StubDatabase _database;
        private byte _packetId;
        private long _transactionId;

        public TdsSession(TcpClient client, StubDatabase database)
        {
            _client = client;
            _stream = client.GetStream();
            _database = database;
        }

        public void Run()
        {
            using (_client)
            {
                try
                {
                    byte[] payload;
                    while ((payload = ReadMessage(out var type)) != null)
                    {
                        Send(type == 0x12 ? PreLoginReply() : Answer(type, payload));
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private byte[] Answer(byte type, byte[] payload)
        {
            var writer = new TdsWriter();
            try
            {
                switch (type)
                {
                    case 0x10:
                        LoginReply(writer);
                        break;
                    case 0x01:
                        var request = new TdsRequestReader(payload);
                        request.SkipAllHeaders();
                        WriteResults(writer, _database.RunQuery(request.RestAsUnicode()), false);
                        break;
                    case 0x03:
                        Rpc(writer, payload);
                        break;
                    case 0x0E:
                        Transaction(writer, payload);
                        break;
                    case 0x06:
                        writer.Done(0xFD, 0x20, 0, 0);
                        break;
                    default:
                        throw new StubSqlException(40000, $"Message type {type} is not supported by the stand-in.");
                }
            }
            catch (Exception exception)
            {
                writer = new TdsWriter();
                var number = exception is StubSqlException sqlException ? sqlException.Number : 40000;
                writer.Error(number, exception.Message);
                writer.Done(0xFD, 0x02, 0, 0);
            }

            return writer.ToArray();
        }

        private void Rpc(TdsWriter writer, byte[] payload)
        {
            var request = new TdsRequestReader(payload);
            request.SkipAllHeaders();
            var nameLength = request.UShort();
            // A procedure sent by number, such as sp_executesql, becomes "#" plus the number and
            // then fails as unknown; SQL Server runs it.
            var name = nameLength == 0xFFFF ? "#" + request.UShort() : request.Unicode(nameLength);
            request.UShort();
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (!request.AtEnd)
            {
                var parameterName = request.BVarChar();
                // The status byte is skipped, so output parameters get no RETURNVALUE token,
                // unlike SQL Server.
                request.Byte();
                parameters[parameterName.TrimStart('@').Trim()] = request.TypedValue();
            }

            WriteResults(writer, _database.RunProcedure(name, parameters), true);
            writer.ReturnStatus(0);
            writer.Done(0xFE, 0x00, 0, 0);
        }

        private static void WriteResults(TdsWriter writer, List<ResultSet> results, bool inProcedure)
        {
            for (var i = 0; i < results.Count; i++)
            {
                writer.ColumnMetadata(results[i].Columns);
                foreach (var row in results[i].Rows)
                {
                    writer.Row(results[i].Columns, row);
                }

                var more = inProcedure || i < results.Count - 1;
                writer.Done(inProcedure ? (byte)0xFF : (byte)0xFD, (ushort)(more ? 0x11 : 0x10), 0xC1, results[i].Rows.Count);
            }
        }

        private void Transaction(TdsWriter writer, byte[] payload)
        {
            var request = new TdsRequestReader(payload);
            request.SkipAllHeaders();
            var requestType = request.UShort();
            // Commit and rollback ignore the client's descriptor and change nothing but the
            // counter; SQL Server checks the descriptor and also serves other requests, such as
            // save points.
            var descriptor = BitConverter.GetBytes(requestType == 5 ? ++_transactionId : _transactionId);
            switch (requestType)
            {
                case 5:
                    writer.EnvChange(8, VarByte(descriptor), VarByte());
                    break;
                case 7:
                case 8:
                    writer.EnvChange((byte)(requestType == 7 ? 9 : 10), VarByte(), VarByte(descriptor));
                    break;
                default:
                    throw new StubSqlException(40000, $"Transaction request {requestType} is not supported by the stand-in.");
            }

            writer.Done(0xFD, 0x00, 0, 0);
        }

        /// <summary>
        /// The LOGIN7 payload is never read, so this stub accepts any credentials and always
        /// reports master, whereas SQL Server authenticates the login and switches to the requested
        /// database.
        /// </summary>
        private static void LoginReply(TdsWriter writer)
        {
            writer.EnvChange(1, VarChar("stub"), VarChar("master"));
            writer.EnvChange(7, VarByte(0x09, 0x04, 0xD0, 0x00, 0x34), VarByte());
            writer.EnvChange(4, VarChar(PacketSize.ToString()), VarChar(PacketSize.ToString()));
            writer.LoginAck("SqlServerStub");
            writer.Done(0xFD, 0x00, 0, 0);
        }

        /// <summary>
        /// Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID and MARS, then their data.
        /// </summary>
        private static byte[] PreLoginReply()
        {
            var data = new List<byte[]>
            {
                new byte[] { 16, 0, 0x03, 0xE8, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[] { 0, 0, 0, 0 },
                new byte[] { 0x00 }
            };
            var reply = new List<byte>();
            var offset = data.Count * 5 + 1;
            for (var option = 0; option < data.Count; option++)
            {
                reply.AddRange(new[] { (byte)option, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)data[option].Length });
                offset += data[option].Length;
            }

            reply.Add(0xFF);
            data.ForEach(reply.AddRange);
            return reply.ToArray();
        }

        /// <summary>
        /// The value of an ENVCHANGE as B_VARBYTE: a byte count and the bytes.
        /// </summary>
        private static byte[] VarByte(params byte[] value)
        {
            var result = new byte[value.Length + 1];
            result[0] = (byte)value.Length;
            value.CopyTo(result, 1);
            return result;
        }

        /// <summary>
        /// The value of an ENVCHANGE as B_VARCHAR: a character count and UTF-16LE text.
        /// </summary>
        private static byte[] VarChar(string value)
        {
            var text = Encoding.Unicode.GetBytes(value);
            var result = new byte[text.Length + 1];
            result[0] = (byte)value.Length;
            text.CopyTo(result, 1);
            return result;
        }

        private byte[] ReadMessage(out byte type)
        {
            type = 0;
            var message = new MemoryStream();
            var header = new byte[8];
            do
            {
                if (!ReadExactly(header)) return null;
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(body)) return null;
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);

            return message.ToArray();
        }

        private bool ReadExactly(byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var count = _stream.Read(buffer, read, buffer.Length - read);
                if (count == 0) return false;
                read += count;
            }

            return true;
        }

        private void Send(byte[] message)
        {
            var offset = 0;
            do
            {
                var length = Math.Min(PacketSize - 8, message.Length - offset);
                var last = offset + length == message.Length;
                var total = length + 8;
                // The header's SPID is always 0, where SQL Server sends the session id.
                _stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(total >> 8), (byte)total, 0, 0, ++_packetId, 0 }, 0, 8);
                _stream.Write(message, offset, length);
                offset += length;
            }
            while (offset < message.Length);
        }
    }
}
