/*
 * Generates the full SQL Server migration script for a new database and checks that every listed
 * migration appears in it, in the listed order, along with statements from the first migration and
 * the status-column change.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ZalraNix.DevLogix.SqlServer;

namespace ZalraNix.Tests;

public class MigrationScriptTests
{
    [Fact]
    public void SqlServerMigrations_RunInOrderFromNewDatabase()
    {
        TestApp.Start(initialize: false);
        // GenerateScript with no arguments scripts every migration from an empty database, and it
        // does not read any database to do so.
        using var context = new DevLogixSqlServerDbContext { IsDesignTime = true };

        var script = context.GetService<IMigrator>().GenerateScript();

        // Each migration is found by its id suffix followed by a quote, e.g. "_InitialCreate'". A
        // result of -1 means that migration is absent.
        var order = new[]
        {
            "InitialCreate", "TimeClockReason", "TicketPhone", "SupportTicketCost", "OrderSalesperson",
            "SupportTicketContactName", "AllowNullsTimeClockName", "SupportTicketStatus", "LastContactDate",
            "FilePathLength"
        }.Select(name => script.IndexOf("_" + name + "'", StringComparison.Ordinal)).ToList();
        Assert.DoesNotContain(-1, order);
        // Positions equal to their sorted copy mean the migrations appear in exactly the listed
        // order.
        Assert.Equal(order.Order(), order);
        Assert.Contains("CREATE TABLE [SystemMaster]", script);
        Assert.Contains("EXEC sp_rename N'[SupportTicket].[StatusReason]', N'TicketStatus', 'COLUMN';", script);
        Assert.Contains("CREATE INDEX [IX_SupportTicket_TicketStatus] ON [SupportTicket] ([TicketStatus]);", script);
        Assert.Contains("FOREIGN KEY ([TicketStatus]) REFERENCES [TicketStatusItem] ([TicketStatusId])", script);
    }
}
