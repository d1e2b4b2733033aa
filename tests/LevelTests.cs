/*
 * Checks what entering level 1 sets up and how the touch commands move the player. The music
 * volume and score are stored in DataStorage first, so the sound and HUD can be seen picking them
 * up.
 */
using Tiled2Unity;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelStartBuildsTheMapBoundsAndHud()
    {
        DataStorage.put(Utils.KEY_MUSIC, "0.5");
        DataStorage.put(Utils.KEY_SCORE, "70");
        DemoScene player = EnterLevel(1);
        Assert.Equal(0.5f, SoundManager.instance.Music.volume);
        Assert.Equal("Map1(Clone)", Find<TiledMap>().name);
        var bonus = Obj("Bonus").GetComponent<BoxCollider2D>();
        Assert.Equal(new Vector3(20, -3.2f).ToString(), bonus.transform.position.ToString());
        Assert.Equal(40f, bonus.size.x, 3);
        Assert.Equal(6.4f, bonus.size.y, 3);
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.Equal("Lv : 1", Text("Level"));
        Assert.Equal("x3", Text("LifeText"));
        Assert.Equal("8", Text("ShotText"));
        Assert.Equal("0", Text("CoinText"));
        Assert.Equal("240", Text("TimeText"));
        Assert.Equal("70", Text("ScoreText"));
    }

    [Fact]
    public void TouchControlsRunJumpCrouchAndShoot()
    {
        DemoScene player = EnterLevel(1);
        Run("DoRight true", "wait 0.5", "DoRight false");
        Assert.True(player.transform.position.x > 2.5f);
        Assert.True(player.transform.localScale.x > 0);
        Run("DoLeft true", "wait 0.5", "DoLeft false");
        Assert.True(player.transform.position.x < 1.4f);
        Assert.True(player.transform.localScale.x < 0);

        float x = player.transform.position.x;
        // Holding down while pressing right must keep x within three decimals of its value before.
        Run("DoDown true", "DoRight true", "wait 0.3", "DoRight false", "DoDown false");
        Assert.Equal(x, player.transform.position.x, 3);

        Run("DoJump true", "wait 0.2", "DoJump false");
        Assert.True(player.transform.position.y > -4f);
        Run("wait 1");
        Assert.Equal(-4.5f, player.transform.position.y, 1);

        // One attack spends one of the eight starting shots. With Shot set to 0 and the first shot
        // gone after its two seconds, the next attack makes no shot.
        Run("DoAttack true", "wait 0.2", "DoAttack false");
        Assert.Equal("7", Text("ShotText"));
        Assert.Single(Object.FindObjectsOfType<ShotScript>());
        player.Shot = 0;
        Run("wait 2.1", "DoAttack true", "DoAttack false");
        Assert.Empty(Object.FindObjectsOfType<ShotScript>());
    }
}
