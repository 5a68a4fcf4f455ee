// The host's part that Unity plays for the app: the scene built in code, the player loop run frame
// by frame, and clicks typed on standard input, a line a step (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each helper creates the object it names and returns it, so Build can assign the result straight
/// to the script field that expects it. The names given here are the names that Commands.Find paths
/// match and that show prints.
/// </summary>
public static class Scene
{
    /// <summary>
    /// A null parent leaves the object with no parent. The first part of a Find path is matched
    /// against the objects that Engine.Roots returns.
    /// </summary>
    static GameObject Node(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The mesh gets the four UV corners (0,0), (1,0), (1,1) and (0,1), which show prints as "uv.x
    /// 0,1,1,0". Any change a script makes to them therefore appears in that output.
    /// </summary>
    static GameObject Surface(string name, Transform parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<MeshFilter>().mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// The spinner child starts inactive, so only UISpinner.Play makes it visible. Because the
    /// child is named Spinner, it can be reached by a path ending in /Spinner.
    /// </summary>
    static UISpinner Spinner(GameObject owner)
    {
        UISpinner spinner = owner.AddComponent<UISpinner>();
        spinner.spinner = Node("Spinner", owner.transform);
        spinner.spinner.SetActive(false);
        return spinner;
    }

    /// <summary>Builds the scene that the app's scripts expect, wired as their fields and Find calls say.</summary>
    public static void Build()
    {
        Engine.Reset();
        Color white = new Color(1, 1, 1), orange = new Color(1, 0.6f, 0);
        Node("EventSystem").AddComponent<GazeInputModule>();
        Node("Environment").AddComponent<EnvironmentController>();

        // Prefabs: kept out of the scene, copied by Instantiate.
        GameObject page = Engine.Prefab(Node("Page"));
        page.AddComponent<Page>();
        GameObject videoButton = Engine.Prefab(Node("VideoButton"));
        videoButton.AddComponent<RawImage>();
        Spinner(videoButton);
        YoutubeVideoButton video = videoButton.AddComponent<YoutubeVideoButton>();
        video.image = videoButton.GetComponent<RawImage>();
        video.text = Label("Title", videoButton.transform, string.Empty);
        video.blackTexture = new Texture2D(4, 4);
        GameObject playlistButton = Engine.Prefab(Node("PlaylistButton"));
        playlistButton.AddComponent<YoutubePlaylistButton>().text = Label("Title", playlistButton.transform, string.Empty);
        GameObject galleryButton = Engine.Prefab(Node("GalleryButton"));
        galleryButton.AddComponent<Image>();
        galleryButton.AddComponent<GalleryButton>().text = Label("Title", galleryButton.transform, string.Empty);

        GameObject canvas = Node("Canvas");
        Transform c = canvas.transform;
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.selectedNavigationColor = orange;
        menu.normalNavigationColor = white;
        menu.navigationBar = Node("NavigationBar", c);
        menu.appsText = Label("Apps", menu.navigationBar.transform, "KEY_APPS");
        menu.galleryText = Label("Gallery", menu.navigationBar.transform, "KEY_GALLERY");
        menu.youtubeText = Label("Video", menu.navigationBar.transform, "KEY_VIDEO");
        menu.topView = Node("TopView", c);
        SortingHighlighter channels = Node("Channels", menu.topView.transform).AddComponent<SortingHighlighter>();
        channels.normalColor = white;
        channels.selectedColor = orange;
        foreach (string channel in new[] { "Popular", "Music", "Sports", "Gaming", "360" })
            Label("Label", Node(channel, channels.transform).transform, channel);
        // GetChild(0) is the Popular node, the first name in the list above, so that channel is
        // the one selected by default.
        channels.DefaultSelected = channels.transform.GetChild(0).gameObject;
        menu.mainView = Node("MainView", c);
        menu.appsView = Node("AppsView", c);

        menu.videoView = Node("VideoView", c);
        Spinner(menu.videoView);
        YoutubePageController pager = menu.videoView.AddComponent<YoutubePageController>();
        pager.PagePrefab = page;
        pager.youtubeButtonPrefab = videoButton;
        pager.youtubePlaylistButtonPrefab = playlistButton;
        pager.itemsPerPage = 3;
        pager.appPagingControls = Node("Paging", menu.videoView.transform);
        pager.indexText = Label("Index", pager.appPagingControls.transform, string.Empty);

        menu.galleryView = Node("GalleryView", c);
        menu.galleryView.AddComponent<LauncherGallery>().appButtonPrefab = galleryButton;
        menu.settingsView = Node("SettingsView", c);
        menu.settingsView.AddComponent<SettingsPanel>();
        Label("Title", menu.settingsView.transform, "KEY_SETTINGS");
        Label("Gaze", menu.settingsView.transform, "KEY_GAZE");
        Label("Click", menu.settingsView.transform, "KEY_CLICK");
        menu.searchView = Node("SearchView", c);
        menu.youkuPrompt = Label("YoukuPrompt", c, "KEY_INSTALL").gameObject;
        Label("Welcome", c, string.Empty).gameObject.AddComponent<LocalizedPureText>().localizedKey = "KEY_WELCOME";

        // The plane's player is the one the transport controls drive. Its m_TargetMaterial is
        // replaced with two empty slots instead of the single slot the field starts with.
        MediaPlayerCtrl planePlayer = Surface("VideoPlane", null).AddComponent<MediaPlayerCtrl>();
        planePlayer.m_TargetMaterial = new GameObject[2];
        Surface("Sphere", null).AddComponent<MediaPlayerCtrl>();

        GameObject player = Node("VideoPlayer");
        Transform p = player.transform;
        TransportControls controls = player.AddComponent<TransportControls>();
        controls.mediaPlayerControl = planePlayer;
        controls.header = Node("Header", p);
        controls.youtubeTitleInfoPanel = Label("Title", controls.header.transform, string.Empty);
        controls.infoButton = Node("InfoButton", p);
        controls.infoPanel = Node("InfoPanel", p);
        controls.youtubeDescriptionInfoPanel = Label("Description", controls.infoPanel.transform, string.Empty);
        controls.youtubAuthorInfoPanel = Label("Author", controls.infoPanel.transform, string.Empty);
        controls.youtubeCountInfoPanel = Label("Views", controls.infoPanel.transform, string.Empty);
        controls.button2D = Node("Button2D", p);
        controls.button360 = Node("Button360", p);
        controls.buttonPlay = Node("Play", p);
        controls.buttonPause = Node("Pause", p);
        controls.toggleVolume = Node("Volume", p);
        controls.videoControls = Node("Controls", p);
        controls.slider = Node("Slider", controls.videoControls.transform).AddComponent<Slider>();
        controls.currentTime = Label("CurrentTime", controls.videoControls.transform, string.Empty);
        controls.endTime = Label("EndTime", controls.videoControls.transform, string.Empty);
        controls.dummyTexture = new Texture2D(1, 1);
        controls.video360Surface = Surface("Surface360", p);
        controls.video360Surface_Stereo_L = Surface("Surface360L", p);
        controls.video360Surface_Stereo_L.AddComponent<UpdateCubeTexCoordL>();
        controls.video360Surface_Stereo_R = Surface("Surface360R", p);
        controls.video360Surface_Stereo_R.AddComponent<UpdateCubeTexCoordR>();
        // Surface2D sits under its own parent so that parent can be scaled, and show prints an
        // "x-scale" only when a node's x scale differs from 1.
        controls.video2DSurfaceScaleParent = Node("Surface2DParent", p);
        controls.video2DSurface = Surface("Surface2D", controls.video2DSurfaceScaleParent.transform);

        Node("YoutubeEnabler").AddComponent<YoutubeEnabler>();
        GameObject sign = Node("Sign");
        sign.AddComponent<TextMesh>();
        sign.AddComponent<LocalizedText>().localizedKey = "KEY_WELCOME";
    }
}

/// <summary>
/// Turns each input line into either a built-in command or a method call or field set on a
/// component of an object found by path. Each handled command ends with at least one Engine.Frame,
/// so scripts react before the next line is read.
/// </summary>
public static class Commands
{
    /// <summary>The object at a path of names from a root; a number is an index among the children.</summary>
    public static GameObject Find(string path)
    {
        // The first part names a root object, and each later part names a child. For example,
        // Canvas/TopView/Channels/0 goes through the Canvas root, then TopView, then Channels,
        // then the child at index 0, which is Popular.
        string[] parts = path.Split('/');
        GameObject go = Engine.Roots().FirstOrDefault(r => r.name == parts[0]);
        foreach (string part in parts.Skip(1))
        {
            if (go == null) break;
            Transform t = go.transform;
            // Any part that parses as an int is always taken as an index, never as a name. So the
            // channel named 360 is reached as Channels/4, not Channels/360. Among children that
            // share a name, the first one wins.
            go = int.TryParse(part, out int i) ? (i < t.childCount ? t.GetChild(i).gameObject : null)
                : t.Cast<Transform>().FirstOrDefault(x => x.gameObject.name == part)?.gameObject;
        }
        // Once a part matches nothing, go stays null and the loop stops. The message then names
        // the whole path rather than the part that failed.
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    /// <summary>
    /// Converts the argument text to a parameter or field type. GameObject text is treated as a
    /// Find path, BaseEventData becomes a new empty event whatever the text, and enums are parsed
    /// by member name. Everything else goes through ChangeType with the invariant culture, so
    /// decimals always use a dot, and an empty argument for a number type throws.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(GameObject)) return Find(text);
        if (type == typeof(BaseEventData)) return new BaseEventData();
        if (type.IsEnum) return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Runs one input line, as the README's input language says.</summary>
    public static void Run(string line)
    {
        // Splitting into at most three words keeps the rest of the line as one argument. For
        // example, the line "A/B Method x y" gives target A/B, member Method and argument "x y".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing, and no frame runs for them.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "wait":
                // Frames run until the summed deltaTime reaches the given number of seconds. If
                // each frame's deltaTime were 0.1, then after three frames t would be about 0.3
                // but could fall just short because of float rounding. The 0.001 slack stops a
                // "wait 0.3" from running a fourth frame.
                for (float t = 0; t < float.Parse(words[1], CultureInfo.InvariantCulture) - 0.001f; t += Time.deltaTime) Engine.Frame();
                return;
            case "pause":
            case "resume":
                // The pause state is set first and then one frame runs, so scripts observe the
                // change right away.
                Engine.Pause(words[0] == "pause");
                Engine.Frame();
                return;
            case "trigger":
                // Triggered is true for exactly one frame and then cleared, so a script that reads
                // it sees one press per trigger line.
                GvrViewer.Instance.Triggered = true;
                Engine.Frame();
                GvrViewer.Instance.Triggered = false;
                return;
            case "show":
                foreach (GameObject root in Engine.Roots()) Show(root, 0);
                return;
        }
        // Any other first word is a path to a target object, and the second word is the name of a
        // member on one of its components.
        GameObject target = Find(words[0]);
        string argument = words.Length > 2 ? words[2] : string.Empty;
        // Components are tried in the order GetComponents returns them. The first component with a
        // matching method or field handles the line, and the rest are not touched.
        foreach (Component component in target.GetComponents<Component>())
        {
            // With an argument the one-parameter form is taken, without one the form with none if there is one.
            MethodInfo method = component.GetType().GetMethods().Where(m => m.Name == words[1] && m.GetParameters().Length < 2)
                .OrderBy(m => m.GetParameters().Length == (words.Length > 2 ? 1 : 0) ? 0 : 1).FirstOrDefault();
            // A method of that name takes precedence over a field of the same name. Properties
            // match only through their accessor names, for example set_value with one argument.
            FieldInfo field = component.GetType().GetField(words[1]);
            if (method != null)
            {
                ParameterInfo[] parameters = method.GetParameters();
                // The single argument is converted once for each parameter, so a method with no
                // parameters ignores the argument and a method with one parameter receives it.
                method.Invoke(component, parameters.Select(x => Convert(argument, x.ParameterType)).ToArray());
            }
            else if (field != null) field.SetValue(component, Convert(argument, field.FieldType));
            else continue;
            // Exactly one frame runs after a successful call or set, and then the line is done.
            Engine.Frame();
            return;
        }
        // Reached only when none of the target's components has a public method with at most one
        // parameter, or a field, by that name.
        throw new ArgumentException(words[0] + " has no " + words[1]);
    }

    /// <summary>
    /// Prints the active part of the tree, indented two spaces per level. An inactive object is
    /// skipped together with all its children, so hidden views and an inactive spinner do not
    /// appear.
    /// </summary>
    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        string line = new string(' ', depth * 2) + go.name;
        // Only a y position other than 0 and an x scale other than 1 are printed, so default
        // transforms add nothing to the line.
        if (go.transform.localPosition.y != 0) line += " y=" + go.transform.localPosition.y;
        if (go.transform.localScale.x != 1) line += " x-scale " + go.transform.localScale.x;
        foreach (Component component in go.GetComponents<Component>())
        {
            // Each component type adds its own details. An Image without a sprite or a RawImage
            // without a texture matches no case and adds nothing.
            switch (component)
            {
                case Text t: line += " \"" + t.text + "\" " + t.color; break;
                case TextMesh t: line += " \"" + t.text + "\""; break;
                case Image i when i.sprite != null: line += " image " + i.sprite.texture.width + "x" + i.sprite.texture.height; break;
                case RawImage i when i.texture != null: line += " texture " + i.texture.width + "x" + i.texture.height; break;
                case Slider s: line += " slider " + s.value + "/" + s.maxValue; break;
                case MeshFilter f: line += " uv.x " + string.Join(",", f.mesh.uv.Select(v => v.x)); break;
                case MeshRenderer r:
                    Material m = r.material;
                    line += (m.mainTexture != null ? " texture " + m.mainTexture.width + "x" + m.mainTexture.height : string.Empty)
                        + " offset " + m.offset + " scale " + m.scale;
                    break;
                case MediaPlayerCtrl v:
                    // Prints the player state, then position/duration in milliseconds, then the
                    // video frame size read from the file.
                    line += " " + v.GetCurrentState() + " " + v.GetSeekPosition() + "/" + v.GetDuration() + " ms " + v.GetVideoWidth() + "x" + v.GetVideoHeight();
                    break;
                case GazeInputModule g: line += " gaze " + (g.gazeEnabled ? "on" : "off"); break;
                case EnvironmentController e: line += " state " + e.state; break;
            }
        }
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }

    public static void Main()
    {
        Scene.Build();
        // One frame runs before any input is read, so the scene has been through the loop once
        // before the first command.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Each input line is echoed with a "> " prefix, so the output reads as a transcript.
            // An error prints "? " and the innermost exception's message, which for reflected
            // calls is the script's own exception rather than the invocation wrapper.
            Console.WriteLine("> " + line);
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("? " + (e.GetBaseException().Message)); }
        }
    }
}
