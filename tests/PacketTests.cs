/*
 * Checks the packet format and the crypto helpers without a socket: SocketCalculate builds and
 * parses packets, and AES and ToMD5 run on sample and empty input. The encryption flag is a static
 * that the round-trip test resets in finally, so later tests see it off.
 */
using System;
using System.Linq;
using System.Text;
using SocketConnection;
using Xunit;

public class PacketTests
{
    [Fact]
    public void PackageAndUnzipRoundTripWithAndWithoutEncryption()
    {
        var json = Encoding.UTF8.GetBytes("{\"room\":\"8888\"}");
        foreach (var encrypt in new[] { false, true })
        {
            GlobalData.bEncryptData = encrypt;
            try
            {
                var packet = SocketCalculate.PackageMyMessage(7, "1.2.3", json);
                // The header is six int32s in bytes 0–23: the total length, the three parts of
                // "1.2.3", the main id 7 and packCheck. The body starts at 24 and matches the
                // plain JSON only when encryption is off.
                Assert.Equal(packet.Length, BitConverter.ToInt32(packet, 0));
                Assert.Equal(new[] { 1, 2, 3, 7, GlobalData.GameConfig.packCheck },
                    new[] { 4, 8, 12, 16, 20 }.Select(i => BitConverter.ToInt32(packet, i)));
                Assert.Equal(!encrypt, packet.Skip(24).SequenceEqual(json));

                var message = SocketCalculate.UnzipMyMessage(packet);
                Assert.Equal(7, message.MainID);
                Assert.Equal(GlobalData.GameConfig.packCheck, message.check);
                Assert.Equal(json, message.Data);
            }
            finally
            {
                GlobalData.bEncryptData = false;
            }
        }
    }

    [Fact]
    public void UnzipRefusesALengthShorterThanTheHeader()
    {
        var packet = SocketCalculate.PackageMyMessage(7, "1.2.3", null);
        // Setting the low byte of the length to 20 claims a packet shorter than the 24-byte
        // header.
        packet[0] = 20;
        Assert.Throws<FormatException>(() => SocketCalculate.UnzipMyMessage(packet));
    }

    [Fact]
    public void AesRoundTripsAndGivesEmptyForEmpty()
    {
        var key = GlobalData.ServerAESPassWord;
        var bytes = Encoding.UTF8.GetBytes("牌局 8888");
        var encrypted = AES.Encrypt(bytes, key);
        Assert.NotEqual(bytes, encrypted);
        Assert.Equal(bytes, AES.Decrypt(encrypted, key));
        Assert.Equal("牌局 8888", AES.DecryptToString(AES.ToUtf8Encrypt("牌局 8888", key), key));
        Assert.Equal("牌局 8888", AES.DecryptBase64(AES.EncryptBase64("牌局 8888", key), key));

        // Empty ciphertext makes byte decryption return null, while both string forms return "".
        Assert.Null(AES.Decrypt(new byte[0], key));
        Assert.Equal("", AES.DecryptToString(new byte[0], key));
        Assert.Equal("", AES.DecryptBase64("", key));
    }

    [Fact]
    public void Md5GivesTheHexDigestAndLeavesEmptyInputAsItWas()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", ToMD5.Encrypt("abc"));
        Assert.Equal("", ToMD5.Encrypt(""));
        Assert.Null(ToMD5.Encrypt(null));
    }
}
