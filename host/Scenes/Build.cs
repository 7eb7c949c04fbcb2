// What the scene builders share: objects, UI rects, buttons wired as in the inspector, prefabs and blank art.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Build
{
    /// A world object under `parent` at local position `at`.
    public static GameObject Go(string name, Transform parent = null, Vector3 at = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        return go;
    }

    /// A world object that carries the component T.
    public static T Go<T>(string name, Transform parent = null, Vector3 at = default) where T : Component =>
        Go(name, parent, at).AddComponent<T>();

    /// A UI rect under `parent`, anchored at its centre, at `at` (anchored position) with `size`.
    public static RectTransform Ui(string name, Transform parent, Vector2 at = default, Vector2 size = default)
    {
        var go = new GameObject(name);
        var rt = go.AddComponent<RectTransform>();
        if (parent != null) rt.SetParent(parent, false);
        rt.sizeDelta = size == default ? new Vector2(100, 100) : size;
        rt.anchoredPosition = at;
        return rt;
    }

    /// A UI rect with a component T (Image, Text...).
    public static T Ui<T>(string name, Transform parent, Vector2 at = default, Vector2 size = default) where T : Component =>
        Ui(name, parent, at, size).gameObject.AddComponent<T>();

    /// An overlay canvas laid over the screen, with a raycaster so that taps reach its buttons.
    public static Canvas Canvas(string name, int sortingOrder = 0)
    {
        var canvas = new GameObject(name).AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = sortingOrder;
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        return canvas;
    }

    /// An image with a blank sprite named `sprite`.
    public static Image Image(string name, Transform parent, Vector2 at = default, Vector2 size = default, string sprite = null)
    {
        var image = Ui<Image>(name, parent, at, size);
        image.sprite = Sprite(sprite ?? name);
        return image;
    }

    public static Text Text(string name, Transform parent, string text = "", Vector2 at = default, Vector2 size = default)
    {
        var t = Ui<Text>(name, parent, at, size);
        t.text = text;
        return t;
    }

    /// A UI button whose onClick calls `method` on `target`, as the inspector wires it.
    public static UnityEngine.UI.Button Button(string name, Transform parent, Vector2 at, Vector2 size, Object target = null, string method = null, object argument = null)
    {
        var image = Image(name, parent, at, size);
        var button = image.gameObject.AddComponent<UnityEngine.UI.Button>();
        if (target != null) button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    public static Toggle Toggle(string name, Transform parent, Vector2 at, Vector2 size, Object target = null, string method = null)
    {
        var image = Image(name, parent, at, size);
        var toggle = image.gameObject.AddComponent<Toggle>();
        toggle.isOn = true; // on, as Unity's UI menu makes a toggle (set before the listener: no call)
        if (target != null) toggle.onValueChanged.AddPersistentListener(target, method);
        return toggle;
    }

    /// A popup panel on `canvas`, hidden until the game shows it.
    public static PopupController Popup(Transform canvas, string name, Popups type, float width = 1000f)
    {
        var popup = Image(name, canvas, Vector2.zero, new Vector2(width, 700f)).gameObject.AddComponent<PopupController>();
        popup.popupType = type;
        popup.gameObject.SetActive(false);
        return popup;
    }

    /// The scene's event system: turns the player's pointer into UI events.
    public static EventSystem EventSystem() => new GameObject("EventSystem").AddComponent<EventSystem>();

    /// An orthographic camera; the first one tagged MainCamera is Camera.main.
    public static Camera Camera(string name, Vector3 at, float size, bool main = true)
    {
        var cam = Go<Camera>(name, null, at);
        cam.orthographic = true;
        cam.orthographicSize = size;
        if (main) cam.gameObject.tag = "MainCamera";
        return cam;
    }

    /// Makes `go` an inactive template that Instantiate copies.
    public static GameObject Prefab(GameObject go) => Engine.Prefab(go);

    /// Missing art: a blank placeholder named as the code expects.
    public static Sprite Sprite(string name) => Resources.Load<Sprite>(name);
    public static AudioClip Clip(string name) => Resources.Load<AudioClip>(name);
    public static T Asset<T>(string name) where T : Object => Resources.Load<T>(name);

    /// A scene's SoundController: an AudioSource, a sound prefab (AudioSource + SoundSource, for looped and
    /// placed sounds) and one blank clip for each value of the game's `Sounds`.
    public static SoundController SoundController()
    {
        var sc = Go<SoundController>("SoundController");
        sc.source = sc.gameObject.AddComponent<AudioSource>();
        var sound = Go<AudioSource>("Sound");
        sound.gameObject.AddComponent<SoundSource>().source = sound;
        sc.prefabSound = Prefab(sound.gameObject);
        var names = System.Enum.GetNames(typeof(Sounds));
        sc.sounds = new Sound[names.Length];
        for (int i = 0; i < names.Length; i++) sc.sounds[i] = new Sound { name = names[i], clips = new[] { Clip(names[i]) } };
        return sc;
    }

    /// The looping music player every scene carries: made first, so that the room's (kept across scenes) or this
    /// one is there before a controller's Start asks for its tracks; a second copy removes itself.
    public static MusicController MusicController()
    {
        var music = Go<MusicController>("MusicController");
        music.sourceMusic = music.gameObject.AddComponent<AudioSource>();
        music.sourceMusic.loop = true;
        music.tracks = new[] { Clip("MainTheme") };
        music.jumper = Clip("JumperTheme");
        music.basketball = new[] { Clip("Basketball1"), Clip("Basketball2") };
        music.basketballOther = new[] { Clip("BasketballOther1"), Clip("BasketballOther2") };
        music.football = new[] { Clip("Football1"), Clip("Football2"), Clip("Football3") };
        return music;
    }

    /// The football shirts of the Football scene's win popup and of the room's trophy, by the ids FootballTrophies'
    /// country table names (up to 15): blank sprites "Shirt<id>", every signature spot at the shirt's centre (art).
    public static FootballTrophyData[] FootballShirts(int signatures)
    {
        var shirts = new FootballTrophyData[16];
        for (int i = 0; i < shirts.Length; i++)
        {
            shirts[i] = ScriptableObject.CreateInstance<FootballTrophyData>();
            shirts[i].name = "Shirt" + i;
            shirts[i].rewardSprite = Sprite("Shirt" + i);
            shirts[i].signatureDatas = new CustomSignatureData[signatures];
            for (int j = 0; j < signatures; j++) shirts[i].signatureDatas[j] = new CustomSignatureData(Vector3.zero, Color.black);
        }
        return shirts;
    }
}
