/*
 * Checks that packet encryption round-trips a JSON string, with and without its optional flag, and
 * that the data-file XOR pass restores its input when applied twice.
 */
using System.Text;
using DaltaRio;
using Xunit;

public class CipherTests
{
	[Fact]
	public void PacketCipherRoundTrips()
	{
		string packet = "{\"UID\":\"100\",\"Name\":\"이름\"}";
		byte[] sealedBytes = PacketEncryptor.Encrypt(packet);

		Assert.NotEqual(Encoding.UTF8.GetBytes(packet), sealedBytes);
		// Sealed output fills whole 16-byte blocks.
		Assert.Equal(0, sealedBytes.Length % 16);
		Assert.Equal(packet, PacketEncryptor.Decrypt(sealedBytes));
		Assert.Equal(packet, PacketEncryptor.Decrypt(PacketEncryptor.Encrypt(packet, false), false));
	}

	[Fact]
	public void DataFileXorIsUndoneByASecondPass()
	{
		byte[] plain = Encoding.UTF8.GetBytes("<Items><Item id=\"1\"/></Items>");
		// The clone keeps plain intact for the comparisons below.
		byte[] file = XtsDecrypt.Decrypt((byte[])plain.Clone());

		Assert.NotEqual(plain, file);
		Assert.Equal(plain, XtsDecrypt.Decrypt(file));
	}
}
