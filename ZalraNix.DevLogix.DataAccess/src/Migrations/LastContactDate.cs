using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230713023118_LastContactDate")]
    public partial class LastContactDate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing tickets get NULL and no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "LastContactDate",
                table: "SupportTicket",
                type: "datetime2",
                nullable: true);
        }
    }
}
