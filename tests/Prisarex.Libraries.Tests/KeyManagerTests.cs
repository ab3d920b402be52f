using AstronomyVersion2KeyManager;

namespace Prisarex.Libraries.Tests;

public class KeyManagerTests
{
    [Fact]
    public void CreateKey_GivesFourDashedGroupsOfFive()
    {
        var key = new Manager().CreateKey("Ada", "Analytical Engines");

        Assert.Matches("^[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}$", key);
    }

    [Fact]
    public void GetRegistrationInfo_RefusesEvenAKeyItMadeItself()
    {
        var manager = new Manager();
        var key = manager.CreateKey("Ada", "Analytical Engines");

        Assert.Null(manager.GetRegistrationInfo("Ada", "Analytical Engines", key));
    }

    [Theory]
    [InlineData("123456789", 0xBB3D)]
    [InlineData("", 0x0000)]
    public void Crc16_MatchesTheArcCheckValues(string text, int expected)
    {
        Assert.Equal((ushort)expected, Crc16.Calculate(text));
    }
}
