using ZalraNix.DevLogix.SqlServer;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230705153508_TicketPhone")]
    public partial class TicketPhone : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable nvarchar(50), so earlier tickets need no phone number.
            migrationBuilder.AddColumn<string>(
                name: "PhoneNumber",
                table: "SupportTicket",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);
        }
    }
}
