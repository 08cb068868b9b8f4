// The host's scene: builds, under one inactive root, the objects and references that loading the game's Unity scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Set by Load and cleared by Unload. It stays inactive until the last step of Load, so
    /// AddComponent on its children runs no Awake while the wiring is still going on.
    /// </summary>
    public static GameObject Root { get; private set; }
    /// <summary>
    /// Parent of the templates (Cube, Target, Part, Laser, MissionPopup, FacebookFriend). Load
    /// never activates it, so these objects run no Awake here and serve only as sources for copies.
    /// </summary>
    public static GameObject Prefabs { get; private set; }
    /// <summary>
    /// Keyed by exact runtime type and filled only by the screen loop in Load. Get on any type
    /// outside that array throws KeyNotFoundException.
    /// </summary>
    static Dictionary<Type, Component> scene = new Dictionary<Type, Component>();

    // The singletons are set in Awake, which has not run yet: the scene keeps its screens by type.
    static T Get<T>() where T : Component { return (T)scene[typeof(T)]; }

    /// <summary>Builds the scene and activates it, so every Awake runs after the wiring.</summary>
    public static void Load()
    {
        // Both parents are deactivated before any child is added. Otherwise every AddComponent
        // below would run Awake at once, before its references exist.
        Root = new GameObject("Scene");
        Root.SetActive(false);
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);

        Camera cam = Add<Camera>("Main Camera");
        Cube cube = Prefab<Cube>("Cube");
        cube.gameObject.AddComponent<MeshRenderer>();
        cube.gameObject.AddComponent<BoxCollider>();
        Target target = Prefab<Target>("Target");
        target.gameObject.AddComponent<BoxCollider>();
        Child(target.gameObject, "Mesh1").AddComponent<MeshRenderer>();
        Child(target.gameObject, "Mesh2").AddComponent<MeshRenderer>();
        // A bare GameObject kept under Prefabs only so that it stays inactive.
        GameObject part = new GameObject("Part");
        part.transform.parent = Prefabs.transform;

        Curve curve = Add<Curve>("Curve");
        curve.follower = cam;
        curve.prefab = cube;
        curve.targetPrefab = target;
        // The one Target template serves as both the plain and the bonus target prefab.
        curve.targetBonusPrefab = target;
        curve.cubeKiller = Child(curve.gameObject, "cubeKiller");
        ValuesManager values = Add<ValuesManager>("ValuesManager");
        values.targetPrefab = target;
        values.partPrefab = part;

        // Each of these sixteen screen and popup types gets its own object with a disabled Canvas.
        // The component is recorded in scene because later lines need it before Awake can set any
        // singleton.
        foreach (Type hud in new[] { typeof(HomeHud), typeof(QGHud), typeof(ShopHud), typeof(FacebookHud), typeof(SettingsHud), typeof(GameHud),
            typeof(GameProHud), typeof(PauseHud), typeof(ContinueHud), typeof(GameOverHud), typeof(QuitHud), typeof(MenuBarHud),
            typeof(AskPopup), typeof(TutoPopup), typeof(GameServicesPopup), typeof(Statpopup) })
        {
            GameObject g = new GameObject(hud.Name);
            g.transform.parent = Root.transform;
            Canvas canvas = g.AddComponent<Canvas>();
            canvas.enabled = false;
            Component c = g.AddComponent(hud);
            scene[hud] = c;
            // The as-cast yields null for types that are not MessagePopup. Only popups get
            // destroyme cleared and the canvas they were just given.
            MessagePopup popup = c as MessagePopup;
            if (popup != null) { popup.destroyme = false; popup.myCanvas = canvas; }
        }
        // Kept under Prefabs because HudManager instantiates copies of it. Its canvas starts
        // disabled, like the screens' canvases.
        MissionPopup missionPopup = Prefab<MissionPopup>("MissionPopup");
        missionPopup.myCanvas = missionPopup.gameObject.AddComponent<Canvas>();
        missionPopup.myCanvas.enabled = false;

        Player player = Add<Player>("Player");
        player.curve = curve;
        player._timer = Child(player.gameObject, "Timer").AddComponent<Timer>();
        // The time bars are made as children of the game HUD objects through UI, which adds a
        // RectTransform first.
        player.timeBar = UI<Image>(Get<GameHud>(), "timeBar");
        player.timeBarPro = UI<Image>(Get<GameProHud>(), "timeBarPro");
        player.lineRdrPrefab = Prefab<LineRenderer>("Laser");

        SurchauffeBar bar = Add<SurchauffeBar>("SurchauffeBar");
        // Fifteen images per HUD, named barre0 to barre14 and barrePro0 to barrePro14. Colors use
        // i / 14f, so index 0 is pure green, 14 is pure red and 7 is the halfway blend at 0.5.
        bar.barres = Enumerable.Range(0, 15).Select(i => UI<Image>(Get<GameHud>(), "barre" + i)).ToArray();
        bar.barresPro = Enumerable.Range(0, 15).Select(i => UI<Image>(Get<GameProHud>(), "barrePro" + i)).ToArray();
        bar.Colors = Enumerable.Range(0, 15).Select(i => Color.Lerp(Color.green, Color.red, i / 14f)).ToArray();
        bar.filterList = new[] { UI<Image>(Get<GameHud>(), "filter").gameObject, UI<Image>(Get<GameProHud>(), "filterPro").gameObject };

        // The sliders are created before SoundManager, so its soundSliders list holds the very
        // same Slider objects the two HUDs use.
        Get<SettingsHud>().SoundSlider = UI<Slider>(Get<SettingsHud>(), "SoundSlider");
        Get<PauseHud>().SoundSlider = UI<Slider>(Get<PauseHud>(), "SoundSlider");
        Add<SoundManager>("SoundManager").soundSliders = new List<Slider> { Get<SettingsHud>().SoundSlider, Get<PauseHud>().SoundSlider };
        Get<SettingsHud>().OpacitySlider = UI<Slider>(Get<SettingsHud>(), "OpacitySlider");
        Get<PauseHud>().OpacitySlider = UI<Slider>(Get<PauseHud>(), "OpacitySlider");
        // Each listener ignores the value and calls the HUD's handler. Get runs inside the lambda,
        // so the HUD is looked up again on each change.
        Get<SettingsHud>().SoundSlider.onValueChanged.AddListener(v => Get<SettingsHud>().SoundSliderChanged());
        Get<SettingsHud>().OpacitySlider.onValueChanged.AddListener(v => Get<SettingsHud>().OpacitySliderChanged());
        Get<PauseHud>().SoundSlider.onValueChanged.AddListener(v => Get<PauseHud>().SoundSliderChanged());
        Get<PauseHud>().OpacitySlider.onValueChanged.AddListener(v => Get<PauseHud>().OpacitySliderChanged());

        GoldManager gold = Add<GoldManager>("GoldManager");
        gold.goldLabels = new List<Text> { UI<Text>(Get<HomeHud>(), "gold"), UI<Text>(Get<QGHud>(), "gold") };
        RankManager rank = Add<RankManager>("RankManager");
        rank.xpCircle = new List<Image> { UI<Image>(Get<HomeHud>(), "xpCircle"), UI<Image>(Get<QGHud>(), "xpCircle") };
        rank.rankLabels = new List<Text> { UI<Text>(Get<HomeHud>(), "rank"), UI<Text>(Get<QGHud>(), "rank") };
        MissionManager missions = Add<MissionManager>("MissionManager");
        // Reparented under the QGHud object, so it is activated and deactivated along with that
        // screen's object.
        missions.transform.parent = Get<QGHud>().transform;

        HudManager manager = Add<HudManager>("HudManager");
        manager.missionPopupPrefab = missionPopup;
        FacebookHud facebook = Get<FacebookHud>();
        // The friend template gets a TweenPosition, while ff1 to ff4 are separate instances built
        // inside the Facebook HUD.
        FacebookFriend friend = Prefab<FacebookFriend>("FacebookFriend");
        friend.gameObject.AddComponent<TweenPosition>();
        facebook.friendPrefab = friend;
        facebook.ff1 = UI<FacebookFriend>(facebook, "ff1");
        facebook.ff2 = UI<FacebookFriend>(facebook, "ff2");
        facebook.ff3 = UI<FacebookFriend>(facebook, "ff3");
        facebook.ff4 = UI<FacebookFriend>(facebook, "ff4");
        Get<GameServicesPopup>().HomeImg = UI<Image>(Get<HomeHud>(), "GameServicesImg");
        Get<MenuBarHud>().statFont = new Font { name = "statFont" };

        Add<FPSDisplay>("FPSDisplay");
        FogBox fog = Add<FogBox>("FogBox");
        fog.gameObject.AddComponent<MeshFilter>();
        fog.gameObject.AddComponent<MeshRenderer>();
        Add<GameServicesManager>("GameServicesManager");
        Add<SoundBank>("SoundBank").gameObject.AddComponent<SoundEventManager>();
        PluginScript plugin = Add<PluginScript>("PluginScript");
        plugin.googlshare = "https://store.example/railshooter";
        plugin.minipage = "https://page.example/railshooter";
        Add<FacebookPlugin>("FacebookPlugin");
        Add<VideoReward>("VideoReward");
        Add<AppOfTheDayU5>("AppOfTheDayU5");

        // Fill runs after all explicit wiring. It only fills references that are still null or
        // empty, so the assignments above stay. Filling Prefabs as well gives each template its
        // references before any copy is made from it.
        foreach (GameObject g in new[] { Root, Prefabs }) Fill(g);
        // Set after Fill, since Fill puts one made element into any empty List of a component
        // type; this leaves allFriends empty.
        facebook.allFriends = new List<FacebookFriend>();
        // Prefabs stays inactive, so only objects under Root wake up in this pass.
        Root.SetActive(true);
    }

    /// <summary>Unloads the scene, as a test's end or a new start would.</summary>
    public static void Unload()
    {
        Engine.Unload();
        Root = Prefabs = null;
    }

    /// <summary>
    /// Scene objects go under Root through Add, templates under Prefabs through Prefab. Both build
    /// the object with Child.
    /// </summary>
    static T Add<T>(string name) where T : Component
    {
        GameObject g = Child(Root, name);
        return g.AddComponent<T>();
    }

    static T Prefab<T>(string name) where T : Component { return Child(Prefabs, name).AddComponent<T>(); }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// The RectTransform is added before T and replaces the plain Transform, giving UI components
    /// such as Image, Text and Slider a rect to lay out in.
    /// </summary>
    static T UI<T>(Component owner, string name) where T : Component
    {
        GameObject g = Child(owner.gameObject, name);
        g.AddComponent<RectTransform>();
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Depth first: the object's own components come first, then each child's subtree in child
    /// order.
    /// </summary>
    static IEnumerable<Component> Components(GameObject g)
    {
        return g.GetComponents<Component>().Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Components(g.transform.GetChild(i).gameObject)));
    }

    /// <summary>Fills every null serialized reference of a UI or GameObject type with a child named after its field, each PlayerPreference with its field name as key.</summary>
    static void Fill(GameObject g)
    {
        // ToList takes a snapshot first, because filling adds child objects and components while
        // the walk is running. Components from the assembly that defines GameObject are skipped.
        foreach (Component c in Components(g).ToList())
            if (c.GetType().Assembly != typeof(GameObject).Assembly) FillFields(c, c);
    }

    static void FillFields(object o, Component owner)
    {
        // Walks from the runtime type up to MonoBehaviour, so Unity's base fields are left alone.
        // DeclaredOnly keeps each inherited field from being seen twice. For a plain serializable
        // object the walk goes on until the type is null.
        for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field counts only if it is public or marked SerializeField, and is not
                // readonly, NonSerialized or HideInInspector.
                if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                object v = f.GetValue(o);
                Type ft = f.FieldType;
                if (ft == typeof(string)) { if (v == null) f.SetValue(o, ""); }
                else if (ft == typeof(PlayerPreference)) { if (v == null) f.SetValue(o, v = new PlayerPreference()); ((PlayerPreference)v).key = f.Name; }
                else if (ft == typeof(PlayerPreferenceBool)) { if (v == null) f.SetValue(o, v = new PlayerPreferenceBool()); ((PlayerPreferenceBool)v).key = f.Name; }
                else if (Fillable(ft)) { if (v as UnityEngine.Object == null) f.SetValue(o, Make(ft, f.Name, owner)); }
                else if (ft.IsArray && Fillable(ft.GetElementType()))
                {
                    // Only a null or empty array gets one made element. A non-empty array is left
                    // as it is, even if its elements are null.
                    if (v == null || ((Array)v).Length == 0)
                    {
                        Array a = Array.CreateInstance(ft.GetElementType(), 1);
                        a.SetValue(Make(ft.GetElementType(), f.Name, owner), 0);
                        f.SetValue(o, a);
                    }
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Fillable(ft.GetGenericArguments()[0]))
                {
                    // An existing list object is kept and topped up only when it is empty.
                    IList l = (IList)v ?? (IList)Activator.CreateInstance(ft);
                    if (l.Count == 0) l.Add(Make(ft.GetGenericArguments()[0], f.Name, owner));
                    f.SetValue(o, l);
                }
                else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && !ft.IsGenericType && !ft.IsArray && !typeof(UnityEngine.Object).IsAssignableFrom(ft))
                {
                    // A nested serializable object is created if null. It is recursed into only
                    // when its type comes from another assembly than Scene's, with the same owner,
                    // so anything it needs is made under that component's object.
                    if (v == null) f.SetValue(o, v = Activator.CreateInstance(ft));
                    if (ft.Assembly != typeof(Scene).Assembly) FillFields(v, owner);
                }
            }
    }

    /// <summary>
    /// The five asset types plus any concrete Component type; abstract component types cannot be
    /// added, so they are left as they are.
    /// </summary>
    static bool Fillable(Type t)
    {
        return t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(Material) || t == typeof(Font) || t == typeof(AudioClip)
            || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
    }

    /// <summary>
    /// Assets are made bare and named after the field. A GameObject or component is built as a
    /// child of owner with a RectTransform. Example: a field Image icon on HomeHud becomes a child
    /// named icon carrying an Image. A new component is filled in turn, as its own owner, so its
    /// needs hang beneath it.
    /// </summary>
    static object Make(Type t, string name, Component owner)
    {
        if (t == typeof(Sprite)) return new Sprite { name = name };
        if (t == typeof(Material)) return new Material((Shader)null) { name = name };
        if (t == typeof(Font)) return new Font { name = name };
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        GameObject g = Child(owner.gameObject, name);
        g.AddComponent<RectTransform>();
        if (t == typeof(GameObject)) return g;
        Component c = g.AddComponent(t);
        FillFields(c, c);
        return c;
    }
}
