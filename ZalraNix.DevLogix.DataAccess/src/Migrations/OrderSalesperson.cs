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
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing orders need no value; writes longer than 50 characters fail.
            migrationBuilder.AddColumn<string>(
                name: "Salesperson",
                table: "Order",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);
        }
    }
}
