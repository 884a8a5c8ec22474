using System.Text;

/// <summary>
/// Encrypts the packets between the game and its server with XXTea; the server uses the same
/// key. XXTea works in shared buffers, so calls are taken one at a time (the stand-in server runs
/// in the same process in tests).
/// </summary>
public class Encryption
{
    static readonly byte[] Key = Encoding.ASCII.GetBytes("rallario-packets");
    static readonly object Lock = new object();

    public byte[] Encrypt(byte[] data)
    {
        uint len;
        lock (Lock)
        {
            return XXTea.xxtea_encrypt(data, (uint)data.Length, Key, out len);
        }
    }

    /// <summary>
    /// Null when the bytes are not a packet encrypted with this key.
    /// </summary>
    public byte[] Decrypt(byte[] data)
    {
        uint len;
        lock (Lock)
        {
            return XXTea.xxtea_decrypt(data, (uint)data.Length, Key, out len);
        }
    }
}
