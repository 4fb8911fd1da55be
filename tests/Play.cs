using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine stand-in is one static world, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the Host as a player types it.</summary>
public abstract class Play
{
    protected readonly Host host = new Host();

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static Player Player => Find<Player>();
    protected static House House => Find<House>();
    protected static Room RoomNamed(string name) => House.rooms.Single(r => r.gameObject.name == name);

    /// <summary>From the title into Main with a seeded Random; quiet keeps the event timeline from starting.</summary>
    protected void StartGame(bool quiet = true, int seed = 1)
    {
        // Statics outlive scenes, as in Unity; each test plays as a fresh run of the program would.
        CntrlRoomCntrl.somethingZooming = false;
        Ladder.playerOnLadder = false;
        Random.InitState(seed);
        Run("interact");
        if (quiet) Find<EventGenerator>().gameObject.SetActive(false);
        Run("wait 0.02");
    }

    protected string Run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands) status = host.Run(command);
        return status;
    }

    protected string Wait(float seconds) => Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));

    /// <summary>Walks to x: the move step itself is taken after that frame's fixed step, the stop's before it.</summary>
    protected void WalkTo(float x)
    {
        float dx = x - Player.transform.position.x;
        int steps = Mathf.RoundToInt(Math.Abs(dx) / Player.speed);
        Run(dx > 0 ? "move 1 0" : "move -1 0");
        if (steps > 1) Wait((steps - 1) * Time.fixedDeltaTime);
        Run("move 0 0");
    }

    /// <summary>Steps the loop until the condition holds, failing after the seconds given.</summary>
    protected void Until(Func<bool> condition, float seconds = 10)
    {
        for (float t = 0; !condition(); t += Time.fixedDeltaTime)
        {
            Assert.True(t < seconds, "timed out");
            Run("wait 0.02");
        }
    }
}
