// The scene assets' part, played by the Host: builds the objects that the TitleScreen and Main scenes
// hold, wired as the inspector wires them, with blank placeholders for art and sound.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Each builder is registered by the Host and runs inside Engine.Step, at the end of a frame whose
/// LoadScene took effect, after the old objects were killed; the new behaviours get their Start on
/// the following Step, since Engine calls Start for any behaviour not yet started.
/// </summary>
public static class Scenes
{
    /// <summary>Where the camera rests, behind the player.</summary>
    public static readonly Vector3 CameraRest = new Vector3(0, 0, -10);

    /// <summary>
    /// TitleScreen is build index 0, the scene the Host loads first; with no House or Player in it,
    /// Host.Status prints just the scene name and time.
    /// </summary>
    public static void TitleScreen()
    {
        Obj("Menu").AddComponent<titleScreenHandler>();
        var input = Obj("Input");
        input.AddComponent<MainMenuInputListener>();
        // Host.Send and Host.Scheme act on the first PlayerInput found, which in this scene is
        // this one, so move, interact and menu commands are sent to the Input object.
        input.AddComponent<PlayerInput>();
    }

    public static void MainScene()
    {
        // The prefabs: inactive, so that nothing in them runs; their copies are live.
        var prefabs = Obj("Prefabs").transform;
        // Engine.Each and Engine.Live both skip objects not active in hierarchy, so turning off
        // this parent turns off every prefab under it, while their fields stay set for copying.
        prefabs.gameObject.SetActive(false);

        // UI first, since others use its statics in Start.
        var canvas = Obj("Canvas").transform;
        var oxygen = Obj("Oxygen", canvas).AddComponent<UIOxygen>();
        oxygen.O2Fill = Img(oxygen.transform);
        var fix = Obj("Fix", canvas).AddComponent<UIFix>();
        fix.icon = Img(fix.transform);
        fix.progress = Img(fix.transform);
        // Host.Status reports the repair bar just while progress is enabled, printing fillAmount
        // as a percentage, e.g. 0.5 prints repair 50%.
        fix.icon.enabled = fix.progress.enabled = false;

        // The indicator template sits under the inactive prefabs; Host.Status lists the manager's
        // UIIndicator children by their pointingTo name and text.
        var indicator = Obj("Indicator", prefabs).AddComponent<UIIndicator>();
        indicator.pointer = indicator.gameObject.AddComponent<Image>();
        indicator.textBG = Img(indicator.transform);
        indicator.text = Txt(indicator.textBG.transform);
        // Orange, red, green, yellow and light blue, each with alpha 1 from the Color
        // constructor's default.
        indicator.asteroidColor = new Color(1, .5f, 0);
        indicator.breachColor = new Color(1, 0, 0);
        indicator.roomColor = new Color(0, 1, 0);
        indicator.fireColor = new Color(1, 1, 0);
        indicator.electricColor = new Color(0, .5f, 1);
        var indicators = Obj("Indicators", canvas).AddComponent<UIIndicatorManager>();
        indicators.indicatorPrefab = indicator;

        var popup = Obj("Point gain box", prefabs).AddComponent<PointGainBoxBehavior>();
        popup.sprites = new List<Sprite> { new Sprite(), new Sprite() };
        popup.pic = Img(popup.transform);
        popup.text = Txt(popup.transform);
        popup.group = popup.gameObject.AddComponent<CanvasGroup>();
        popup.transitionRate = .05f;
        var score = Obj("Score", canvas).AddComponent<ScoreManager>();
        score.PointGainBoxPrefab = popup;
        // Host.Status reads the PointGainBoxBehavior children of target and prints each as + and
        // its text.
        score.target = Obj("Popups", canvas).transform;

        var gameOver = Obj("Game over", canvas).AddComponent<UIGameOver>();
        gameOver.animator = gameOver.gameObject.AddComponent<Animator>();
        gameOver.scoreText = Txt(gameOver.transform);
        // In Main this is the titleScreenHandler the Host's click command reaches, so the panel's
        // buttons answer there.
        gameOver.gameObject.AddComponent<titleScreenHandler>();
        // Host.Step raises this alpha by deltaTime / 0.5 = 0.04 a step once gameOver is set, so it
        // reaches 1 after 25 steps (0.5 s); until then Status adds (fading in).
        gameOver.gameObject.AddComponent<CanvasGroup>().alpha = 0;

        // Disasters: a hole and a fire leak oxygen and are used on the Interactable layer.
        var hole = Obj("Hole", prefabs).AddComponent<HoleBehavior>();
        hole.secondsRequired = 3;
        // Leak gives each disaster prefab its layer, oxygen loss, trigger box and prompt, and
        // hands back the prompt for interactTutorial.
        hole.interactTutorial = Leak(hole.gameObject);
        var fire = Obj("Fire", prefabs).AddComponent<FireBehavior>();
        fire.secondsRequired = 3;
        fire.fireSpreadTime = 10;
        fire.interactTutorial = Leak(fire.gameObject);
        var disasters = Obj("Disasters").AddComponent<Disasters>();
        // The two asteroids below are separate prefabs, each carrying the Disaster kind that Rock
        // sets.
        disasters.listOfPrefabs = new[] { hole.gameObject, fire.gameObject };
        disasters.asteroid = Rock("Asteroid", Disaster.HOLE, prefabs);
        disasters.fasteroid = Rock("Fire asteroid", Disaster.FIRE, prefabs);

        // The station: a ladder room with a room above it, a control room and an oxygen room.
        var house = Obj("House").AddComponent<House>();
        // Host.Status prints the current oxygen against this, as oxygen x.x/100.
        house.maxOxygen = 100;
        house.alarmSource = house.gameObject.AddComponent<AudioSource>();
        // roomPrefab is a bedroom under the inactive prefabs, and the same object is the first
        // entry of events.roomDeck below.
        house.roomPrefab = BuildRoom(prefabs, 0, 0, RoomType.BEDROOM, house);
        // Rooms sit on a grid of Room.width by Room.height: the ladder room at the origin, the
        // control room right of it, the oxygen room left of it and a bedroom above the ladder.
        house.rooms = new List<Room>
        {
            BuildRoom(house.transform, 0, 0, RoomType.LADDER, house),
            BuildRoom(house.transform, Room.width, 0, RoomType.CONTROL_ROOM, house),
            BuildRoom(house.transform, -Room.width, 0, RoomType.OXYGEN_ROOM, house),
            BuildRoom(house.transform, 0, Room.height, RoomType.BEDROOM, house)
        };
        // BuildRoom names every room "room", so the scene's rooms are renamed here for
        // Host.Status; room1 is the ladder room at the origin.
        for (int i = 0; i < house.rooms.Count; i++) house.rooms[i].gameObject.name = "room" + (i + 1);

        // The player stands on the floor of room1; the camera follows as its child.
        var p = Obj("Player", null, 0, -5.2f);
        p.tag = "Player";
        var player = p.AddComponent<Player>();
        player.speed = .2f;
        player.rigidbody = p.AddComponent<Rigidbody2D>();
        player.interactHitbox = Box(p, 1, 2, false);
        player.animator = p.AddComponent<Animator>();
        player.spRend = p.AddComponent<SpriteRenderer>();
        player.headLight = Obj("Head light", p.transform).AddComponent<Light2D>();
        // Light2D starts at intensity 1, so it is set to 0 here; Status shows head light just
        // while intensity is above 0.
        player.headLight.intensity = 0;
        player.footsteps = p.AddComponent<AudioSource>();
        player.extinguish = p.AddComponent<AudioSource>();
        player.repair = p.AddComponent<AudioSource>();
        // Host.Status reads this PlayerInput's first device as a Gamepad for rumble; it starts as
        // a plain InputDevice, so rumble shows only after the gamepad command swaps one in.
        player.input = p.AddComponent<PlayerInput>();
        var detector = Obj("Room detector", p.transform);
        detector.AddComponent<PlayerRoomDetector>().player = player;
        // A 0.1 by 0.1 trigger centred on the player, which lies inside a single room's detector
        // box except within 0.05 of a shared edge.
        Box(detector, .1f, .1f);
        var cam = Obj("Main Camera", p.transform, CameraRest.x, CameraRest.y, CameraRest.z);
        // Camera.main looks for a live object with this tag; without it Status would get null from
        // Camera.main.
        cam.tag = "MainCamera";
        var camera = cam.AddComponent<Camera>();
        // Matches the console's originalSize of 10 set in BuildRoom.
        camera.orthographicSize = 10;
        cam.AddComponent<PlayerCamera>().camera = camera;
        // Parented to the camera, the indicators follow the view as the player moves.
        indicators.transform.parent = cam.transform;
        Obj("Stars").AddComponent<StarScaleManager>().baseScale = Vector3.one;

        var events = Obj("Events").AddComponent<EventGenerator>();
        events.house = house;
        events.roomDeck = new List<Room>
        {
            house.roomPrefab,
            BuildRoom(prefabs, 0, 0, RoomType.OXYGEN_ROOM, house),
            BuildRoom(prefabs, 0, 0, RoomType.CONTROL_ROOM, house),
            BuildRoom(prefabs, 0, 0, RoomType.LADDER, house)
        };
        // Stages rise in roomsSpawned (0, 2, 5) while their timers fall (10, 7, 5).
        events.roomDifficultyTimers = new[]
        {
            new RoomDifficulty { roomsSpawned = 0, timer = 10 },
            new RoomDifficulty { roomsSpawned = 2, timer = 7 },
            new RoomDifficulty { roomsSpawned = 5, timer = 5 }
        };
        // The same thresholds 0, 2 and 5, with timers 8, 6, 4, chunk chance from 0.3 to 0.7 and
        // chunk size from 2 to 4.
        events.disasterDifficultyTimers = new[]
        {
            new DisasterDifficulty { roomsSpawned = 0, timer = 8, chanceForChunk = .3f, chunkMaxSize = 2 },
            new DisasterDifficulty { roomsSpawned = 2, timer = 6, chanceForChunk = .5f, chunkMaxSize = 3 },
            new DisasterDifficulty { roomsSpawned = 5, timer = 4, chanceForChunk = .7f, chunkMaxSize = 4 }
        };
    }

    /// <summary>One piece of code for the scene's rooms and the room prefabs alike.</summary>
    static Room BuildRoom(Transform parent, float x, float y, RoomType kind, House house)
    {
        var g = Obj("room", parent, x, y);
        g.layer = LayerMask.NameToLayer("Room");
        var room = g.AddComponent<Room>();
        room.roomType = kind;
        // The room's detector is a trigger over the whole room, while the walls at ±width/2 are
        // solid boxes 0.4 wide.
        room.detectorCollidor = Box(g, Room.width, Room.height);
        room.leftWall = Box(Obj("Left wall", g.transform, -Room.width / 2), .4f, Room.height, false);
        room.rightWall = Box(Obj("Right wall", g.transform, Room.width / 2), .4f, Room.height, false);
        // The blockers are empty markers at the four edge midpoints, left and right at ±width/2,
        // top and bottom at ±height/2.
        room.leftBlocker = Obj("Left blocker", g.transform, -Room.width / 2);
        room.rightBlocker = Obj("Right blocker", g.transform, Room.width / 2);
        room.topBlocker = Obj("Top blocker", g.transform, 0, Room.height / 2);
        room.bottomBlocker = Obj("Bottom blocker", g.transform, 0, -Room.height / 2);
        // Both spots lie on the floor line y -5.2, where the player and console also stand: a hole
        // 4 left and a fire 4 right of centre.
        room.disasterLocations = new[] { Obj("Hole spot", g.transform, -4, -5.2f).transform, Obj("Fire spot", g.transform, 4, -5.2f).transform };
        room.spRend = g.AddComponent<SpriteRenderer>();
        room.audioSource = g.AddComponent<AudioSource>();
        room.impactSound = new AudioClip();
        room.mergeSound = new AudioClip();
        room.roomLight = g.AddComponent<Light2D>();
        room.spotLight = g.AddComponent<Light2D>();
        room.alarmAnimator = g.AddComponent<Animator>();
        // The kind picks the extras: oxygen rooms get a generator tied to house, control rooms a
        // console, ladder rooms a ladder, bedrooms nothing.
        if (kind == RoomType.OXYGEN_ROOM)
        {
            var generator = g.AddComponent<OxygenGenerator>();
            generator.house = house;
            generator.gainPerSecond = 2;
            generator.capIncrease = 50;
        }
        if (kind == RoomType.CONTROL_ROOM)
        {
            var console = Obj("Console", g.transform, 0, -5.2f).AddComponent<CntrlRoomCntrl>();
            console.gameObject.layer = LayerMask.NameToLayer("Interactable");
            console.originalSize = 10;
            console.hitbox = Box(console.gameObject, 2, 2);
            console.interactTutorial = Prompt(console.transform);
            // Host.Status counts the console as glowing when this renderer's property block holds
            // an _OutlineSize above 0.
            var glow = console.gameObject.AddComponent<GlowReactor>();
            glow.outlineWidth = .1f;
            glow.spRend = console.gameObject.AddComponent<SpriteRenderer>();
        }
        if (kind == RoomType.LADDER)
        {
            // The ladder stands on the floor; its trigger reaches the floor of the room above.
            var ladder = Obj("Ladder", g.transform, 4, -Room.height / 2).AddComponent<Ladder>();
            ladder.ladderMoveSpeed = 10;
            // With the ladder at y -height/2, a box height+2 tall shifted up by height/2+1 spans
            // from this floor to 2 above the floor of the room above; its centre sits at x 1.8 of
            // the room.
            Box(ladder.gameObject, 2, Room.height + 2).offset = new Vector2(-2.2f, Room.height / 2 + 1);
            ladder.upTutorial = Prompt(ladder.transform, "up");
            ladder.downTutorial = Prompt(ladder.transform, "down");
        }
        return room;
    }

    static TutorialButton Leak(GameObject disaster)
    {
        disaster.layer = LayerMask.NameToLayer("Interactable");
        disaster.AddComponent<OxygenLeak>().lossPerSecond = 4;
        Box(disaster, 2, 2);
        var prompt = Prompt(disaster.transform);
        prompt.gameObject.SetActive(false);
        return prompt;
    }

    static Asteroid Rock(string name, Disaster type, Transform prefabs)
    {
        var rock = Obj(name, prefabs).AddComponent<Asteroid>();
        rock.speed = 20;
        rock.disasterType = type;
        return rock;
    }

    /// <summary>A prompt, shown in the scene until its Start hides it; a disaster's is left inactive.</summary>
    static TutorialButton Prompt(Transform parent, string name = "interact")
    {
        // Each prompt has its own Animator; Host.Status marks a prompt (gamepad) when its gamepad
        // bool is set.
        var prompt = Obj(name, parent).AddComponent<TutorialButton>();
        prompt.animator = prompt.gameObject.AddComponent<Animator>();
        return prompt;
    }

    /// <summary>
    /// The parent is set before the local position, so x, y and z are relative to the parent, or
    /// world coordinates when there is none.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = true)
    {
        // Triggers by default; walls and the player's hitbox pass false for solid boxes.
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Each image or text gets its own child object, named Image or Text, under the parent.
    /// </summary>
    static Image Img(Transform parent) => Obj("Image", parent).AddComponent<Image>();

    static Text Txt(Transform parent) => Obj("Text", parent).AddComponent<Text>();
}
