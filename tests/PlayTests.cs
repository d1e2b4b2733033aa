/*
 * Plays level 1 through commands and checks the camera, shots, enemies, items, bricks, bridge and
 * moving platform. Teleport puts the player at an x on the -4.5 ground line unless a height is
 * given. Short waits then let collisions and animations run before states are read, and Enemy
 * picks an enemy by name among those below y = -3.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The y filter skips same-named objects placed higher, such as the slug above y = -3 that the
    /// brick test uses.
    /// </summary>
    static T Enemy<T>(string name) where T : Component { return Object.FindObjectsOfType<T>().First(e => e.name == name && e.transform.position.y < -3); }

    [Fact]
    public void CameraFollowsThePlayerInsideTheBounds()
    {
        EnterLevel(1);
        Teleport(10);
        Run("wait 0.1");
        // The camera centres on x 10 but stays at 0 when the player is at -3, inside its bounds.
        Assert.Equal(10f, Camera.main.transform.position.x, 2);
        Teleport(-3);
        Run("wait 0.1");
        Assert.Equal(0f, Camera.main.transform.position.x, 2);
    }

    [Fact]
    public void ShotFliesTheWayThePlayerFacesSpinsAndGoesAfterTwoSeconds()
    {
        EnterLevel(1);
        // Tapping left turns the player, so the shot flies at -6 in x.
        Run("DoLeft true", "DoLeft false", "DoAttack true", "DoAttack false");
        ShotScript shot = Find<ShotScript>();
        Assert.Equal(-6f, shot.GetComponent<Rigidbody2D>().velocity.x);
        float angle = shot.transform.eulerAngles.z;
        Run("wait 1");
        Assert.NotEqual(angle, shot.transform.eulerAngles.z);
        Run("wait 1.1");
        Assert.Null(Find<ShotScript>());
    }

    [Fact]
    public void ShotKillsASlugWithScoreTextAndLeavesItsEffect()
    {
        EnterLevel(1);
        SlugMove slug = Enemy<SlugMove>("Slug");
        Teleport(slug.transform.position.x - 1.5f);
        Run("DoRight true", "DoRight false", "DoAttack true", "DoAttack false", "DoAttack true", "DoAttack false", "wait 0.3");
        Teleport(2);
        Assert.Null(Find<ShotScript>());
        Assert.NotNull(Obj("Effect(Clone)"));
        Assert.Equal("Dead", slug.GetComponent<Animator>().state);
        Assert.Equal("250", Obj("ScoreText(Clone)").GetComponent<TextMesh>().text);
        Assert.Equal("250", Text("ScoreText"));
        Run("wait 1.1");
        Assert.Null(Obj("ScoreText(Clone)"));
        Assert.Null(Obj("Effect(Clone)"));
        // The dead slug's object is switched off between 1.4 and 2.4 s after the shots.
        Run("wait 1");
        Assert.False(slug.gameObject.activeSelf);
    }

    [Fact]
    public void ShotsKillASwormAndABee()
    {
        EnterLevel(1);
        foreach (string name in new[] { "Sworm", "Bee" })
        {
            Transform enemy = Obj(name).transform;
            Teleport(enemy.position.x - 1.2f, enemy.position.y);
            Run("DoRight true", "DoRight false", "DoAttack true", "DoAttack false", "DoAttack true", "DoAttack false", "wait 0.3");
            Assert.Equal("Dead", enemy.GetComponent<Animator>().state);
        }
        // Both kills together raise the score to 530.
        Assert.Equal("530", Text("ScoreText"));
    }

    [Fact]
    public void EnemiesTurnAtWallsAndLedgesAndAttackThePlayer()
    {
        EnterLevel(1);
        // Each of the four enemies is sampled every 0.1 s for six seconds. It must stay within its
        // own x range from pens and span more than 0.15, so it turns instead of leaving or
        // standing still.
        var watched = new[] { Enemy<SlugMove>("Slug").transform, Enemy<Move>("Hedgehog").transform, Obj("Sworm").transform, Obj("Slug").transform };
        var xs = watched.Select(t => new List<float>()).ToArray();
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.1");
            for (int e = 0; e < watched.Length; e++) xs[e].Add(watched[e].position.x);
        }
        float[][] pens = { new[] { 8.5f, 12.5f }, new[] { 21f, 25f }, new[] { 13f, 17f }, new[] { 4.5f, 5.5f } };
        for (int e = 0; e < watched.Length; e++)
        {
            Assert.InRange(xs[e].Min(), pens[e][0], pens[e][1]);
            Assert.InRange(xs[e].Max(), pens[e][0], pens[e][1]);
            Assert.True(xs[e].Max() - xs[e].Min() > 0.15f);
        }

        Transform sworm = Obj("Sworm").transform;
        // The player is put 1.2 units away on the side the sworm's scale faces, so the sworm
        // attacks at speed 2.5.
        Teleport(sworm.position.x + (sworm.localScale.x < 0 ? 1.2f : -1.2f));
        Run("wait 0.05");
        Assert.Equal("Attack", sworm.GetComponent<Animator>().state);
        Assert.Equal(2.5f, sworm.GetComponent<SwormScript>().speed);

        Transform bee = Obj("Bee").transform;
        Assert.Equal("Idle", bee.GetComponent<Animator>().state);
        Vector3 start = bee.position;
        Teleport(start.x - 2);
        Run("wait 0.5");
        Assert.Equal("Attack", bee.GetComponent<Animator>().state);
        Assert.True(bee.position.x < start.x && bee.position.y < start.y);
        Assert.True(bee.localScale.x > 0);
    }

    [Fact]
    public void JumpOnASlugHidesItAndBouncesThePlayerButNotOnAHedgehog()
    {
        DemoScene player = EnterLevel(1);
        SlugMove slug = Enemy<SlugMove>("Slug");
        // A drop from -4.2 onto the slug hides it, stops it and disables its KillerPlayer, and the
        // player bounces upward.
        Teleport(slug.transform.position.x, -4.2f);
        Run("wait 0.05");
        Assert.Equal("Hiden", slug.GetComponent<Animator>().state);
        Assert.Equal(0f, slug.speed);
        Assert.False(slug.GetComponent<KillerPlayer>().enabled);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);
        Teleport(2);
        // The slug's KillerPlayer is back on 1.55 s after the stomp, and its speed of 1 is back by
        // 2.05 s.
        Run("wait 1.5");
        Assert.True(slug.GetComponent<KillerPlayer>().enabled);
        Run("wait 0.5");
        Assert.Equal(1f, slug.speed);

        Move hedgehog = Enemy<Move>("Hedgehog");
        Teleport(hedgehog.transform.position.x, -4.2f);
        Run("wait 0.05");
        Assert.False(player.GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void EnemyContactHurtsThenBlinksAndHeavyDamageKills()
    {
        DemoScene player = EnterLevel(1);
        Move hedgehog = Enemy<Move>("Hedgehog");
        // Contact takes one of three health, plays the empty attack sound and sets the third
        // health icon and the player to half alpha.
        Teleport(hedgehog.transform.position.x);
        Run("wait 0.05");
        Assert.Equal(2, player.Health);
        Assert.Same(Find<GameManager>().auEmptyAttack, SoundManager.instance.Sound.clip);
        Assert.Equal(0.5f, Obj("Health3").GetComponent<Image>().color.a);
        Assert.Equal(0.5f, player.GetComponent<SpriteRenderer>().color.a);
        Teleport(2);
        Run("wait 0.2");
        // A second contact 0.2 s later costs nothing. After two more seconds, a hit of 2 takes the
        // last 2 health and switches the player off.
        Teleport(hedgehog.transform.position.x);
        Run("wait 0.05");
        Assert.Equal(2, player.Health);

        Teleport(2);
        Run("wait 2");
        hedgehog.GetComponent<KillerPlayer>().damage = 2;
        Teleport(hedgehog.transform.position.x);
        Run("wait 0.05");
        Assert.Equal(0, player.Health);
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void DeathTakesALifeAndReloadsThenTheLastLifeEndsTheGame()
    {
        EnterLevel(1);
        // The Die effect appears above the ground. By 1.45 s one of three lives is gone and "x2"
        // is shown, and three seconds later the HUD shows it too.
        Run("RespawnPlayer", "wait 0.3");
        Assert.False(Find<DemoScene>() != null);
        Assert.True(Obj("Die(Clone)").transform.position.y > -4.5f);
        Run("wait 1.15");
        Assert.Equal("2", DataStorage.get(Utils.LIFE_DEFAULT));
        Assert.Equal("x2", Text("Life"));
        Run("wait 3");
        Assert.Equal("x2", Text("LifeText"));

        DataStorage.put(Utils.LIFE_DEFAULT, "1");
        Run("RespawnPlayer", "wait 1.5");
        Assert.NotNull(Obj("GameOver"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void CountdownShowsTheTimeAndRespawnsOnce()
    {
        DemoScene player = EnterLevel(1);
        // A two second countdown set through InitUI shows 1 after a second and kills the player
        // between 2.45 and 2.55 s. Only one Die effect appears.
        player.Tictac = 2;
        Find<UIManager>().InitUI(player);
        Run("wait 1");
        Assert.Equal("1", Text("TimeText"));
        Run("wait 1.45");
        Assert.True(player.gameObject.activeSelf);
        Run("wait 0.1");
        Assert.False(player.gameObject.activeSelf);
        Run("wait 0.5");
        Assert.Single(Engine.Live(), g => g.name == "Die(Clone)");
    }

    [Fact]
    public void ItemsRiseAndRaiseHealthAndShotsUpToTheirCaps()
    {
        DemoScene player = EnterLevel(1);
        Transform item = Obj("HealthItem").transform;
        // The item rises to -4.2 within 0.6 s. Touching it at x 7 takes health from 3 to the cap
        // of 4 and the score to 160.
        Run("wait 0.6");
        Assert.Equal(-4.2f, item.position.y, 2);
        Teleport(7);
        Run("wait 0.05");
        Assert.Null(Obj("HealthItem"));
        Assert.Equal(4, player.Health);
        Assert.Equal("160", Text("ScoreText"));
        player.UpdateHealth();
        Assert.Equal(4, player.Health);

        // Two head bumps at x 3 release a ShotItem, and taking it raises the shots from 10 to the
        // cap of 11.
        player.Shot = 10;
        Teleport(3);
        for (int i = 0; i < 2; i++) Run("DoJump true", "wait 0.3", "DoJump false", "wait 0.6");
        Transform shotItem = Obj("ShotItem(Clone)").transform;
        Run("wait 0.6");
        Teleport(3, shotItem.position.y);
        Run("wait 0.05");
        Assert.Equal(11, player.Shot);
        Assert.Equal("440", Text("ScoreText"));
        player.UpdateShot();
        Assert.Equal(11, player.Shot);
    }

    [Fact]
    public void CoinCountsAndScores()
    {
        EnterLevel(1);
        Run("UpdateCoin");
        Assert.Equal("1", Text("CoinText"));
        Assert.Equal("50", Text("ScoreText"));
    }

    [Fact]
    public void HeadBumpsTheItemBrickThenItGivesItsItemOnceAndTheBreakableBreaks()
    {
        DemoScene player = EnterLevel(1);
        Transform brick = Obj("Brick").transform;
        SlugMove slug = Object.FindObjectsOfType<SlugMove>().First(s => s.transform.position.y > -3);
        Teleport(3);
        // The loop waits for the frame in which the bump first moves the brick. The player must
        // not be rising at that point.
        Run("DoJump true", "wait 0.1");
        while (brick.position.y == -2.5f) Run("wait 0.02");
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y <= 0);
        Run("DoJump false", "wait 0.1");
        Assert.True(brick.position.y > -2.5f);
        Run("wait 0.2");
        Assert.Equal(-2.5f, brick.position.y, 3);
        Assert.Null(Obj("ShotItem(Clone)"));
        // Two more bumps leave one ShotItem and the NotItem sprite, so the brick gives its item
        // only once.
        for (int i = 0; i < 2; i++) Run("wait 0.5", "DoJump true", "wait 0.3", "DoJump false");
        Assert.Same(brick.GetComponent<BrickScript>().NotItem, brick.GetComponent<SpriteRenderer>().sprite);
        Assert.Single(Engine.Live(), g => g.name == "ShotItem(Clone)");

        Teleport(5);
        // At x 5 the jump breaks the breakable brick. BrickBreak is gone within 0.12 s, the upper
        // slug dies for 250, and the pieces vanish 1.2 s later.
        Run("wait 0.5", "DoJump true");
        while (Obj("Pieces(Clone)") == null) Run("wait 0.02");
        Assert.NotNull(Obj("BrickBreak"));
        Run("wait 0.12");
        Assert.Null(Obj("BrickBreak"));
        Assert.Equal("Dead", slug.GetComponent<Animator>().state);
        Assert.Equal("250", Text("ScoreText"));
        Run("wait 1.2");
        Assert.Null(Obj("Pieces(Clone)"));
    }

    [Fact]
    public void BridgeHidesAfterItsTimeOfContactAndResetsWhenLeft()
    {
        EnterLevel(1);
        GameObject bridge = Obj("Bridge");
        // At x 31 the bridge still holds at 0.9 s and collapses by 1.1 s. Moving to x 28 brings
        // back its collider and its Idle state.
        Teleport(31);
        Run("wait 0.9");
        Assert.True(bridge.GetComponent<EdgeCollider2D>().enabled);
        Run("wait 0.2");
        Assert.False(bridge.GetComponent<EdgeCollider2D>().enabled);
        Assert.Equal("Hiden", bridge.GetComponent<Animator>().state);
        Teleport(28);
        Run("wait 0.05");
        Assert.True(bridge.GetComponent<EdgeCollider2D>().enabled);
        Assert.Equal("Idle", bridge.GetComponent<Animator>().state);
    }

    [Fact]
    public void PlatformCarriesThePlayerAndItsPathGoesBackAndForth()
    {
        DemoScene player = EnterLevel(1);
        Transform platform = Obj("Platform").transform;
        // Standing on the platform parents the player to it, so moving the platform by 1 moves the
        // player from 35 to 36. Leaving the platform clears the parent.
        Teleport(35, -2.8f);
        Run("wait 0.05");
        Assert.Same(platform, player.transform.parent);
        platform.position = platform.position + new Vector3(1, 0);
        Assert.Equal(36f, player.transform.position.x, 2);
        Teleport(20);
        Run("wait 0.05");
        Assert.Null(player.transform.parent);

        PathMove path = platform.GetComponent<PathMove>();
        IEnumerator<Transform> points = path.GetPaths();
        var walked = new List<Transform>();
        for (int i = 0; i < 4 && points.MoveNext(); i++) walked.Add(points.Current);
        Assert.Equal(new[] { path.Points[0], path.Points[1], path.Points[0], path.Points[1] }, walked);
        // With one point, GetPaths keeps yielding that point. With no points, it ends at once.
        path.Points = new[] { path.Points[1] };
        points = path.GetPaths();
        Assert.True(points.MoveNext() && points.MoveNext());
        Assert.Same(path.Points[0], points.Current);
        path.Points = new Transform[0];
        Assert.False(path.GetPaths().MoveNext());
    }
}
