/*
 * Checks the edge cases and chance branches under the player-facing flows: a refused ladder, kept
 * repair progress, console shutdown, meteor targeting, oxygen capacity, room arrival times, and
 * random disaster and fire rolls. Random outcomes are pinned by calling Random.InitState just
 * before the roll a test watches, so that seed fixes which branch is taken.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Counts the FireBehaviors anywhere under a room; summed over rooms to count fires.
    /// </summary>
    static int Burning(Room room) => room.GetComponentsInChildren<FireBehavior>().Length;

    [Fact]
    public void LadderIsRefusedWhereNoRoomLiesAbove()
    {
        StartGame();
        var ladder = Find<Ladder>();
        WalkTo(ladder.transform.position.x - 2.2f);
        // A second up press from room4 neither moves the player nor shows either prompt.
        Run("move 0 1", "wait 1.6", "move 0 1", "wait 0.5");
        Assert.Equal(ladder.transform.position.y + 14.4f + 2, Player.transform.position.y, 3);
        Assert.False(ladder.upTutorial.gameObject.activeSelf);
        Assert.False(ladder.downTutorial.gameObject.activeSelf);
    }

    [Fact]
    public void RepairReleasedEarlyKeepsItsProgress()
    {
        StartGame();
        var room = RoomNamed("room1");
        room.AddDisaster(Disaster.HOLE);
        WalkTo(room.disasterLocations[0].position.x);
        // Releasing after 1 s of the 3 s repair keeps about a third (.33 to .35 allows a step's
        // slack), hides the bar and unlocks movement; 2 s more finish it.
        Run("interact", "wait 1", "release", "wait 1");
        var hole = Find<HoleBehavior>();
        Assert.InRange(hole.repairProgress, .33f, .35f);
        Assert.False(Find<UIFix>().progress.enabled);
        Assert.False(Player.lockX);
        Run("interact", "wait 2");
        Assert.False(hole);
        Assert.Equal(5, Find<ScoreManager>().score);
    }

    [Fact]
    public void ConsoleStopsAndCannotBeUsedInABrokenRoom()
    {
        StartGame();
        WalkTo(Find<CntrlRoomCntrl>().transform.position.x);
        // Breaking room2 while the console is held drops the zoom back to 10 and unlocks the
        // player; pressing again in the broken room does nothing.
        Run("interact", "wait 0.3");
        RoomNamed("room2").AddDisaster(Disaster.FIRE);
        Wait(0.3f);
        Assert.Equal(10, Camera.main.orthographicSize);
        Assert.False(Player.lockX);
        Run("release", "interact", "wait 0.3");
        Assert.Equal(10, Camera.main.orthographicSize);
    }

    [Fact]
    public void MeteorsTargetOnlyIntactLinkedRooms()
    {
        StartGame();
        foreach (string name in new[] { "room1", "room2", "room3" }) RoomNamed(name).AddDisaster(Disaster.HOLE);
        // With room1 to room3 holed and the new room still flying in, room4 must be the target.
        Run("key add room", "key asteroid", "wait 0.02");
        Assert.Same(RoomNamed("room4"), Find<Asteroid>().destRoom);
    }

    [Fact]
    public void BrokenOxygenGeneratorLosesCapacityAndRefillsOnceRepaired()
    {
        StartGame();
        var house = House;
        var room = RoomNamed("room3");
        room.AddDisaster(Disaster.HOLE);
        // A hole in room3 drops capacity and oxygen from 150 to 100; once repaired, capacity
        // returns to 150 and oxygen refills by about 2 per second until the alarm stops at half.
        Assert.Equal(100, house.maxOxygen);
        Assert.Equal(100, house.oxygen);
        Until(() => house.alarmSource.isPlaying, 15);
        Assert.True(house.oxygen <= 50);
        WalkTo(room.disasterLocations[0].position.x);
        Run("interact", "wait 3", "release");
        Assert.Equal(150, house.maxOxygen);
        float oxygen = house.oxygen;
        Wait(1);
        Assert.Equal(oxygen + 2, house.oxygen, 1);
        Until(() => !house.alarmSource.isPlaying, 30);
        Assert.Equal(.5f, house.oxygen / house.maxOxygen, 2);
    }

    [Fact]
    public void RoomsComeFasterOnceTheTableSwitchesAtTwoRooms()
    {
        StartGame(quiet: false);
        var arrivals = new List<float>();
        // Level times at which the sixth, seventh and eighth rooms arrive must be 10 s, then 7 s,
        // apart.
        for (int rooms = 6; rooms <= 8; rooms++)
        {
            Until(() => House.rooms.Count == rooms, 40);
            arrivals.Add(Time.timeSinceLevelLoad);
        }
        Assert.Equal(10, arrivals[1] - arrivals[0], 1);
        Assert.Equal(7, arrivals[2] - arrivals[1], 1);
    }

    [Fact]
    public void DisasterWavesBurstOnlyByChance()
    {
        StartGame(quiet: false);
        Wait(31.9f);
        int broken = House.rooms.Count(r => r.broken);
        // Reseeding just before the roll at about 32 s fixes the draw, so exactly one more room
        // breaks.
        Random.InitState(1);
        Wait(0.2f);
        Assert.Equal(broken + 1, House.rooms.Count(r => r.broken));
    }

    [Fact]
    public void FireSpreadsToIntactNeighboursByChanceEachSpreadTime()
    {
        StartGame();
        var room = RoomNamed("room1");
        room.AddDisaster(Disaster.FIRE);
        Wait(9.9f);
        Assert.Equal(1, House.rooms.Sum(Burning));
        // Only the first fire burns until about 10 s; the reseeded roll then spreads it to one or
        // two of room1's neighbours.
        Random.InitState(2);
        Wait(0.2f);
        Assert.InRange(room.neighbors.Where(n => n).Sum(Burning), 1, 2);
    }

    [Fact]
    public void GameOverTakesInteractAndOtherOnlyOnceThePanelIsShown()
    {
        StartGame();
        var player = Player;
        player.Kill();
        Wait(1.2f);
        // 1.2 s after death both inputs are ignored; by 1.7 s, other returns to TitleScreen.
        Run("interact", "other");
        Assert.Same(player, Player);
        Wait(0.5f);
        Assert.StartsWith("TitleScreen", Run("other"));
    }

    [Fact]
    public void GameOverButtonsRestartOrEndAndMenuLeavesAnyTime()
    {
        StartGame();
        var player = Player;
        player.Kill();
        Wait(2);
        // RestartBtn reloads Main with a new Player, EndBtn leads to the title, and menu leaves a
        // running game.
        Assert.StartsWith("Main", Run("click RestartBtn"));
        Assert.NotSame(player, Player);
        Assert.StartsWith("TitleScreen", Run("click EndBtn"));
        StartGame();
        Assert.StartsWith("TitleScreen", Run("menu"));
    }
}
