/*
 * EF Core migration that renames SupportTicket's StatusReason column to TicketStatus, indexes it,
 * and ties it by foreign key to TicketStatusItem.TicketStatusId. Down reverses these steps in the
 * opposite order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DevLogixSqlServerDbContext))]
    [Migration("20230712225330_SupportTicketStatus")]
    public partial class SupportTicketStatus : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps existing data, so any non-null StatusReason value must already match
            // a TicketStatusId, or adding the foreign key below fails.
            migrationBuilder.RenameColumn(
                name: "StatusReason",
                table: "SupportTicket",
                newName: "TicketStatus");

            // Indexes the new foreign-key column to support lookups and joins by status.
            migrationBuilder.CreateIndex(
                name: "IX_SupportTicket_TicketStatus",
                table: "SupportTicket",
                column: "TicketStatus");

            migrationBuilder.AddForeignKey(
                name: "FK_SupportTicket_TicketStatusItem_TicketStatus",
                table: "SupportTicket",
                column: "TicketStatus",
                principalTable: "TicketStatusItem",
                principalColumn: "TicketStatusId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes Up in reverse, removing the constraint before its index and column name
            // change.
            migrationBuilder.DropForeignKey(
                name: "FK_SupportTicket_TicketStatusItem_TicketStatus",
                table: "SupportTicket");

            migrationBuilder.DropIndex(
                name: "IX_SupportTicket_TicketStatus",
                table: "SupportTicket");

            // Restores the old column name without touching stored values.
            migrationBuilder.RenameColumn(
                name: "TicketStatus",
                table: "SupportTicket",
                newName: "StatusReason");
        }
    }
}
