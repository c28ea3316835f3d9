/*
 * Builds a test scene in code, then reads commands from standard input a line at a time until
 * input ends, turning each line into input changes, engine frames or a text dump of the scene.
 * BuildScene has to run before any command: it resets the host and creates the camera, ground and
 * builder, and the part templates it makes are taken out of the scene so that only their clones
 * take part in frames and dumps. Run feeds Input and advances Host.Frame. Show, Members and Text
 * walk the live objects and print their public fields and properties by reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part that Unity's editor and player play: builds the scene in code, feeds typed input, runs frames and shows the scene as text.
/// </summary>
public static class Program
{
    /// <summary>
    /// Layer of every part template; BlockConnector's blockLayer mask is built from it, so 8 gives
    /// 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int PartsLayer = 8;
    const string Usage = "commands: mouse X Y | hold KEY | release KEY | press KEY | scroll D | step N | show";

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Any argument equal to grid switches the builder; other arguments are ignored.
        BuildScene(args.Contains("grid"));
        Console.WriteLine(Usage);
        string line;
        // ReadLine returns null at end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// The scene, as Unity's editor would hold it: camera, grid, ground, and the builder with its templates.
    /// With grid, GridPlace takes the place of BlockSelect and BlockVisualising.
    /// </summary>
    public static void BuildScene(bool grid)
    {
        Host.Reset();
        GameObject camera = new GameObject("Main Camera");
        // Centred over the 10 × 10 build field, whose cells run from -0.5 to 9.5 on each axis.
        camera.transform.position = new Vector3(4.5f, 4.5f, -10);
        camera.AddComponent<Camera>();
        CameraController view = camera.AddComponent<CameraController>();
        view.minX = view.minY = -10;
        view.maxX = view.maxY = 20;
        view.maxZoom = 10;
        new GameObject("Grid").AddComponent<GridRender>();
        GameObject ground = new GameObject("Ground");
        ground.transform.position = new Vector3(4.5f, -1, 0);
        // 12 wide and centred at x 4.5, so it spans -1.5 to 10.5, a little wider than the field;
        // it has no body, so it never moves, but it can still make contacts with parts that do.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(12, 1);
        if (grid)
        {
            new GameObject("Builder").AddComponent<GridPlace>().blockPrefab = Part("Block");
            return;
        }
        string[] names = { "Block", "Spike", "Drill", "Wheel", "Rocket", "Bomb" };
        BlockSelect builder = new GameObject("Builder").AddComponent<BlockSelect>();
        builder.blockPrefabs = names.Select(Part).ToArray();
        builder.blockParent = new GameObject("Parts").transform;
        builder.fields = new[] { new BlockSelect.Field { fieldMin = new Vector2(-0.5f, -0.5f), fieldMax = new Vector2(9.5f, 9.5f) } };
        // The preview templates are bare objects named in the same order as the builder's prefabs,
        // so index i in both arrays is the same kind.
        new GameObject("Preview").AddComponent<BlockVisualising>().blockPrefabs = names.Select(n => Host.Template(new GameObject(n))).ToArray();
    }

    /// <summary>
    /// A part's template (prefab): a body, a 1 × 1 collider, BlockManager, and what its kind adds.
    /// </summary>
    static GameObject Part(string name)
    {
        GameObject part = Host.Template(new GameObject(name));
        part.layer = PartsLayer;
        part.AddComponent<Rigidbody2D>();
        if (name == "Wheel")
        {
            part.AddComponent<CircleCollider2D>();
            part.AddComponent<WheelJoint2D>();
            part.AddComponent<WheelControl>();
        }
        else
        {
            part.AddComponent<BoxCollider2D>();
            part.AddComponent<BlockConnector>().blockLayer = 1 << PartsLayer;
        }
        part.AddComponent<BlockManager>();
        // Spike and Drill keep their names as tags, Block and Rocket share Block, and Wheel and
        // Bomb stay Untagged.
        part.tag = name == "Spike" || name == "Drill" ? name : name == "Block" || name == "Rocket" ? "Block" : "Untagged";
        if (name == "Block")
            part.AddComponent<BlockDamaging>();
        if (name == "Rocket")
        {
            RocketEngineControl engine = part.AddComponent<RocketEngineControl>();
            engine.engineParticles = part.AddComponent<ParticleSystem>();
            engine.engineSound = part.AddComponent<AudioSource>();
        }
        if (name == "Bomb")
        {
            GameObject effect = Host.Template(new GameObject("Explosion"));
            effect.AddComponent<selfDestruction>();
            part.AddComponent<detonation>().explosionEffect = effect;
        }
        return part;
    }

    /// <summary>
    /// Carries out one typed command.
    /// </summary>
    public static void Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = word.Length > 0 ? word[0] : "";
        // The word must name a defined KeyCode and must not start with a digit, because
        // Enum.TryParse also accepts numbers: press 32 is refused, while press Space is accepted.
        bool isKey = Enum.TryParse(word.Length == 2 ? word[1] : "", out KeyCode key) && Enum.IsDefined(key) && !char.IsDigit(word[1][0]);
        float x = 0, y = 0;
        bool isNumber = word.Length == 2 && float.TryParse(word[1], CultureInfo.InvariantCulture, out x);
        if (command == "mouse" && word.Length == 3 && float.TryParse(word[1], CultureInfo.InvariantCulture, out x) && float.TryParse(word[2], CultureInfo.InvariantCulture, out y))
            Input.mousePosition = new Vector3(x, y, 0);
        else if (command == "hold" && isKey)
            Input.Hold(key);
        else if (command == "release" && isKey)
            Input.Release(key);
        else if (command == "press" && isKey)
        {
            // The key stays held through exactly one frame, so behaviours see it as both down and
            // held in that frame before it is let go.
            Input.Hold(key);
            Host.Frame();
            Input.Release(key);
        }
        else if (command == "scroll" && isNumber)
        {
            Input.Scroll(x);
            // The wheel value lasts for this one frame only, since the frame's end resets it to 0.
            Host.Frame();
        }
        else if (command == "step" && isNumber && x >= 0)
            for (int i = 0; i < x; i++)
                Host.Frame();
        else if (command == "show" && word.Length == 1)
            Show();
        else
            Console.WriteLine(Usage);
    }

    /// <summary>
    /// Each live object: its name, tag, position and rotation about z, then each component's public state.
    /// </summary>
    static void Show()
    {
        foreach (GameObject g in Host.scene)
        {
            Quaternion r = g.transform.rotation;
            string parent = g.transform.parent ? " in " + Text(g.transform.parent) : "";
            // The angle about z is 2·atan2(z, w); a 90° turn has z = w ≈ 0.707, which gives 2·45°
            // = 90.
            Console.WriteLine($"{Text(g)} [{g.tag}] at {g.transform.position} turned {2 * Math.Atan2(r.z, r.w) * 180 / Math.PI:0.#}°{parent}");
            // Skip(1) leaves out the transform (component 0), whose state is already on the line
            // above.
            foreach (Component c in g.GetComponents<Component>().Skip(1))
                Console.WriteLine($"    {c.GetType().Name}: {Members(c)}");
        }
    }

    static string Members(object value)
    {
        // Takes public instance fields and unindexed properties, dropping those declared by
        // Component and Behaviour and, for components, by Object, so gameObject, transform,
        // enabled and name are not repeated for each component.
        var members = value.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0)
            .Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(Behaviour) && (m.DeclaringType != typeof(UnityEngine.Object) || value is not Component));
        return string.Join(" ", members.Select(m => m.Name + "=" + Text(m is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)m).GetValue(value))));
    }

    /// <summary>
    /// A value as text: objects of the scene by name and place in it, arrays by type and length, other structs and objects by their members.
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "null",
        GameObject g => g.name + "#" + Host.scene.IndexOf(g),
        Component c => Text(c.gameObject),
        Array a => a.GetType().GetElementType().Name + "[" + a.Length + "]",
        float f => f.ToString("0.###"),
        UnityEngine.Object or ValueType when value.ToString() == value.GetType().ToString() => "{" + Members(value) + "}",
        _ => value.ToString()
    };
}
