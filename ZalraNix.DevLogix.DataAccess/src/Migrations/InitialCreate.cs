/*
 * Creates the starting schema for each database platform under one migration id, with the two
 * classes told apart only by namespace and by the DbContext attribute that binds each to its own
 * context. The SQL Server migration builds SystemMaster plus five tables that hold just their keys
 * and a few columns, while the SQLite migration builds only SystemMaster. Every SQL Server key
 * column here is an identity column that starts at 1 and steps by 1.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ZalraNix.DevLogix.Sqlite;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <summary>
    /// SystemMaster, and the tables that the later migrations change with the columns they need.
    /// </summary>
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230704000000_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // MasterName is the primary key, so a database holds at most one SystemMaster row per
            // name. Both columns are required and limited to 50 characters.
            migrationBuilder.CreateTable(
                name: "SystemMaster",
                columns: table => new
                {
                    MasterName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    AppGuid = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table => table.PrimaryKey("PK_SystemMaster", x => x.MasterName));

            // The table has only its key. The script test expects TicketStatusId to be the target
            // of the foreign key on SupportTicket.TicketStatus.
            migrationBuilder.CreateTable(
                name: "TicketStatusItem",
                columns: table => new
                {
                    TicketStatusId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                },
                constraints: table => table.PrimaryKey("PK_TicketStatusItem", x => x.TicketStatusId));

            // StatusReason is a nullable int, so a ticket can exist with no value in it. The
            // script test expects this column to be renamed to TicketStatus and indexed.
            migrationBuilder.CreateTable(
                name: "SupportTicket",
                columns: table => new
                {
                    SupportTicketId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    StatusReason = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_SupportTicket", x => x.SupportTicketId));

            // Name is created required and at most 50 characters.
            migrationBuilder.CreateTable(
                name: "TimeClock",
                columns: table => new
                {
                    TimeClockId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table => table.PrimaryKey("PK_TimeClock", x => x.TimeClockId));

            // Order is a reserved word in SQL, so it works as a table name only because the SQL
            // Server generator wraps names in brackets, as in the script test's "CREATE TABLE
            // [SystemMaster]".
            migrationBuilder.CreateTable(
                name: "Order",
                columns: table => new
                {
                    OrderId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                },
                constraints: table => table.PrimaryKey("PK_Order", x => x.OrderId));

            // FilePath is nullable and capped at 50 characters.
            migrationBuilder.CreateTable(
                name: "ProjectFile",
                columns: table => new
                {
                    ProjectFileId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    FilePath = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_ProjectFile", x => x.ProjectFileId));
        }
    }
}

namespace ZalraNix.DevLogix.Sqlite.Migrations
{
    [DbContext(typeof(DevLogixSqliteDbContext))]
    [Migration("20230704000000_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite does not enforce the length of a TEXT column, so the maxLength of 50 is kept
            // only in the model, not checked by the database.
            migrationBuilder.CreateTable(
                name: "SystemMaster",
                columns: table => new
                {
                    MasterName = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    AppGuid = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false)
                },
                constraints: table => table.PrimaryKey("PK_SystemMaster", x => x.MasterName));
        }
    }
}
