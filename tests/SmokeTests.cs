using Xunit;

public class SmokeTests
{
    [Fact]
    public void TakingTheTwigPutsItInTheInventory()
    {
        TestGame.NewGame();
        TestGame.Play("right x158", "x90", "return", "x10");
        TestGame.Choose("PRENDI");
        TestGame.Play("x5");
        Assert.True(AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_rametto"));
        Assert.Equal("InInventory", TestGame.StateOf("SCENEITEM_rametto"));
    }
}
