/*
 * Tests of the match scene. Each test starts a new game from the menu with the standard map,
 * drives the player's tank with axis and key commands, and advances time with wait. The checks
 * cover positions, tags, printed lines and the scene index. Tanks are found again through their
 * tags or spawn scripts after each wait, because a destroyed tank is replaced by a new object.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// The camera's fixed overview position, compared exactly in the view test.
    /// </summary>
    static readonly Vector3 Overview = new Vector3(10, 15, -1.8f);

    public MatchTests() => Run("click LoadNewGame");

    /// <summary>
    /// Looked up on every use, so after a respawn it returns the new tank.
    /// </summary>
    static Transform PlayerTank => Tagged("Player").Single().transform;

    static Vector3[] Positions(string name) => Engine.Objects.Where(o => o.name == name).Select(o => o.transform.position).ToArray();

    /// <summary>
    /// Allows 0.01 of drift, since movement is accumulated in float frames of 0.02 s.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual} is not {expected}");

    /// <summary>A bullet of the game's own prefab, dropped where it hits the tank at once.</summary>
    static void Shoot(Transform tank) =>
        UnityEngine.Object.Instantiate(One<PlayerTankScript>().BulletPrefab, tank.position, Quaternion.identity);

    [Fact]
    public void AMatchStartsWithTheMapsFlagsTanksAndWallsOnTheField()
    {
        var map = new Save();
        map.MapStandart();
        Assert.Equal(200, Positions("grain(Clone)").Length);
        Assert.Equal(new Vector3(0, 0, 9), Tagged("FlagRed").Single().transform.position);
        Assert.Equal(new Vector3(19, 0, 0), Tagged("FlagBlue").Single().transform.position);
        Assert.Equal(new Vector3(0, 0, 6), PlayerTank.position);
        Assert.Equal(map.TanksEnemy.Select(t => new Vector3(t.CoordX, 0, t.CoordZ)), Tagged("Enemy").Select(o => o.transform.position));
        Assert.Equal(map.TanksAlly.Select(t => new Vector3(t.TankAllyCoordX, 0, t.TankAllyCoordZ)), Tagged("Souz").Select(o => o.transform.position));
        Assert.Equal(map.wallList.Select(w => new Vector3(w.Wall_x, 0, w.Wall_z)), Positions("Wall(Clone)"));
        // Every enemy starts on its own spawn point.
        Assert.All(Session.All<EnemyTankScript>(), e => Assert.Equal(e.PlaceSpawnMySelf.position, e.transform.position));
    }

    [Fact]
    public void ThePlayersTankDrivesTurnsAndFiresAtTheTankAhead()
    {
        var tank = PlayerTank;
        // Pushing Vertical to -1 moves the tank below z 6 and turns it to face -z.
        Run("axis Vertical -1", "axis Vertical 0");
        Assert.True(tank.position.z < 6);
        AssertNear(new Vector3(0, 0, -1), tank.forward);

        // The ally whose spawn point is at z 5 is directly ahead of the tank.
        var ally = Session.All<AllyTankScript>().Single(a => a.PlaceSpawnMySelfAlly.position.z == 5);
        Run("key Space");
        Assert.Single(Tagged("Bullet"));
        // A single 0.02 s frame is enough for the bullet to destroy the ally and vanish itself.
        Run("wait 0.02");
        Assert.True(ally == null);
        Assert.Empty(Tagged("Bullet"));
    }

    /// <summary>
    /// Each row starts the tank 0.1 inside one edge and pushes outward for 0.1 s, i.e. five frames.
    /// It must stop on the edge, e.g. from x 19.9 to 20; the field spans x 0 to 20 and z 0 to 10.
    /// </summary>
    [Theory]
    [InlineData(19.9f, 9, "Horizontal", 1, 20, 9)]
    [InlineData(0.1f, 1, "Horizontal", -1, 0, 1)]
    [InlineData(12, 9.9f, "Vertical", 1, 12, 10)]
    [InlineData(12, 0.1f, "Vertical", -1, 12, 0)]
    public void ThePlayersTankStopsAtTheEdgeOfTheField(float fromX, float fromZ, string axis, int value, float x, float z)
    {
        PlayerTank.position = new Vector3(fromX, 0, fromZ);
        Run($"axis {axis} {value}", "wait 0.1");
        AssertNear(new Vector3(x, 0, z), PlayerTank.position);
    }

    [Fact]
    public void ABulletFliesOnForTenSeconds()
    {
        // Turns the tank to face -x and fires, so the bullet flies off the field.
        Run("axis Horizontal -1", "axis Horizontal 0", "key Space");
        var bullet = Tagged("Bullet").Single().transform;
        // After 9.9 s the bullet has covered more than 95 units, and it is gone by 10.1 s.
        Run("wait 9.9");
        Assert.True(bullet != null && bullet.position.x < -95);
        Run("wait 0.2");
        Assert.True(bullet == null);
        // The match is still running in scene 2.
        Assert.Equal(2, Engine.SceneIndex);
    }

    [Fact]
    public void EnemiesAndAlliesHeadForTheOtherFlagAndFireOnlyAtTheirTargets()
    {
        // For the first 2 s neither side fires.
        string quiet = Run("wait 2");
        Assert.DoesNotContain("Enemy Shoot", quiet);
        Assert.DoesNotContain("Ally shoot", quiet);
        var red = Tagged("FlagRed").Single().transform.position;
        var blue = Tagged("FlagBlue").Single().transform.position;
        // By then every enemy is more than 1.5 units closer to the red flag than its spawn point
        // is, and every ally likewise closer to the blue flag.
        Assert.All(Session.All<EnemyTankScript>(), e => Assert.True((red - e.transform.position).magnitude < (red - e.PlaceSpawnMySelf.position).magnitude - 1.5f));
        Assert.All(Session.All<AllyTankScript>(), a => Assert.True((blue - a.transform.position).magnitude < (blue - a.PlaceSpawnMySelfAlly.position).magnitude - 1.5f));

        string fight = Run("wait 8");
        Assert.Contains("Enemy Shoot", fight);
        Assert.Contains("Ally shoot!", fight);
    }

    /// <summary>
    /// The tank is reached through its spawn script each time, because the destroyed object is
    /// replaced by a new one.
    /// </summary>
    [Theory]
    [InlineData("player")]
    [InlineData("enemy")]
    [InlineData("ally")]
    public void ADestroyedTankComesBackAtItsSpawnPointTwoSecondsLater(string kind)
    {
        Func<Transform> tank = kind switch
        {
            "player" => () => One<GameManagerScript>().PlayerTank.GetComponent<PlaceSpawnPlayerTankScript>().PlayerTank,
            "enemy" => () => Session.All<PlaceSpawnEnemyTankScript>()[0].EnemyTank,
            _ => () => Session.All<PlaceSpawnAllyTankScript>()[0].AllyTank,
        };
        var spawn = tank().position;
        Shoot(tank());
        Run("wait 0.02");
        Assert.True(tank() == null);
        // Still missing at 1.92 s, but back by 2.02 s and within 0.1 of its spawn point.
        Run("wait 1.9");
        Assert.True(tank() == null);
        Run("wait 0.1");
        Assert.True(tank() != null);
        Assert.True((spawn - tank().position).magnitude < 0.1f);
    }

    /// <summary>
    /// The tank is turned toward a flag and fires. At 0, 6 facing +z it hits the red flag at 0, 9,
    /// and blue wins; at 18, 0 facing +x it hits the blue flag at 19, 0, and red wins.
    /// </summary>
    [Theory]
    [InlineData(0, 6, "Vertical", "Blue team win!")]
    [InlineData(18, 0, "Horizontal", "Red team win!")]
    public void ABulletOnAFlagEndsTheMatchWithItsWinner(float x, float z, string axis, string winner)
    {
        PlayerTank.position = new Vector3(x, 0, z);
        Run($"axis {axis} 1", $"axis {axis} 0", "key Space", "wait 0.5");
        Assert.Equal(0, Engine.SceneIndex);
        Assert.Equal(winner, One<TextMesh>().text);
    }

    [Fact]
    public void TheViewFollowsThePlayersTankAndGoesBackToTheOverview()
    {
        var camera = Camera.main.transform;
        var tank = PlayerTank;
        Assert.Same(tank.gameObject, One<NewcameraView>().UnitPlayer);
        // ScriptChangeView switches to following the tank, with the camera kept 10 units above it.
        Run("click ScriptChangeView", "axis Horizontal 1", "wait 0.5");
        Assert.True(tank.position.x > 1);
        Assert.Equal(tank.position + new Vector3(0, 10, 0), camera.position);
        Run("click ScriptChangeView");
        Assert.Equal(Overview, camera.position);

        Run("click ScriptChangeView");
        // The followed tank is destroyed, and within two frames the camera returns to the
        // overview, looking down and toward +z.
        Shoot(tank);
        Run("wait 0.04");
        Assert.Equal(Overview, camera.position);
        AssertNear(new Vector3(0, -0.943f, 0.334f), camera.forward);

        Run("wait 2.1");
        // After the respawn the view follows the new tank.
        Assert.Same(PlayerTank.gameObject, One<NewcameraView>().UnitPlayer);
        Assert.Equal(PlayerTank.position + new Vector3(0, 10, 0), camera.position);
    }

    [Fact]
    public void TheMatchGoesBackToTheMenu()
    {
        Run("click returnToMainMenu");
        Assert.Equal(0, Engine.SceneIndex);
    }
}
