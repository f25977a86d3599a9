// The engine's host part: builds scene 0 (splash) and scene 1 (the game) in code, as their scene
// files would hold them, loads scene 0, then runs frames for the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    const string words = "apple ball cat dog egg fish goat hat ink jam kite lion moon nest owl pig queen rat sun tree umbrella van whale xylophone yak zebra";

    public static void Main(string[] args)
    {
        Start(args.Contains("--editor"), args.Where(a => a != "--editor").ToArray());
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line);
    }

    public static void Start(bool editor, params string[] letters)
    {
        EngineHost.Reset(editor);
        Scenes(editor, letters);
        EngineHost.Load(0);
    }

    /// <summary>Registers the two scenes; editor ticks what a developer ticks in the editor.</summary>
    public static void Scenes(bool editor, string[] letters)
    {
        EngineHost.scenes[0] = () => Splash(editor, letters);
        EngineHost.scenes[1] = () => Game(editor);
    }

    static void Splash(bool editor, string[] letters)
    {
        Add<Camera>("Main Camera");
        Add<Splash>("Splash");
        Model model = Add<Model>("Model");
        model.resetPlayerPrefs = model.sortListInEditorMode = editor;
        model.bgPaterns = new[] { "dots", "stripes", "waves" }.Select(n => new Texture { name = n }).ToArray();
        if (letters.Length == 0) letters = words.Split(' ').Select(w => char.ToUpper(w[0]) + "=" + w).ToArray();
        Color[] palette = { new Color(1, 0.9f, 0.6f, 1), new Color(0.7f, 0.9f, 1, 1), new Color(0.8f, 1, 0.7f, 1), new Color(1, 0.8f, 0.9f, 1) };
        model.laters = letters.Select((a, i) =>
        {
            string[] p = a.Split('=');
            string word = p.Length > 1 ? p[1] : null;
            return new LatersProps
            {
                laterStr = p[0], laterSprite = Art(p[0]), laterImage = word == null ? null : Art(word),
                letterOnly = Clip(p[0], 1), laterSound = word == null ? null : Clip(word, 2), bgColor = palette[i % palette.Length]
            };
        }).ToList();
        SoundsController sounds = Add<SoundsController>("SoundsController");
        foreach (string n in new[] { "Letter", "Word", "Star", "Tada" })
            Add<AudioSource>(n, sounds.gameObject).clip = n == "Star" ? Clip("ding", 0.5f) : n == "Tada" ? Clip("tada", 2) : null;
        Add<AdmobManager>("AdmobManager");
    }

    // Blank placeholder art: a square outline from (-1, -1) to (1, 1) with a point every 0.5 units.
    static Sprite Art(string name)
    {
        List<Vector2> outline = new List<Vector2>();
        for (int side = 0; side < 4; side++)
            for (float t = -1; t < 1; t += 0.5f)
                outline.Add(side == 0 ? new Vector2(-1, t) : side == 1 ? new Vector2(t, 1) : side == 2 ? new Vector2(1, -t) : new Vector2(-t, -1));
        return new Sprite { name = name, outline = outline.ToArray() };
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    // Objects are made in the order that the scripts' Start calls need: the panel aligns before
    // GameUIController measures it.
    static void Game(bool editor)
    {
        Camera cam = Add<Camera>("Main Camera");
        ResizebleBorder2D border = Add<ResizebleBorder2D>("Border");
        border.transform.localScale = new Vector3(1, 2 * cam.orthographicSize, 1);
        border.l = Obj("l", border.gameObject, -0.5f, 0).transform;
        border.r = Obj("r", border.gameObject, 0.5f, 0).transform;
        AlignOnStart sideL = Add<AlignOnStart>("SideL");
        sideL.side = AlignOnStart.Side.L;
        sideL.centerTarget = cam.transform;
        sideL.offsetX = 1;
        sideL.isDebug = editor;
        GameUIController ui = null;
        AlphabetController alphabet = null;
        ConnectPoints stars = null;

        ScreenBase menu = Add<ScreenBase>("MainMenu");
        menu.screenType = ScreenBase.ScreenType.MAIN_MENU;
        Button("Play", menu.gameObject, 0, -1, () => ui.OnStartGame());
        GameObject effect = Obj("Sparkles", menu.gameObject, 0, 2);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<Renderer>();
        Sorting(effect, SetSortingLayer.SortingLayerType.Particle, "Effects", 5);
        effect.AddComponent<AutoDestroy>().delay = 5;

        ScreenBase play = Add<ScreenBase>("GamePlay");
        play.screenType = ScreenBase.ScreenType.GAME_PLAY;
        AlignOnStart rightPart = Add<AlignOnStart>("RightPart", play.gameObject);
        rightPart.side = AlignOnStart.Side.R;
        GameObject letters = Obj("Letters", rightPart.gameObject, 0, 0);
        Button("Back", rightPart.gameObject, -2, -4, () => ui.OnShowMainMenu());
        GameObject bigImage = Obj("BigImage", play.gameObject, 0, 0);
        GameObject container = Obj("LetterConteiner", bigImage, 0, 0);
        Renderer pattern = Add<Renderer>("BgPatern", play.gameObject);
        pattern.gameObject.AddComponent<ParalaxTexure>().speedX = 0.001f;
        Sorting(pattern.gameObject, SetSortingLayer.SortingLayerType.Mesh, "Background", 1);

        alphabet = Add<AlphabetController>("Alphabet");
        alphabet.startPoint = Obj("StartPoint", letters, -3.5f, 3.5f).transform;
        alphabet.distane5Point = Obj("Distance5Point", letters, -0.5f, 0.5f).transform;
        alphabet.lattersConteiner = letters.transform;
        alphabet.bg = Add<SpriteRenderer>("BG", play.gameObject);
        alphabet.bgPatern = pattern;
        alphabet.bigLetterShadow2 = Add<SpriteRenderer>("Shadow2", container);
        alphabet.bigLetterShadow = Add<SpriteRenderer>("Shadow", container);
        alphabet.bigLetter = Add<SpriteRenderer>("BigLetter", container);
        alphabet.letterImage = Add<SpriteRenderer>("LetterImage", container);
        alphabet.smallLetterPoint = Obj("SmallLetterPoint", container, -2, 2).transform;
        alphabet.letterConteiner = container;
        alphabet.connectPointsBtn = Button("StarsBtn", bigImage, 0, -4, () => ui.OnShowConnectPointsGame()).gameObject;
        Letter tile = Add<Letter>("Letter");
        tile.text = Add<Text>("Text", tile.gameObject);
        tile.imageBG = Obj("ImageBG", tile.gameObject, 0, 0).transform;
        tile.image = Add<Image>("Image", tile.imageBG.gameObject);
        EngineHost.Prefab(tile.gameObject);
        alphabet.laterPrefab = tile;

        stars = Add<ConnectPoints>("StarsPopup");
        stars.popupType = PopupBase.PopupType.MINI_GAME_STARS;
        GameObject star = new GameObject("Star");
        star.AddComponent<Animator>();
        star.AddComponent<SpriteRenderer>();
        EngineHost.Prefab(star);
        stars.pointPrefab = star;
        stars.mainSprite = Add<SpriteRenderer>("MainSprite", stars.gameObject);
        stars.additionalSprites = new[] { Add<SpriteRenderer>("Outline1", stars.gameObject), Add<SpriteRenderer>("Outline2", stars.gameObject) };
        ConnectingStarBtn starBtn = Add<ConnectingStarBtn>("StarBtn", stars.gameObject);
        starBtn.ClicAction = new UnityEvent();
        starBtn.ClicAction.AddListener(() => stars.OnStarPressed());
        stars.starBtn = starBtn.transform;
        stars.lineRenderer = Add<LineRenderer>("Line", stars.gameObject);
        Sorting(stars.lineRenderer.gameObject, SetSortingLayer.SortingLayerType.Line, "Effects", 2);
        stars.tutorialHand = Obj("TutorialHand", stars.gameObject, 0, 0);
        Button("Close", stars.gameObject, 7, 4, () => ui.OnCloseGame());

        ui = Add<GameUIController>("GameUI");
        ui.allScreens = new[] { menu, play };
        ui.allPopups = new PopupBase[] { stars };
        ui.rightPart = rightPart.transform;
        ui.rightPartWPoint = Obj("RightPartWPoint", rightPart.gameObject, -4, 0).transform;
        ui.bigImage = bigImage.transform;
        ui.cam = cam;
        ui.connectPointsController = stars;
    }

    static GameObject Obj(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent, 0, 0).AddComponent<T>();

    static ButtonScript Button(string name, GameObject parent, float x, float y, UnityAction action)
    {
        ButtonScript b = Obj(name, parent, x, y).AddComponent<ButtonScript>();
        b.OneKlickBtn = false;
        b.ClicAction = new UnityEvent();
        b.ClicAction.AddListener(action);
        return b;
    }

    static void Sorting(GameObject go, SetSortingLayer.SortingLayerType type, string layer, int order)
    {
        SetSortingLayer s = go.AddComponent<SetSortingLayer>();
        s.type = type;
        s.sortingLayerName = layer;
        s.sortingOrder = order;
    }

    /// <summary>An object by name; "NAME#N" takes the N-th (from 0) of several with that name.</summary>
    public static GameObject Find(string name)
    {
        string[] p = name.Split('#');
        int n = p.Length > 1 && int.TryParse(p[1], out int i) ? i : 0;
        return EngineHost.objects.Where(o => o.name == p[0]).Skip(n).FirstOrDefault();
    }

    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / EngineHost.frameTime) && !EngineHost.quit; i++) EngineHost.Frame();
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string[] named = { "click", "call", "look" };
        GameObject go = named.Contains(w[0]) && w.Length > 1 ? Find(w[1]) : null;
        if (named.Contains(w[0]) && go == null)
        {
            Console.WriteLine($"No object named {(w.Length > 1 ? w[1] : "")}");
            return;
        }
        float Arg(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait" when w.Length > 1:
                Frames(Arg(1));
                break;
            case "click":
                Camera cam = EngineHost.objects.Select(o => o.GetComponent<Camera>()).First(c => c != null);
                Vector3 at = cam.WorldToScreenPoint(go.transform.position);
                EngineHost.Mouse(at, true, go);
                EngineHost.Frame();
                EngineHost.Mouse(at, false, go);
                EngineHost.Frame();
                break;
            case "drag" when w.Length > 2:
                for (int i = 0; i <= 10; i++)
                {
                    EngineHost.Mouse(new Vector3(Arg(1) + (Arg(2) - Arg(1)) * i / 10, Screen.height / 2f, 0), true, null);
                    EngineHost.Frame();
                }
                EngineHost.Mouse(new Vector3(Arg(2), Screen.height / 2f, 0), false, null);
                EngineHost.Frame();
                break;
            case "key" when w.Length > 1 && w[1] == "escape":
                EngineHost.Key(KeyCode.Escape);
                EngineHost.Frame();
                break;
            case "resize" when w.Length > 2:
                Screen.SetResolution((int)Arg(1), (int)Arg(2), false);
                EngineHost.Frame();
                break;
            case "call" when w.Length > 2:
                go.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "look":
                Console.WriteLine(Look(go));
                break;
            default:
                Console.WriteLine($"Unknown command: {line}");
                break;
        }
    }

    public static string Look(GameObject go)
    {
        string s = $"{go.name} active={go.activeInHierarchy} pos={go.transform.position} scale={go.transform.localScale}";
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Renderer r) s += $" layer={r.sortingLayerName}:{r.sortingOrder} texture={r.material.mainTexture?.name} offset={r.material.GetTextureOffset("_MainTex")}";
            s += c switch
            {
                SpriteRenderer sr => $" sprite={sr.sprite?.name} color={sr.color}",
                LineRenderer l => $" vertices={l.positions.Length}",
                Text t => $" text={t.text}",
                Image i => $" image={i.sprite?.name}",
                AudioSource a => $" clip={a.clip?.name} playing={a.isPlaying} pitch={a.pitch:0.00}",
                Animator an => $" state={an.state}",
                ButtonScript b => $" locked={b.isLocked}",
                _ => ""
            };
        }
        return s;
    }
}
