using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void WinsLevelOne()
    {
        PlayLevel(1);
        Run("down -120 40", "move -20 40", "up", "wait 0.5", "key RightArrow", "wait 0.5", "key RightArrow", "wait 4");
        Assert.True(Shown("Cleared Popup"));
        Assert.DoesNotContain("Error", Printed());
    }

    [Fact]
    public void WinsLevelOneAgain()
    {
        PlayLevel(1);
        Run("down -120 40", "move -20 40", "up", "wait 0.5", "key RightArrow", "wait 0.5", "key RightArrow", "wait 4");
        Assert.True(Shown("Cleared Popup"));
        Assert.Equal("3", Text("Stars"));
    }
}
