using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ZalraNix.DevLogix.DataAccess;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230705211432_SupportTicketCost")]
    public partial class SupportTicketCost : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Holds 16 digits before the point and 2 after, e.g. up to 9999999999999999.99. It is
            // nullable, so existing tickets get NULL.
            migrationBuilder.AddColumn<decimal>(
                name: "Cost",
                table: "SupportTicket",
                type: "decimal(18,2)",
                nullable: true);
        }
    }
}
