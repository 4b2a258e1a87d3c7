namespace ZalraNix.DbLookup.EfCore;

/// <summary>
/// The column types of the platform whose context set ConstantGenerator last.
/// </summary>
public abstract class DbConstants
{
    public static DbConstants ConstantGenerator { get; set; }

    public static string StringColumnType => ConstantGenerator.StringType;

    protected abstract string StringType { get; }
}

public class SqliteDbConstants : DbConstants
{
    protected override string StringType => "TEXT";
}

/// <summary>
/// The length comes from each property's MaxLength.
/// </summary>
public class SqlServerDbConstants : DbConstants
{
    protected override string StringType => "nvarchar";
}
