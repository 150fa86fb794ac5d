using Xunit;

// The rules the jobs rest on, checked through the game's own code.
public class RuleTests : GameTest
{
    [Fact]
    public void LocalizationTranslatesOnlyWhereTheCountryHasATranslation()
    {
        Assert.Equal("Willkommen bei Tricks", SimpleLocalization.Translate("Welcome to Tricks", "AT"));
        Assert.Equal("Welcome to Tricks", SimpleLocalization.Translate("Welcome to Tricks", "GB"));
        Assert.Equal("Welcome to Tricks", SimpleLocalization.Translate("Welcome to Tricks", "US"));
        Assert.Equal("Not a game text", SimpleLocalization.Translate("Not a game text", "DE"));
        Assert.False(SimpleLocalization.IsInCountryList("US"));
    }

    [Fact]
    public void RacePositionsGetTheirOrdinal()
    {
        Assert.Equal("1st", GameplayScreenManager.AddOrdinal(0));
        Assert.Equal("2nd", GameplayScreenManager.AddOrdinal(2));
        Assert.Equal("3rd", GameplayScreenManager.AddOrdinal(3));
        Assert.Equal("4th", GameplayScreenManager.AddOrdinal(4));
        Assert.Equal("11th", GameplayScreenManager.AddOrdinal(11));
    }
}
