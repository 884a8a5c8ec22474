using System.Text;
using Xunit;

public class XXTeaTests
{
    static readonly byte[] Key = Encoding.ASCII.GetBytes("0123456789abcdef");

    [Fact]
    public void EncryptThenDecryptGivesBackThePacketAndItsLength()
    {
        byte[] packet = Encoding.UTF8.GetBytes("a packet of 23 bytes!!!");
        uint encLen, decLen;
        byte[] enc = XXTea.xxtea_encrypt(packet, (uint)packet.Length, Key, out encLen);
        Assert.NotEqual(packet, enc);
        Assert.Equal(0u, encLen % 4);
        byte[] dec = XXTea.xxtea_decrypt(enc, encLen, Key, out decLen);
        Assert.Equal((uint)packet.Length, decLen);
        Assert.Equal(packet, dec[..(int)decLen]);
    }

    [Fact]
    public void TheWrongKeyDoesNotDecrypt()
    {
        byte[] packet = Encoding.UTF8.GetBytes("secret payload");
        uint encLen, decLen;
        byte[] enc = XXTea.xxtea_encrypt(packet, (uint)packet.Length, Key, out encLen);
        byte[] dec = XXTea.xxtea_decrypt(enc, encLen, Encoding.ASCII.GetBytes("fedcba9876543210"), out decLen);
        Assert.True(dec == null || decLen != packet.Length || !System.Linq.Enumerable.SequenceEqual(packet, dec[..(int)decLen]));
    }
}
