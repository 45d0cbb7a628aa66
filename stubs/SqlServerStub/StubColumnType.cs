// Stand-in for SQL Server (not the real server): the column types its result sets use.
namespace SqlServerStub
{
    internal enum StubColumnType
    {
        Int,
        Bit,
        Decimal,
        NVarChar,
        DateTime
    }
}
