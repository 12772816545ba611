/*
 * Drives the example program as its console would: each test opens a one-row level, feeds commands
 * and checks the one-line status that Show returns. The engine's scene and time are static, so
 * every test opens its level first, and each assertion depends on the frames run before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class, as the engine's state is static and the tests must run in turn.
public class GameTests
{
    /// <summary>
    /// Each command's output replaces the previous one, so only the last status is returned.
    /// </summary>
    static string Play(string level, params string[] commands) =>
        commands.Aggregate(Program.Open(new[] { level }, false), (_, command) => Program.Do(command));

    [Fact]
    public void MenuStartsAndQuits()
    {
        Assert.Equal("scene 0 | screen 800x600 windowed", Play("#E.P#"));
        Assert.StartsWith("scene 1 |", Program.Do("start"));
        Play("#E.P#", "quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EveryFloorTileHasACoinAndAPickupScores()
    {
        // The five floor cells of "#E...P#" get a coin each, and the player, standing on one,
        // picks it up at once: coins 4, score 1.
        Assert.EndsWith("lives 5 | coins 4 | enemies 1 | time 1 | Score\\n1", Play("#E...P#", "start"));
        Assert.EndsWith("lives 5 | coins 3 | enemies 1 | time 1 | Score\\n2", Program.Do("left 6"));
    }

    [Fact]
    public void SixEnemiesSpawnFiveSecondsApart()
    {
        // At 0.02 s a frame, 240 frames are 4.8 s and 20 more pass 5 s, giving a second enemy;
        // 1010 more reach about 25 s and six, and 500 more add none.
        Assert.Contains("enemies 1 ", Play("#E" + new string('.', 40) + "P#", "start", "wait 240"));
        Assert.Contains("enemies 1,1 ", Program.Do("wait 20"));
        Assert.Contains("enemies 1,1,1,1,1,1 ", Program.Do("wait 1010"));
        Assert.Contains("enemies 1,1,1,1,1,1 ", Program.Do("wait 500"));
    }

    [Fact]
    public void AnEnemysTouchCostsALifeAndSendsItToTheOrigin()
    {
        Assert.Contains("lives 4 ", Play("#E..P#", "start", "wait 120"));
        Assert.True(Object.FindObjectsOfType<Enemy>()[0].transform.position.x < 0.3f);
    }

    [Fact]
    public void FourTouchesLoseTheGame()
    {
        Assert.Contains("lives 1 ", Play("#E..P#", "start", "wait 350"));
        Assert.EndsWith("lives 0 | coins 3 | enemies 1,1 | time 0 | Score\\n1 | GAME OVER\\nYOU LOSE!", Program.Do("wait 30"));
    }

    [Fact]
    public void GatheringEveryCoinWinsTheGame()
    {
        Assert.EndsWith("coins 0 | enemies 1 | time 0 | Score\\n3 | GAME OVER\\nYOU Win!", Play("#E.P#", "start", "left 15"));
    }

    [Fact]
    public void EscapeReturnsToTheMenuAndANewGameStartsAfresh()
    {
        Assert.StartsWith("scene 0", Play("#E.P#", "start", "left 15", "esc"));
        Assert.EndsWith("lives 5 | coins 2 | enemies 1 | time 1 | Score\\n1", Program.Do("start"));
    }

    [Fact]
    public void ThePlayerMovesTurnsAndIsHeldByAWall()
    {
        Assert.Contains("player 3,0 rot 180 speed 10 ", Play("E#.P#", "start", "right 5"));
        Assert.Contains("player 2.6,0 rot 0 speed 10 ", Program.Do("left 3"));
    }

    [Fact]
    public void TheGridControllerStepsAndIsHeldByAWall()
    {
        Program.Open(new[] { "E#.P#" }, true);
        Program.Do("start");
        Assert.Contains("player 3,0 ", Program.Do("right 10"));
        Program.Do("left 1");
        Assert.Contains("player 2,0 ", Program.Do("wait 10"));
    }

    [Fact]
    public void AnEnemysSpriteFacesItsWay()
    {
        // In "#P.E#" the enemy starts at the origin, right of the player, so its sprite's x scale
        // turns to -1 as it heads left.
        Assert.Contains("enemies -1 ", Play("#P.E#", "start", "wait 5"));
    }
}
