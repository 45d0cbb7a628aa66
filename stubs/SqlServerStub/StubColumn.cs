// Stand-in for SQL Server (not the real server): a result set column.
namespace SqlServerStub
{
    internal class StubColumn
    {
        public StubColumn(string name, StubColumnType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public StubColumnType Type { get; }
    }
}
