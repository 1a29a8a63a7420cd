using Xunit;

public class SmokeTests : World
{
    [Fact]
    public void Level1PassesToTheResultPopup()
    {
        Load("MainScene", 14f);
        Assert.Contains("Count: 3", Log);
    }
}
