/// <summary>
/// The key a DataEdit reads a data file with; 0 is none.
/// </summary>
public enum EncryptKeys
{
    Encrypt = 1,
}
