// The mod, started and run through the stand-in game.
using Xunit;

public class RatkinFixTests
{
    static RatkinFixTests()
    {
        // This runs once, so the defs are added and the mod's startup classes run only once for
        // all tests.
        Game.Main([typeof(RatkinRaceFix.RatkinFixInit).Assembly.Location]);
    }

    [Fact]
    public void RatkinHumanBecomesRatkin()
    {
        // Only the kind name is left, and only when the pawn came out as Ratkin race with the
        // Ratkin xenotype.
        string[] kinds = Enumerable.Range(0, 1000).Select(i => Game.Generate("Colonist:RK_XenoType_Ratkin").Replace(" Ratkin RK_XenoType_Ratkin", "")).ToArray();
        Assert.Equal(new[] { "RatkinColonist", "RatkinPriest", "RatkinVegabond" }, kinds.Distinct().Order());
        Assert.InRange(kinds.Count(kind => kind == "RatkinColonist"), 800, 900);
    }

    [Fact]
    public void OtherPawnsStayAsGenerated()
    {
        // A pawn with no xenotype has no genes in the stub, so its line ends in a space.
        Assert.Equal(new[] { "Colonist Human Baseliner", "Colonist Human ", "RatkinPriest Ratkin RK_XenoType_Ratkin" },
            new[] { "Colonist:Baseliner", "Colonist", "RatkinPriest:RK_XenoType_Ratkin" }.Select(Game.Generate));
    }
}
