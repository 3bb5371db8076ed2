using System.Text;
using Xunit;

// The table encoding: AutoUpdate writes downloaded tables with EncodeString, QJFile reads them with DecodeString.
public class EncodeAndDecodeTests
{
    [Fact]
    public void TableTextRoundTrips()
    {
        string table = "1\t'主城'\tMainCity02\r\n2\t''\t-1\r\n" + new string('x', 600);
        string encoded = EncodeAndDecode.EncodeString(table);
        Assert.NotEqual(table, encoded);
        Assert.Equal(table, EncodeAndDecode.DecodeString(encoded));

        byte[] bytes = Encoding.UTF8.GetBytes(table);
        byte[] copy = (byte[])bytes.Clone();
        Assert.Equal(copy, EncodeAndDecode.DecodeBytes(EncodeAndDecode.EncodeBytes(bytes)));
    }
}
