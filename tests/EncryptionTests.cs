/*
 * Round-trips a packed rank query through one Encryption: the encrypted bytes must differ from the
 * packed ones, and decrypting and parsing must give back the same command ID and body fields.
 */
using Net;
using rallario;
using Xunit;

public class EncryptionTests
{
    [Fact]
    public void APacketEncryptedForTheServerDecryptsBackToTheSameCommandAndBody()
    {
        Encryption encry = new Encryption();
        Message sent = new Message((uint)CSCmdType.CS_QUERY_RANK_REQ, new CSQueryRankReq { rank_type = 2, start = 1, end = 5 });
        byte[] packed = sent.Pack();

        byte[] wire = encry.Encrypt(packed);
        Assert.NotEqual(packed, wire);

        Message received = new Message();
        Assert.True(received.Parse(encry.Decrypt(wire)));
        Assert.Equal((uint)CSCmdType.CS_QUERY_RANK_REQ, received.Head.CmdID);
        CSQueryRankReq body = received.Body<CSQueryRankReq>();
        Assert.Equal(2, body.rank_type);
        Assert.Equal(5, body.end);
    }
}
