using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230710042446_AllowNullsTimeClockName")]
    public partial class AllowNullsTimeClockName : Migration
    {
    }
}
