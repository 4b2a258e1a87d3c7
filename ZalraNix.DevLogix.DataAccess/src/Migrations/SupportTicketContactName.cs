using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ZalraNix.DevLogix.SqlServer;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230708234812_SupportTicketContactName")]
    public partial class SupportTicketContactName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing tickets stay valid; names longer than 50 characters are
            // rejected.
            migrationBuilder.AddColumn<string>(
                name: "ContactName",
                table: "SupportTicket",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);
        }
    }
}
