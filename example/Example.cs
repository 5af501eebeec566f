// The engine's part of the game: builds each level as its scene would, runs its frames and takes a
// player's actions as typed commands, one a line (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the engine stub from text commands: Main loads one level, then each input line goes to
/// Run, which acts on the scene by name and prints what changed after every command.
/// </summary>
public static class Example
{
    public static void Main(string[] args)
    {
        Load(int.Parse(args[0]));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Load(int level)
    {
        // Float parsing in the commands, Convert.ChangeType in Set and the float-to-string joins
        // in Vector3 and Quaternion all use the current culture, so this keeps a dot as the
        // decimal mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The delegate must be set before Engine.Load, which calls it to fill the scene; later
        // level loads asked for by the game go through it too.
        Engine.buildLevel = Build;
        Engine.Load(level);
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so a blank line gives no words and falls to case null, where
        // only the report below happens.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // Seconds become 50 frames each, one per FrameTime of 0.02: wait 0.5 runs 25
                    // frames, wait 0.01 rounds to 0 and a negative time runs none. Frames still
                    // run at timeScale 0, but the game clock stands still.
                    for (int i = (int)Math.Round(float.Parse(w[1]) * 50); i > 0; i--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "touch":
                case "leave":
                    Touch(Named(w[1]), Named(w[2]), w[0] == "touch");
                    break;
                case "move":
                    Named(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));
                    break;
                case "click":
                    // Takes the first script in scene order whose type name starts with
                    // GameManager, which covers GameManager, GameManagerRacing and
                    // GameManager_CarParking. The button name goes out as a message, so a hidden
                    // manager or a script without that method does nothing.
                    var manager = Engine.scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(s => s.GetType().Name.StartsWith("GameManager"));
                    (manager ?? throw new ArgumentException("no manager in this level")).gameObject.SendMessage(w[1]);
                    break;
                case "set":
                    // The target is Type.field or Object.field, as in set Communicator.gameState
                    // 5; a target without a dot fails on target[1].
                    Set(w[1].Split('.'), w[2]);
                    break;
                case "show":
                    Show();
                    break;
                case "inspect":
                    Inspect(Named(w[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Any failure, from a missing word to a bad number or an unknown name, ends only this
            // command; the loop goes on with the next line.
            Console.WriteLine(e.Message);
        }
        // Runs after every command, even a failed one, so objects shown or hidden by a click or a
        // touch handler are printed at once, without waiting for a frame.
        Engine.Report();
    }

    /// <summary>
    /// Searches the whole scene, hidden objects too, unlike GameObject.Find; with duplicate names
    /// the first one built wins.
    /// </summary>
    static GameObject Named(string name) => Engine.scene.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    static Collider Body(GameObject g) => g.GetComponent<Collider>() ?? throw new ArgumentException(g.name + " has no collider");

    /// <summary>
    /// A leave always sends OnTriggerExit, even between two solid bodies. An enter counts as a
    /// trigger if either collider is one: touch Player Enemy1 sends OnTriggerEnter, as enemies are
    /// triggers, while touch ParkingCar Wall sends OnCollisionEnter carrying the other's collider
    /// and transform.
    /// </summary>
    static void Touch(GameObject a, GameObject b, bool enter)
    {
        Collider ca = Body(a), cb = Body(b);
        if (!enter || ca.isTrigger || cb.isTrigger)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            a.SendMessage(message, cb);
            b.SendMessage(message, ca);
        }
        else
        {
            a.SendMessage("OnCollisionEnter", new Collision { collider = cb, transform = b.transform });
            b.SendMessage("OnCollisionEnter", new Collision { collider = ca, transform = a.transform });
        }
    }

    // Stands for the game's scripts and scene values that are not in this code.
    static void Set(string[] target, string value)
    {
        object owner = null;
        // Looked up in order: a public static field of a type of that name in the assembly holding
        // Communicator, then a field of the shared Communicator instance, then the first script
        // with that field on the object of that name. The predicate below stores each script's
        // field as it looks, and First throws if none has it.
        var field = typeof(Communicator).Assembly.GetType(target[0])?.GetField(target[1], BindingFlags.Public | BindingFlags.Static);
        if (field == null && target[0] == "Communicator")
        {
            owner = Communicator.GetInstance();
            field = owner.GetType().GetField(target[1]);
        }
        if (field == null)
        {
            owner = Named(target[0]).GetComponents<MonoBehaviour>().First(s => (field = s.GetType().GetField(target[1])) != null);
        }
        // The text converts to the field's type, so true fits a bool and 150 an int; text that
        // does not parse throws and Run prints the message.
        field.SetValue(owner, Convert.ChangeType(value, field.FieldType));
    }

    static void Show()
    {
        var shown = Engine.scene.Where(g => g.activeSelf).ToList();
        Console.WriteLine("shown: " + string.Join(", ", shown.Select(g => g.name)));
        foreach (var text in shown.Select(g => g.GetComponent<Text>()).Where(t => t != null))
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        Console.WriteLine("gameState " + Communicator.GetInstance().gameState + ", timeScale " + Time.timeScale);
        Console.WriteLine("PlayerPrefs: " + Format(PlayerPrefs.ints));
    }

    static void Inspect(GameObject g)
    {
        var t = g.transform;
        Console.WriteLine(g.name + ", tag " + g.tag + (g.activeSelf ? ", shown" : ", hidden") + ", position " + t.position + ", rotation " + t.rotation + ", scale " + t.localScale);
        foreach (var c in g.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields().Select(f => f.Name + " " + Format(f.GetValue(c)))));
        }
    }

    /// <summary>
    /// The order of cases matters: a string is also IEnumerable and would print as its characters,
    /// and a destroyed Unity object is false and prints none. Collections recurse, so a GameObject
    /// array prints as [Enemy1, Enemy2] and a PlayerPrefs entry as [key, value].
    /// </summary>
    static string Format(object value) => value switch
    {
        Object o => o ? o.name : "none",
        string s => s,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        null => "none",
        _ => value.ToString(),
    };

    /// <summary>
    /// Every level gets the Ads object first, tagged adsObject, even levels that build nothing
    /// else. Fill runs last over a snapshot of all scripts, so fields a level set by hand are kept.
    /// </summary>
    static void Build(int level)
    {
        Add("Ads", "adsObject").AddComponent<AdService>();
        if (level == 2)
        {
            Mission();
        }
        else if (level == 3)
        {
            Race();
        }
        else if (level == 4)
        {
            Parking();
        }
        else
        {
            Console.WriteLine("level " + level + (level == 1 ? " is the main menu, which" : "") + " is not in this code");
        }
        Engine.scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList().ForEach(Fill);
    }

    // Each GameObject, Transform, Text or AudioClip field that the level doesn't set gets an object
    // of its own named after the field.
    static void Fill(MonoBehaviour script)
    {
        // Only reference fields can be null, so ints and other values are never touched; the
        // fields named Target and admobObject stay null.
        foreach (var f in script.GetType().GetFields().Where(f => f.GetValue(script) == null && f.Name != "Target" && f.Name != "admobObject"))
        {
            if (f.FieldType == typeof(GameObject))
            {
                // Made hidden so they show only when the game shows them; the Text objects below
                // start shown.
                f.SetValue(script, Add(f.Name, shown: false));
            }
            else if (f.FieldType == typeof(Transform))
            {
                f.SetValue(script, Add(f.Name, shown: false).transform);
            }
            else if (f.FieldType == typeof(Text))
            {
                f.SetValue(script, Add(f.Name).AddComponent<Text>());
            }
            else if (f.FieldType == typeof(AudioClip))
            {
                f.SetValue(script, new AudioClip { name = f.Name });
            }
        }
    }

    /// <summary>
    /// The GameObject constructor adds it to Engine.scene. Visibility set while a level is built is
    /// not reported, since Load marks the scene as reported afterwards.
    /// </summary>
    static GameObject Add(string name, string tag = "Untagged", bool shown = true)
    {
        var g = new GameObject(name) { tag = tag };
        g.SetActive(shown);
        return g;
    }

    static GameObject Solid(string name, string tag = "Untagged", bool shown = true, bool trigger = false)
    {
        var g = Add(name, tag, shown);
        g.AddComponent<Collider>().isTrigger = trigger;
        return g;
    }

    static GameObject Car(string name, string tag = "Untagged", bool shown = false)
    {
        var g = Solid(name, tag, shown);
        g.AddComponent<RCC_CarControllerV3>();
        return g;
    }

    static void Mission()
    {
        // Fill runs here, ahead of the general pass, so the pwrBar fields exist before the loop
        // below copies them.
        var player = Solid("Player", "Player").AddComponent<DeathScript>();
        Fill(player);
        var manager = Solid("GameManager").AddComponent<GameManager>();
        manager.timeLimit = 300;
        manager.missiontime = 300;
        manager.requiredEnemy = 3;
        manager.SafeHouse = Solid("SafeHouse", "direction");
        manager.SafeHouse.transform.position = new Vector3(100, 0, 0);
        for (int i = 1; i <= 6; i++)
        {
            // GameManager's HealthBar1 to HealthBar6 get the same objects as DeathScript's pwrBar1
            // to pwrBar6, so both scripts act on one set of bars.
            typeof(GameManager).GetField("HealthBar" + i).SetValue(manager, typeof(DeathScript).GetField("pwrBar" + i).GetValue(player));
        }
        foreach (var (name, x) in new[] { ("Enemy1", 20), ("Enemy2", 800) })
        {
            // One enemy starts 20 units from the origin, the other 800.
            var enemy = Solid(name, "enemy", trigger: true);
            enemy.transform.position = new Vector3(x, 0, 0);
            enemy.AddComponent<Enemy_AI>().movespeed = 50;
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<Animator>();
            enemy.AddComponent<Rigidbody>();
        }
        var directionText = Solid("DirectionText", shown: false);
        directionText.AddComponent<Text>();
        directionText.AddComponent<FlashingTextScript>();
        Solid("DirectionHint").AddComponent<DirectionArrowShow>().directionText = directionText;
        Solid("Arrow").AddComponent<DirectionalArrowScript>().damping = 2;
    }

    static void Race()
    {
        var manager = Solid("GameManagerRacing").AddComponent<GameManagerRacing>();
        manager.numberOfLaps = 2;
        manager.numberOFCars = 2;
        var car = Car("PlayerCar", "Car Collider");
        var health = car.AddComponent<DeathScriptRacing>();
        health.maxHealth = 100;
        health.HealthrectImage = Add("HealthrectImage");
        health.HealthrectImage.AddComponent<RectTransform>();
        car.AddComponent<DeadZonePlayer>();
        manager.cars = new[] { car, Car("PlayerCar2") };
        manager.aiCars = new[] { Car("AICar", "AICar", true) };
        var finishLine = Solid("FinishLine", trigger: true);
        var laps = finishLine.AddComponent<FinishLineTriggerAtivation>();
        laps.totalLaps = 2;
        // The checkpoint starts hidden, and its DisableAndEnable points back at the finish line
        // with a one-second delay.
        var checkpoint = Solid("Checkpoint", shown: false);
        laps.positioningcolliders = new[] { checkpoint };
        var rearm = checkpoint.AddComponent<DisableAndEnable>();
        rearm.delay = 1;
        rearm.nextObject = finishLine;
        var enemy = Car("EnemyCar", shown: true).AddComponent<EnemyHealthBar>();
        enemy.greenBar = Add("greenBar");
        enemy.greenBar.transform.localScale = new Vector3(0.15f, 1, 1);
        foreach (var name in new[] { "Bullet", "Missile", "PMissile", "DeadZone" })
        {
            Solid(name, name);
        }
    }

    static void Parking()
    {
        var manager = Solid("GameManager_CarParking").AddComponent<GameManager_CarParking>();
        manager.timeLimit = 180;
        manager.missiontime = 180;
        manager.CheckPointInGamePublic = 2;
        var car = Car("ParkingCar");
        car.AddComponent<CrashDetector>();
        manager.cars = new[] { car, Car("ParkingCar2") };
        Solid("FrontCarCollider");
        Solid("RearCarCollider");
        Solid("FrontCollider", trigger: true).AddComponent<DestinationCollisionDetection>();
        Solid("RearCollider", trigger: true).AddComponent<DestinationCollisionDetection>();
        Solid("Wall", "Crasher");
    }
}
