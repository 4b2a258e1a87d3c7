using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ZalraNix.DevLogix.SqlServer;

#nullable disable

namespace ZalraNix.DevLogix.SqlServer.Migrations
{
    public partial class FilePathLength : Migration
    {
    }
}
