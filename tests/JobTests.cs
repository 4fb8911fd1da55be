/*
 * Plays the game end to end through the shared Host, one test per player-facing behaviour, and
 * asserts on the state of scene objects afterwards. Most tests begin with StartGame, which seeds
 * Random, enters Main and by default switches the EventGenerator off, so only the test's own
 * commands cause disasters, rooms and meteors. Time passes only through wait commands, so each
 * expected position, oxygen level or score follows from the seconds waited. Debug keys and direct
 * calls such as AddDisaster or Kill set up each situation without waiting on the timeline.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>One test a job of shared/jobs.md, in its order.</summary>
public class JobTests : Play
{
    [Fact]
    public void TitleScreenStartsTheGameAndEndReloadsTheTitle()
    {
        // Interact on the title screen and a startGame click from another Host both report a Main
        // status.
        Assert.StartsWith("Main", Run("interact"));
        Assert.StartsWith("Main", new Host().Run("click startGame"));
        var title = new Host();
        var menu = Find<titleScreenHandler>();
        // The handler found after EndGame is a different object, so the title scene is loaded anew
        // rather than kept.
        Assert.StartsWith("TitleScreen", title.Run("click EndGame"));
        Assert.NotSame(menu, Find<titleScreenHandler>());
    }

    [Fact]
    public void WalkMovesBySpeedEachFixedStepFacingTheWayWalked()
    {
        StartGame();
        float x = Player.transform.position.x;
        Run("move 1 0", "wait 0.1");
        // Five 0.02 s fixed steps fit in 0.1 s, each moving the player by speed, hence x + 5 ×
        // speed to three decimals.
        Assert.Equal(x + 5 * Player.speed, Player.transform.position.x, 3);
        // Facing is kept by flipping the sprite's x scale: −1 after walking right, 1 after walking
        // left.
        Assert.Equal(-1, Player.spRend.transform.localScale.x);
        Assert.True(Player.footsteps.isPlaying);
        Assert.True(Player.animator.GetBool("walking"));
        Run("move -1 0");
        Assert.Equal(1, Player.spRend.transform.localScale.x);
        // With lockX set, the held move input moves nothing and the footsteps stop.
        Player.lockX = true;
        x = Player.transform.position.x;
        Wait(0.1f);
        Assert.Equal(x, Player.transform.position.x);
        Assert.False(Player.footsteps.isPlaying);
    }

    [Fact]
    public void LadderClimbsToTheFloorAboveAndBack()
    {
        StartGame();
        var ladder = Find<Ladder>();
        Assert.False(ladder.upTutorial.gameObject.activeSelf);
        // 2.2 left of the ladder's x shows the up prompt only.
        WalkTo(ladder.transform.position.x - 2.2f);
        Assert.True(ladder.upTutorial.gameObject.activeSelf);
        Assert.False(ladder.downTutorial.gameObject.activeSelf);
        // Each 1.6 s climb ends at a set offset from the ladder: 14.4 + 2 above it in room4, 2
        // above it back in room1.
        Run("move 0 1", "wait 1.6");
        Assert.Equal(ladder.transform.position.y + 14.4f + 2, Player.transform.position.y, 3);
        Assert.Equal("room4", Player.currRoom.gameObject.name);
        Run("move 0 -1", "wait 1.6");
        Assert.Equal(ladder.transform.position.y + 2, Player.transform.position.y, 3);
        Assert.Equal("room1", Player.currRoom.gameObject.name);
    }

    [Fact]
    public void CurrentRoomIsTheLastEnteredAndLitByHeadLightWhenBroken()
    {
        StartGame();
        Assert.Equal("room1", Player.currRoom.gameObject.name);
        // x = 10 lies in room2; the head light stays at 0 while the current room is intact.
        WalkTo(10);
        Assert.Equal("room2", Player.currRoom.gameObject.name);
        Assert.Equal(0, Player.headLight.intensity);
        RoomNamed("room2").AddDisaster(Disaster.FIRE);
        // One 0.02 s step lets the room's broken state reach the head light.
        Wait(0.02f);
        Assert.Equal(1, Player.headLight.intensity);
        WalkTo(5);
        Assert.Equal("room1", Player.currRoom.gameObject.name);
        Assert.Equal(0, Player.headLight.intensity);
    }

    [Fact]
    public void HoldingInteractOnAHoleRepairsTheRoom()
    {
        StartGame();
        var room = RoomNamed("room2");
        // Single also asserts that room2 holds exactly one console.
        var console = room.GetComponentsInChildren<CntrlRoomCntrl>().Single();
        room.AddDisaster(Disaster.HOLE);
        Wait(0.02f);
        // A broken room disables its console's hitbox until it is repaired.
        Assert.False(console.hitbox.enabled);
        WalkTo(room.disasterLocations[0].position.x);
        // After 1 s of holding, the fix bar shows; 2 s more completes the 3 s repair, restoring
        // light, alarm, console and movement, and scoring 5.
        Run("interact", "wait 1");
        Assert.True(Find<UIFix>().progress.enabled);
        Wait(2);
        Assert.Null(Find<HoleBehavior>());
        Assert.False(room.broken);
        Assert.Equal(1, room.roomLight.intensity);
        Assert.False(room.alarmAnimator.GetBool("alarm"));
        Assert.True(console.hitbox.enabled);
        Assert.Equal(5, Find<ScoreManager>().score);
        Assert.False(Find<UIFix>().progress.enabled);
        Assert.False(Player.lockX);
    }

    [Fact]
    public void HoldingInteractOnAFirePutsItOut()
    {
        StartGame();
        var room = RoomNamed("room1");
        room.AddDisaster(Disaster.FIRE);
        WalkTo(room.disasterLocations[1].position.x);
        // A fire takes the same 3 s hold but scores 2.
        Run("interact", "wait 3");
        Assert.Null(Find<FireBehavior>());
        Assert.False(room.broken);
        Assert.Equal(2, Find<ScoreManager>().score);
    }

    [Fact]
    public void ConsoleZoomsOutWhileHeldWithThePlayerLocked()
    {
        StartGame();
        WalkTo(Find<CntrlRoomCntrl>().transform.position.x);
        Run("interact", "wait 0.3");
        // Holding interact at the console widens the camera from 10 to 40 and locks both axes;
        // release undoes both within 0.3 s.
        Assert.Equal(40, Camera.main.orthographicSize);
        Assert.True(Player.lockX && Player.lockY);
        Run("release", "wait 0.3");
        Assert.Equal(10, Camera.main.orthographicSize);
        Assert.False(Player.lockX);
    }

    /// <summary>A room's blockers, indexed by Direction.</summary>
    static GameObject[] Sides(Room room) => new[] { room.leftBlocker, room.rightBlocker, room.topBlocker, room.bottomBlocker };

    [Fact]
    public void AddedRoomFliesInAndDocksBesideItsHost()
    {
        StartGame();
        Run("key add room");
        var room = House.rooms.Last();
        // The new room starts with no neighbours while it flies in; one second later it has
        // docked.
        Assert.All(room.neighbors, n => Assert.Null(n));
        Wait(1);
        Assert.Contains(room.neighbors, n => n != null);
        // For each Direction d, a side with a neighbour hides its blocker (and, for left and
        // right, its wall collider); an empty side keeps them.
        for (int d = 0; d < 4; d++)
        {
            var n = room.neighbors[d];
            Assert.Equal(n == null, Sides(room)[d].activeSelf);
            if (d < 2) Assert.Equal(n == null, (d == 0 ? room.leftWall : room.rightWall).enabled);
            if (!n) continue;
            // d ^ 1 flips 0↔1 and 2↔3, the opposite side, so the neighbour must link back and open
            // its facing side one Room.width away.
            Assert.Same(room, n.neighbors[d ^ 1]);
            Assert.False(Sides(n)[d ^ 1].activeSelf);
            Assert.Equal(Room.width, (n.transform.position - room.transform.position).magnitude, 3);
        }
        // With the timeline off, the added room is the only source of this score of 10.
        Assert.Equal(10, Find<ScoreManager>().score);
    }

    [Fact]
    public void MeteorBreaksTheRoomItFliesAt()
    {
        StartGame();
        // The target is marked broken at launch; only once the HoleBehavior exists is the meteor
        // gone and the room dark and alarmed.
        Run("key asteroid", "wait 0.02");
        var rock = Find<Asteroid>();
        var room = rock.destRoom;
        Assert.True(room.broken);
        Assert.Contains(room.neighbors, n => n != null);
        Until(() => Find<HoleBehavior>());
        Assert.Null(Find<Asteroid>());
        Assert.Same(room, Find<HoleBehavior>().room);
        Assert.Equal(0, room.roomLight.intensity);
        Assert.True(room.alarmAnimator.GetBool("alarm"));
    }

    [Fact]
    public void EventTimelineOpensWithHolesAndARoom()
    {
        StartGame(quiet: false);
        // Times count from StartGame's extra 0.02 s: no meteor by about 3.9 s, a hole meteor by
        // 4.1 s.
        Wait(3.9f);
        Assert.Null(Find<Asteroid>());
        Wait(0.2f);
        Assert.Equal(Disaster.HOLE, Find<Asteroid>().disasterType);
        // By about 12.1 s another meteor flies while the four starting rooms remain; by 16.1 s
        // room index 4 is an OXYGEN_ROOM.
        Wait(8);
        Assert.NotNull(Find<Asteroid>());
        Assert.Equal(4, House.rooms.Count);
        Wait(4);
        Assert.Equal(RoomType.OXYGEN_ROOM, House.rooms[4].roomType);
        Wait(4);
        Assert.NotNull(Find<Asteroid>());
    }

    [Fact]
    public void HolesDrainOxygenUntilThePlayerDies()
    {
        StartGame();
        var house = House;
        Assert.Equal(150, house.oxygen);
        foreach (string name in new[] { "room1", "room2", "room4" }) RoomNamed(name).AddDisaster(Disaster.HOLE);
        Wait(2);
        // Two seconds after three rooms are holed, oxygen must be 150 − 2 × (3 × 4 − 2) = 130 to
        // the nearest unit.
        Assert.Equal(150 - 2 * (3 * 4 - 2), house.oxygen, 0);
        Assert.Equal(house.oxygen / house.maxOxygen, Find<UIOxygen>().O2Fill.fillAmount, 3);
        Assert.False(house.alarmSource.isPlaying);
        // The alarm starts only once oxygen is down to 75, half the starting 150; the player dies
        // at 0.
        Until(() => house.oxygen <= 75);
        Assert.True(house.alarmSource.isPlaying);
        Assert.False(Player.dead);
        Until(() => house.oxygen <= 0);
        Assert.True(Player.dead);
    }

    [Fact]
    public void ScorePopupFadesDriftsUpAndGoes()
    {
        StartGame();
        var score = Find<ScoreManager>();
        // A hole repair spawns one popup showing 5 with sprites[1]; by 0.1 s it is part faded and
        // higher, and by 0.5 s it is destroyed.
        score.addScore(ScoreType.REPAIR_HOLE);
        var popup = score.target.GetComponentsInChildren<PointGainBoxBehavior>().Single();
        Assert.Equal("5", popup.text.text);
        Assert.Same(popup.sprites[1], popup.pic.sprite);
        float y = popup.transform.position.y;
        Wait(0.1f);
        Assert.InRange(popup.group.alpha, 0.01f, 0.99f);
        Assert.True(popup.transform.position.y > y);
        Wait(0.4f);
        Assert.False(popup);
    }

    [Fact]
    public void GameOverPanelShowsTheScoreThenInteractRestarts()
    {
        StartGame();
        var player = Player;
        player.Kill();
        // The panel shows within 1.1 s of death with a score of 0; 0.5 s later interact restarts
        // Main with a new, living Player.
        Wait(1.1f);
        var panel = Find<UIGameOver>();
        Assert.True(panel.animator.GetBool("gameOver"));
        Assert.Equal("0", panel.scoreText.text);
        Wait(0.5f);
        Assert.StartsWith("Main", Run("interact"));
        Assert.NotSame(player, Player);
        Assert.False(Player.dead);
    }

    [Fact]
    public void IndicatorsPointAtMeteorsAndBreaches()
    {
        StartGame();
        // After 0.04 s the indicator tracks the meteor: asteroid colour, rounded distance as text,
        // z rotation from MyUtils.VectorToDegrees of the offset.
        Run("key asteroid", "wait 0.04");
        var rock = Find<Asteroid>();
        var indicator = Find<UIIndicator>();
        Assert.Same(rock.transform, indicator.pointingTo);
        Assert.Equal(indicator.asteroidColor, indicator.pointer.color);
        Vector2 toRock = (Vector2)rock.transform.position - (Vector2)indicator.transform.position;
        Assert.Equal(Mathf.RoundToInt(toRock.magnitude).ToString(), indicator.text.text);
        Assert.Equal(MyUtils.VectorToDegrees(toRock), indicator.transform.localEulerAngles.z, 3);
        // After impact that indicator is destroyed, and the next one points at the breach in
        // breachColor.
        Until(() => Find<HoleBehavior>());
        Wait(0.04f);
        Assert.False(indicator);
        Assert.Equal(indicator.breachColor, Find<UIIndicator>().pointer.color);
    }

    [Fact]
    public void CameraShakesOnImpactAndZoomsOutAfterDeath()
    {
        StartGame();
        var camera = Camera.main;
        Wait(1);
        // Rest is read after 1 s; the impact shakes the camera, and 1 s later it is exactly back
        // at rest.
        Vector3 rest = camera.transform.localPosition;
        Run("key asteroid");
        Until(() => Find<HoleBehavior>());
        Wait(0.04f);
        Assert.NotEqual(rest, camera.transform.localPosition);
        Wait(1);
        Assert.Equal(rest, camera.transform.localPosition);
        Player.Kill();
        // Seven seconds after death the camera size is 25 and the star field scale 2.5, each to
        // one decimal.
        Wait(7);
        Assert.Equal(25, camera.orthographicSize, 1);
        Assert.Equal(2.5f, Find<StarScaleManager>().transform.localScale.x, 1);
    }

    [Fact]
    public void ConsoleGlowsWhileThePlayerStandsAtIt()
    {
        StartGame();
        var glow = Find<GlowReactor>();
        // One block is reused; GetPropertyBlock refills it from the renderer before each read.
        var block = new MaterialPropertyBlock();
        WalkTo(glow.transform.position.x);
        glow.spRend.GetPropertyBlock(block);
        Assert.Equal(glow.outlineWidth, block.GetFloat("_OutlineSize"));
        WalkTo(5);
        glow.spRend.GetPropertyBlock(block);
        Assert.Equal(0, block.GetFloat("_OutlineSize"));
    }

    [Fact]
    public void GamepadRumblesOnImpactAndShowsItsPrompts()
    {
        StartGame();
        // The gamepad command makes the player's first device a Gamepad; impact rumbles it at low
        // frequency 0.4, and high frequency stops within 0.5 s.
        Run("gamepad", "key asteroid");
        var pad = (Gamepad)Player.input.devices[0];
        Until(() => pad.highFrequency > 0);
        Assert.Equal(.4f, pad.lowFrequency);
        Wait(0.5f);
        Assert.Equal(0, pad.highFrequency);
        var ladder = Find<Ladder>();
        WalkTo(ladder.transform.position.x - 2.2f);
        Assert.True(ladder.upTutorial.animator.GetBool("gamepad"));
    }

    [Fact]
    public void DebugKeysAddARoomAndLaunchABreachMeteor()
    {
        StartGame();
        // The room key adds a fifth room at once, and the asteroid key launches a HOLE meteor.
        Run("key add room");
        Assert.Equal(5, House.rooms.Count);
        Run("key asteroid", "wait 0.02");
        Assert.Equal(Disaster.HOLE, Find<Asteroid>().disasterType);
        // Pressed again while rooms still fly in: each docks on a spot of its own on the grid.
        Run("key add room", "key add room", "key add room", "wait 1");
        // Each centre divided by Room.width must be whole, and no two rooms may share a grid cell.
        var spots = House.rooms.Select(r => (Vector2)r.transform.position / Room.width).ToList();
        Assert.All(spots, s => Assert.True(s == new Vector2(Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y))));
        Assert.Equal(spots.Count, spots.Select(s => (Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y))).Distinct().Count());
    }
}
