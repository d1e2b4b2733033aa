/*
 * Checks two level 1 hazards. A trap costs the player one of three health. The thrower slug throws
 * a shot that flies the way it faces, throws another after about a second, and its shots hurt the
 * player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : GameTest
{
    [Fact]
    public void TrapDealsOneDamage()
    {
        EnterLevel(1);
        DemoScene player = Teleport(30);
        Run("wait 0.1");
        Assert.Equal(2, player.Health);
    }

    [Fact]
    public void ThrowerSlugThrowsOncePerSecondTheWayItFacesAndHurts()
    {
        EnterLevel(1);
        SlugMove thrower = Object.FindObjectsOfType<SlugMove>().First(s => s.name == "SlugThrower");
        DemoScene player = Teleport(thrower.transform.position.x - 2);
        Run("wait 0.05");
        ShortScript shot = Find<ShortScript>();
        // A negative x scale expects a shot speed of +3, any other scale -3.
        float facing = thrower.transform.localScale.x < 0 ? 1 : -1;
        Assert.Equal(3 * facing, shot.GetComponent<Rigidbody2D>().velocity.x);
        Run("wait 1.1");
        Assert.Equal(2, Object.FindObjectsOfType<ShortScript>().Length);
        Run("wait 2");
        Assert.True(player.Health < 3);
    }
}
