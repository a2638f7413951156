using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void PlayerWakes()
    {
        PlayerRig player = null;
        EngineHost.Build(() => player = Scenes.Player(Vector3.zero));
        EngineHost.Frame();
        Assert.Same(player.Hero, PlayerHero.instance);
    }
}
