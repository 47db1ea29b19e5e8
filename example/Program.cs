// The start: does the host's part for the scripts in src/. It builds one demo scene in code (scene files are
// not written), then plays it from typed commands, one a line, with a status line after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds the scene and runs one frame so every script has had Awake and Start before the first
    /// command. It then reads commands until input ends or a script calls Application.Quit,
    /// printing a status line after each.
    /// </summary>
    static void Main()
    {
        Build();
        Engine.Frame();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>
    /// Looks only among active objects in the scene, so a destroyed, removed or inactive object
    /// gives null instead of throwing.
    /// </summary>
    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    /// <summary>
    /// Creates the object at (x, y) with z 0 and adds the components in the order given; Awake and
    /// Start run on the next Engine.Frame, not here.
    /// </summary>
    static GameObject Make(string name, float x, float y, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // The scene as the level and menu scenes would hold it, before its first frame.
    public static void Build()
    {
        Engine.Reset();
        // The checkpoint is static and outlives Engine.Reset, so without this a checkpoint from an
        // earlier scene would still catch the player's death.
        PlayerHealth.currentCheckpoint = null;
        Make("MainCamera", 0, 0, typeof(Camera)).tag = "MainCamera";
        Get<Transform>("MainCamera").position = new Vector3(0, 0, -10);

        GameObject player = Make("Player", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource),
            typeof(PlayerHealth), typeof(PlatformerCharacter2D), typeof(PlayerScratch));
        player.tag = "Player";
        // Layer numbers are handed out on first use of each name, so in a fresh run Player gets 1,
        // Shootable 2 and Floor 3; masks built with LayerMask.GetMask look them up by the same
        // names.
        player.layer = LayerMask.NameToLayer("Player");
        Transform gun = Make("Gun", 0, 0, typeof(ParticleSystem), typeof(LineRenderer), typeof(PlayerShoot)).transform;
        gun.parent = player.transform;
        gun.Rotate(0, 0, 90); // its local down axis points right, at the mummy
        GameObject mummy = Make("Mummy", 5, 0, typeof(BoxCollider2D), typeof(EnemyHealth));
        mummy.tag = "Mummy";
        mummy.layer = LayerMask.NameToLayer("Shootable");

        Make("Spikes", 0, 5, typeof(BoxCollider2D), typeof(SpikePlayer));
        Get<SpikePlayer>("Spikes").damage = 10;
        Make("KillZone", -10, 0, typeof(BoxCollider2D), typeof(playerKill));
        Make("Checkpoint", -5, 0, typeof(BoxCollider2D), typeof(Animator), typeof(isCheckpoint));
        // Both are triggers, so the player passes through and gets OnTriggerEnter2D instead of
        // being stopped by a solid contact.
        Get<Collider2D>("KillZone").isTrigger = Get<Collider2D>("Checkpoint").isTrigger = true;
        Get<isCheckpoint>("Checkpoint").checkpointClip = new AudioClip { name = "checkpoint" };
        Water water = Make("Water", 0, 0, typeof(Water)).GetComponent<Water>();
        (water.spawnLeftCoordinateX, water.spawnWidth, water.spawnTop) = (10, 10, 0);
        Make("WaterTop", 0, 0, typeof(TopPhysics)).transform.parent = water.transform;

        // The floor shields the rest from the enemy gun below it; the ceiling from the launcher above.
        Make("Floor", 0, -5, typeof(BoxCollider2D)).layer = LayerMask.NameToLayer("Floor");
        Make("Ceiling", 0, 15, typeof(BoxCollider2D));
        Get<Transform>("Floor").localScale = Get<Transform>("Ceiling").localScale = new Vector3(60, 1, 1);
        Make("EnemyGun", 0, -10, typeof(ParticleSystem), typeof(LineRenderer), typeof(ShootPlayer));
        Get<ShootPlayer>("EnemyGun").flameParticle = Make("Flame", 0, 0).transform;
        GameObject projectile = Make("Projectile", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Renderer),
            typeof(Animator), typeof(ProjectileShooter));
        projectile.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        projectile.GetComponent<ProjectileShooter>().selfDestructionTimeLimit = 4;
        Make("FirePoint4", 0, 0).transform.parent = projectile.transform;
        Make("Launcher", 0, 20, typeof(ShootProjectileToPlayer)).GetComponent<ShootProjectileToPlayer>().projectile = projectile.transform;
        Make("BrickSpawner", 0, 0, typeof(Clickspawn)).GetComponent<Clickspawn>().Brick = Make("Brick", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D));
        // These three stay only as templates for Instantiate: taking them out of the object list
        // stops their scripts running and their colliders touching, while the fields set above
        // still point at them. Their clones get a (Clone) suffix, which the status line counts.
        foreach (string prefab in new[] { "Flame", "Projectile", "Brick" })
        {
            Engine.Remove(GameObject.Find(prefab));
        }

        Make("Menu", 0, 0, typeof(menuButtons), typeof(characterSelect), typeof(mainScreenButtonActions));
        Get<menuButtons>("Menu").input = Make("NameField", 0, 0, typeof(Text)).GetComponent<Text>();
        Get<mainScreenButtonActions>("Menu").level2Btn = Make("Level2Button", 0, 0, typeof(Button)).GetComponent<Button>();
        Get<mainScreenButtonActions>("Menu").level3Btn = Make("Level3Button", 0, 0, typeof(Button)).GetComponent<Button>();
        Make("ExitPopup", 0, 0).tag = "ExitPopup";
        CanvasGroup popup = Make("ExitPanel", 0, 0, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        popup.transform.parent = Get<Transform>("ExitPopup");
        (popup.alpha, popup.interactable, popup.blocksRaycasts) = (0, false, false);
        spriteSwapPowerups icon = Make("PowerupIcon", 0, 0, typeof(Image), typeof(spriteSwapPowerups)).GetComponent<spriteSwapPowerups>();
        icon.noPowerupImage = new Sprite { name = "none" };
        icon.disabledPowerup = new Sprite { name = "disabled" };
        icon.enabledPowerup = new Sprite { name = "enabled" };
    }

    public static string Command(string line)
    {
        // Number reads word i as a float, or 0 when the line is shorter, so "move 3" puts the
        // player at (3, 0) with no velocity.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => i < words.Length ? float.Parse(words[i]) : 0;
        try
        {
            switch (words.FirstOrDefault())
            {
                case "hold":
                case "wait":
                    // The time is always the last word, so "hold Q" alone tries to parse Q as a
                    // number and a bare "wait" parses "wait"; both end as not a command.
                    float seconds = Number(words.Length - 1);
                    if (words[0] == "hold")
                    {
                        Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                    }
                    // At 0.02 s a frame, 1.3 s runs 65 frames and 0.52 s runs 26; held keys are
                    // cleared afterwards.
                    for (int i = 0; i < Math.Round(seconds / 0.02); i++)
                    {
                        Engine.Frame();
                    }
                    Input.held.Clear();
                    break;
                case "click":
                    // Engine.Frame clears the clicked flag at its end, so GetMouseButtonDown is
                    // true for exactly this one frame.
                    Input.mousePosition = new Vector3(Number(1), Number(2));
                    Input.clicked = true;
                    Engine.Frame();
                    break;
                case "move":
                    // Position and velocity are set before the frame runs, so contacts at the new
                    // spot are found in it; at timeScale 1 a velocity of (0, -10) moves the player
                    // 0.2 down in that frame.
                    Get<Transform>("Player").position = new Vector3(Number(1), Number(2));
                    Get<Rigidbody2D>("Player").velocity = new Vector2(Number(3), Number(4));
                    Engine.Frame();
                    break;
                case "type":
                    Get<Text>("NameField").text = line.Trim().Substring(4).Trim();
                    break;
                case "call":
                    // Uses the first MonoBehaviour on the object that has a public method of that
                    // name; a fourth word is parsed as the enum type of the method's first
                    // parameter, as in "call PowerupIcon changePowerState enabled".
                    MonoBehaviour script = GameObject.Find(words[1]).components.OfType<MonoBehaviour>().First(b => b.GetType().GetMethod(words[2]) != null);
                    MethodInfo method = script.GetType().GetMethod(words[2]);
                    method.Invoke(script, words.Length > 3 ? new[] { Enum.Parse(method.GetParameters()[0].ParameterType, words[3]) } : null);
                    break;
                default:
                    return "not a command: " + line;
            }
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            // A failed parse, lookup or index counts as a bad command, but an exception thrown
            // inside a called script method arrives wrapped in TargetInvocationException and is
            // let through.
            return "not a command: " + line;
        }
        // The mummy shows as gone once Find no longer sees it, and wave is the largest distance of
        // any surface point from spawnTop.
        Water water = Get<Water>("Water");
        EdgeCollider2D edge = Get<EdgeCollider2D>("WaterTop");
        return $"t={Time.time:0.00} player={Get<Transform>("Player").position} health={Get<PlayerHealth>("Player").currentHealth}"
            + $" checkpoint={PlayerHealth.currentCheckpoint?.gameObject.name ?? "none"} mummy={Get<EnemyHealth>("Mummy")?.currentHealth.ToString() ?? "gone"}"
            + string.Concat(new[] { "Brick", "Projectile", "Flame" }.Select(n => $" {n}s={Engine.objects.Count(g => g.name == n + "(Clone)")}"))
            + $" wave={water.heights.Max(h => Math.Abs(h - water.spawnTop)):0.000} edge={edge.offset.y} {(edge.isTrigger ? "trigger" : "solid")}"
            + $" level={Application.loadedLevelName} timeScale={Time.timeScale} cat={PlayerPrefs.GetInt("cat", -1)} name={PlayerPrefs.GetString("name")}"
            + $" level2={Get<Button>("Level2Button").interactable} level3={Get<Button>("Level3Button").interactable}"
            + $" icon={Get<Image>("PowerupIcon").sprite.name} exit={Get<CanvasGroup>("ExitPanel").alpha}";
    }
}
