using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230705082912_TimeClockReason")]
    public partial class TimeClockReason : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // nvarchar(max) has no length limit, so no maxLength is given.
            migrationBuilder.AddColumn<string>(
                name: "Reason",
                table: "TimeClock",
                type: "nvarchar(max)",
                nullable: true);
        }
    }
}
