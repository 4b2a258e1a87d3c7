using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ZalraNix.DevLogix.SqlServer;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230713030000_FilePathLength")]
    public partial class FilePathLength : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Widens the column from 50 to 250 characters. Existing values already fit, and the
            // column stays nullable.
            migrationBuilder.AlterColumn<string>(
                name: "FilePath",
                table: "ProjectFile",
                type: "nvarchar(250)",
                maxLength: 250,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50,
                oldNullable: true);
        }
    }
}
