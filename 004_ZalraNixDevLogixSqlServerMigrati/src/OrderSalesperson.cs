using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230708195816_OrderSalesperson")]
    public partial class OrderSalesperson : Migration
    {
    }
}
