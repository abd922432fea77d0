using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void BattleStarts()
    {
        Game.Load(1);
        Game.Frames(1);
        Assert.Equal("Уровень 1", Game.Text("Canvas/PanelNext/ThisRound"));
        Assert.Empty(Engine.Errors);
    }
}
