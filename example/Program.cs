// The start: it does the engine's part. It builds the Menu and Game scenes as their Unity scenes
// hold them, with placeholder sprites, loads Menu, then runs the frames and feeds the input that a
// device would, from the commands in the file named as its argument or on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CustomCode;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Launch runs first, so the menu exists before any command; lines are then applied through Run
    /// until the reader returns null at end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Launch();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        for (string line = input.ReadLine(); line != null; line = input.ReadLine())
            Run(line);
    }

    /// <summary>
    /// LoadScene only marks Menu as pending. The first Frame, with no objects after Reset, builds
    /// Menu and calls its Awakes at its end; the second runs Start and the first Update of the
    /// menu's scripts.
    /// </summary>
    public static void Launch()
    {
        Engine.Reset();
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Game"] = BuildGame;
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Text after '#' is dropped and runs of spaces collapse, so a blank or comment-only line
        // does nothing.
        string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // Find sees only active objects; tap or touch on a missing or inactive name breaks out of
        // the switch into the '?' echo.
        GameObject o = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "tap":
                if (o == null) break;
                // The click lasts one frame, because Frame clears Input.click at its end.
                Input.mousePosition = Camera.main.WorldToScreenPoint(o.transform.position);
                Input.click = true;
                Engine.Frame();
                return;
            case "touch":
                if (o == null) break;
                // The last two words are an offset in world units from the object: 'touch Joystick
                // 0.5 0' puts the finger half a unit right of the joystick. No frame runs, and the
                // touch stays until lift.
                Vector3 finger = o.transform.position + new Vector3(Number(w[2]), Number(w[3]), 0);
                Input.touches.Add(new Touch { position = Camera.main.WorldToScreenPoint(finger) });
                return;
            case "lift": Input.touches.Clear(); return;
            // A held key stays in Input.held across frames until release, while a press lasts one
            // frame because Frame clears Input.pressed.
            case "hold": Input.held.Add(Enum.Parse<KeyCode>(w[1])); return;
            case "release": Input.held.Remove(Enum.Parse<KeyCode>(w[1])); return;
            case "press":
                Input.pressed.Add(Enum.Parse<KeyCode>(w[1]));
                Engine.Frame();
                return;
            // Run rounds seconds over the 0.02 step to whole frames, so 'wait 1' runs 50 frames.
            case "wait": Engine.Run(Number(w[1])); return;
            case "pause": Engine.Send("OnApplicationPause", true); return;
            case "resume": Engine.Send("OnApplicationPause", false); return;
            case "unfocus": Engine.Send("OnApplicationFocus", false); return;
            case "rotate":
                // The frame lets scripts that poll Screen.orientation in Update see the change.
                Screen.orientation = Enum.Parse<ScreenOrientation>(w[1]);
                Engine.Frame();
                return;
            case "show": Show(); return;
        }
        Console.WriteLine("? " + line);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Labels print in creation order and only for active objects. The match lines need AI, Game
    /// and the puck, which only BuildGame makes.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        foreach (GameObject o in Engine.objects.Where(o => o.activeSelf && o.GetComponent<MLabel>() != null))
            Console.WriteLine(o.name + ": " + o.GetComponent<MLabel>().text);
        MApplication app = MApplication.instance;
        Console.WriteLine("mode " + (app.mod ? "classic" : "endless") + ", flag " + Name(app.flag) + ", arena " + Name(app.arena) + ", board " + Name(app.bort));
        if (Engine.scene != "Game")
            return;
        AI ai = AI.inst;
        Console.WriteLine("score " + ai.game.goal + ":" + ai.game.goalEnemy + ", clock " + ai.game.clock.text + ", gameGo " + ai.game.gameGo);
        Console.WriteLine("puck held by " + Name(WasherControl.inst.keeper) + ", controlled " + Name(ai.controller.playableHuman) +
            ", attacker " + Name(ai.enemyAttacker) + ", puck at " + WasherControl.washer.position);
    }

    /// <summary>
    /// The null test uses UnityEngine.Object's operator, so a destroyed object prints as none.
    /// </summary>
    static string Name(UnityEngine.Object o) => o == null ? "none" : o is Component c ? c.gameObject.name : o.name;

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to it: under the camera at
    /// (0, 0, -10), (-1.6, -3.4) lands at (-1.6, -3.4, -10).
    /// </summary>
    static GameObject Make(string name, float x, float y, string sprite = null, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0);
        if (sprite != null)
            o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Reads xy as x, y pairs and names each point by index: Points("Goal", 0, -13, 0, 13) gives
    /// Goal0 at (0, -13) and Goal1 at (0, 13). An odd last value is ignored.
    /// </summary>
    static Transform[] Points(string name, params float[] xy) =>
        Enumerable.Range(0, xy.Length / 2).Select(i => Make(name + i, xy[2 * i], xy[2 * i + 1]).transform).ToArray();

    static MLabel Label(string name) => Make(name, 0, 0).AddComponent<MLabel>();

    static void Sound(string name) => Make(name, 0, 0).AddComponent<AudioSource>().gameObject.AddComponent<MSound>();

    static GameObject Common()
    {
        GameObject camera = Make("Main Camera", 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // Every scene makes an MApplication. Menu's own was kept across the load, so the Game
        // scene's copy destroys itself in Awake and the menu's choices survive.
        Make("MApplication", 0, 0).AddComponent<MApplication>();
        return camera;
    }

    static void BuildMenu()
    {
        Common();
        Sound("Sound");
        Label("TextMode1");
        Label("TextMode2");
        Label("TextStart");
        BottonMod classic = Make("Classic", -1.3f, 3, "classic").AddComponent<BottonMod>();
        BottonMod endless = Make("Endless", 1.3f, 3, "endless").AddComponent<BottonMod>();
        // Each button's mod is the other button's renderer, so disabling classic.mod turns off the
        // Endless renderer.
        classic.SelectMod = true;
        classic.mod = endless.GetComponent<SpriteRenderer>();
        endless.mod = classic.GetComponent<SpriteRenderer>();
        classic.mod.enabled = false;
        classic.click = Box(classic.gameObject, 2.4f, 1);
        endless.click = Box(endless.gameObject, 2.4f, 1);

        Transform frameFlag = Make("FrameFlag", -2.1f, 1, "frame").transform;
        // Flag i sits at x = 1.4i - 3.5, giving -2.1, -0.7, 0.7 and 2.1. FrameFlag at -2.1
        // therefore starts over Flag1, whose sprite every flag gets as isFlagStand.
        ButtomFlag[] flags = Enumerable.Range(1, 4).Select(i => Make("Flag" + i, 1.4f * i - 3.5f, 1, "flag" + i).AddComponent<ButtomFlag>()).ToArray();
        foreach (ButtomFlag f in flags)
        {
            f.isFlag = f.GetComponent<SpriteRenderer>().sprite;
            f.isFlagStand = flags[0].GetComponent<SpriteRenderer>().sprite;
            f.click = Box(f.gameObject, 1.2f, 1.2f);
            f.frameFlag = frameFlag;
            f.flag = flags.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        }

        Transform frameArena = Make("FrameArena", -1.3f, -1.5f, "frame").transform;
        ButtonArena[] arenas = Enumerable.Range(1, 2).Select(i => Make("Arena" + i, 2.6f * i - 3.9f, -1.5f, "arena" + i).AddComponent<ButtonArena>()).ToArray();
        foreach (ButtonArena a in arenas)
        {
            // Substring(5) skips 'Arena', leaving the digit for the sprite names, such as ice1 and
            // board1. arenas[0] is handled first, so its sprites exist when arenas[1] copies them.
            string i = a.gameObject.name.Substring(5);
            a.arenaSprite = new Sprite { name = "ice" + i };
            a.arenaBort = new Sprite { name = "board" + i };
            a.arenaStand = arenas[0].arenaSprite;
            a.arenaBortStand = arenas[0].arenaBort;
            a.click = Box(a.gameObject, 2.4f, 1.6f);
            a.frameArena = frameArena;
            a.arena = arenas.Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
        }

        GameObject start = Make("Start", 0, -3.5f, "start");
        start.AddComponent<ButtonStart>().click = Box(start, 3, 1);
        Make("FullScreenBanner", 0, 0).AddComponent<FullScreenBannerCustom>();
    }

    static void BuildGame()
    {
        // The controller updates before the joystick, so that in keyboard mode the joystick still moves
        // the player after the controller has stopped it.
        Controller controller = Make("Controller", 0, 0).AddComponent<Controller>();
        controller.Keybord = true;
        GameObject camera = Common();
        // Joystick, Pass and Shoot are children of the camera, so they keep their place relative
        // to it as it moves.
        controller.movementJoystick = Make("Joystick", -1.6f, -3.4f, "joystick", camera.transform).AddComponent<CNJoystick>();
        Box(controller.movementJoystick.gameObject, 2, 2);
        controller.pass = Box(Make("Pass", 1.2f, -3.8f, "pass", camera.transform), 1, 1);
        controller.shoot = Box(Make("Shoot", 2.1f, -2.9f, "shoot", camera.transform), 1, 1);

        Game game = Make("Game", 0, 0).AddComponent<Game>();
        game.ice = Make("Ice", 0, 0, "ice").GetComponent<SpriteRenderer>();
        game.board = Make("Board", 0, 0, "board").GetComponent<SpriteRenderer>();
        game.flag = Make("ClubFlag", 0, 0, "flag").GetComponent<SpriteRenderer>();
        game.score = Label("TextScore");
        game.clock = Label("TextTimer");
        game.tablo = Label("TextTablo");

        GameObject puck = Make("Washer", 0, 0, "washer");
        // Drag 1 scales the velocity by 1 - 1 * 0.02 = 0.98 each frame, so a strike at 20 is 19.6
        // after one frame.
        puck.AddComponent<Rigidbody2D>().drag = 1;
        puck.AddComponent<WasherControl>().startPoint = Make("WasherStart", 0, 0).transform;
        camera.AddComponent<CameraControl>().washer = puck.transform;

        AI ai = Make("AI", 0, 0).AddComponent<AI>();
        ai.game = game;
        ai.controller = controller;
        // In each list the first half lies at positive y and the second half below: four hot
        // points and five start points per side.
        ai.hotPoint = Points("HotPoint", -3, 4, 3, 4, -3, 9, 3, 9, -3, -4, 3, -4, -3, -9, 3, -9);
        ai.trnsStartPoints = Points("StartPoint", -3, 3, 3, 3, -2, 7, 2, 7, 0, 1.2f, -3, -3, 3, -3, -2, -7, 2, -7, 0, -0.8f);
        ai.goals = Points("Goal", 0, -13, 0, 13);
        ai.trnsVratarsPoint = Points("VratarPoint", 0, -11.6f, 0, 11.6f);
        for (int i = 0; i < 2; i++)
        {
            // The puck is tested against this box for a goal. Vratar0 guards the goal at y = -13
            // for TEAM_DOWN, and Vratar1 the one at 13 for TEAM_UP.
            Box(ai.goals[i].gameObject, 3, 1);
            Vector3 p = ai.trnsVratarsPoint[i].position;
            Make("Vratar" + i, p.x, p.y, "vratar").AddComponent<Vratar>().team = i == 0 ? AI.TEAM_DOWN : AI.TEAM_UP;
        }
        ai.hTeamDown = Team("Down");
        ai.hTeamUp = Team("Up");
        ai.circleStick = Make("Circle", 0, 0, "circle");
        ai.judgePos = Make("JudgePoint", 2, 0).transform;
        ai.judgePref = Make("Judge", 0, 0, "judge");
        ai.judgePref.AddComponent<Judge>();
        // Being inactive when the scene's Awakes run, the template's own Judge gets no Awake or
        // Start, so its wait never runs.
        ai.judgePref.SetActive(false);

        Sound("Score");
        Sound("sv");
        Sound("fail");
        Sound("Riding_loop");
    }

    /// <summary>
    /// Five skaters per team, named Down0 to Down4 or Up0 to Up4. Each has a CirclePos child at its
    /// position that follows it.
    /// </summary>
    static Humanoid[] Team(string name) => Enumerable.Range(0, 5).Select(i =>
    {
        GameObject o = Make(name + i, 0, 0, "skater");
        o.AddComponent<Rigidbody2D>();
        Humanoid h = o.AddComponent<Humanoid>();
        h.circlePos = Make("CirclePos", 0, 0, null, o.transform).transform;
        return h;
    }).ToArray();
}
