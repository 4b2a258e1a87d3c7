namespace ZalraNix.CustomTemplate.MasterData;

/// <summary>
/// One database the user can log into. Platform holds a DbPlatforms value and
/// AuthenticationType a SecurityTypes value; Password is stored encrypted.
/// </summary>
public class MasterRecord
{
    public int Id { get; set; }

    public string Name { get; set; }

    public byte Platform { get; set; }

    public string FilePath { get; set; }

    public string FileName { get; set; }

    public string Server { get; set; }

    public string Database { get; set; }

    public byte? AuthenticationType { get; set; }

    public string Username { get; set; }

    public string Password { get; set; }

    public bool IsDefault { get; set; }
}
