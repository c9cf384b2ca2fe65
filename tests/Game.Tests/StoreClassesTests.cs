using CryptoHelperClSln;
using Xunit;

// Rules of the store's own classes that the jobs rest on (the encrypted store requests).
public class StoreClassesTests
{
    [Fact]
    public void CryptoRoundTripsAndRejectsTamperedText()
    {
        string enc = CryptoHelper.Encrypt("[{\"id\":\"7\",\"nameFa\":\"سلام\"}]");
        Assert.Equal("[{\"id\":\"7\",\"nameFa\":\"سلام\"}]", CryptoHelper.Decrypt(enc));
        // Encrypting the same text twice gives different results, so only decrypted text can be
        // compared.
        Assert.NotEqual(enc, CryptoHelper.Encrypt("[{\"id\":\"7\",\"nameFa\":\"سلام\"}]"));
        char[] c = enc.ToCharArray();
        // Changing one character is enough: Decrypt must throw and not return altered text.
        c[20] = c[20] == 'A' ? 'B' : 'A';
        Assert.ThrowsAny<Exception>(() => CryptoHelper.Decrypt(new string(c)));
    }
}
