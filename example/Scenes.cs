// The game's two scenes, built in code as the Unity scenes would hold them: the loader, and
// scene_Start with the game controller, the Canvas with its menu prefabs, the player, the camera
// rig, the skis and a ski-flying hill of boxes (x forward, y up, the take-off edge at the origin).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DralaLin.Ad;
using DralaLin.UI;

/// <summary>
/// Each scene is built by a method registered under its name, so its objects and their field links
/// are set by code when the scene is built, not when Register runs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The name Program loads first; the start scene is registered under its literal name in
    /// Register.
    /// </summary>
    public const string Loader = "scene_Loader";

    /// <summary>
    /// Registers both scenes; ServerCommunication points at host:port.
    /// </summary>
    public static void Register(string host, int port)
    {
        SceneManager.AddScene(Loader, BuildLoader);
        // The lambda captures host and port, so BuildStart gets them whenever this scene is built.
        SceneManager.AddScene("scene_Start", () => BuildStart(host, port));
    }

    private static void BuildLoader()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        // GameLoader and InitializeGame share the Loader object, and the Scrollbar made next is
        // linked into GameLoader's scrollbar field.
        GameLoader loader = Child(canvas, "Loader").AddComponent<GameLoader>();
        loader.gameObject.AddComponent<InitializeGame>();
        loader.scrollbar = Child(canvas, "Scrollbar").AddComponent<Scrollbar>();
    }

    /// <summary>
    /// Builds the hill and its triggers, then the player, camera rig and skis, then the
    /// controller's components, and last the Canvas with MenuManager, whose prefabs are wired to
    /// the InputController made on the controller.
    /// </summary>
    private static void BuildStart(string host, int port)
    {
        GameObject controller = new GameObject("GameController");
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));

        // The hill: in-run 75 m at 35°, table 7 m at 11° to the edge, landing slope from 4 m below
        // the edge falling 0.62 m a metre for 230 m, out-run 0.2 m a metre for 60 m, then flat.
        Vector3 edge = Vector3.zero;
        // Along(11) is about (0.982, -0.191), so the table starts 6.87 m behind the edge and 1.34
        // m above it.
        Vector3 tableTop = edge - Along(11) * 7;
        // The in-run bends into the table over its last metres, in steps of 6°.
        Vector3 bendTop = tableTop - (Along(17) + Along(23) + Along(29)) * 2;
        // 69 m of straight in-run plus three 2 m bend pieces give 75 m; the top lands near (-68.9,
        // 43.3, 0), about 43 m above the edge.
        Vector3 inRunTop = bendTop - Along(35) * 69;
        // The landing slope starts 4 m straight below the edge, not at it, so a jumper leaving the
        // edge drops before any ground is under him.
        Vector3 landingTop = new Vector3(0, -4, 0);
        // 230 m at 0.62 m a metre falls 142.6 m, so the landing slope ends at (230, -146.6, 0) and
        // the out-run at (290, -158.6, 0).
        Vector3 landingEnd = landingTop + new Vector3(230, -230 * 0.62f, 0);
        Vector3 outRunEnd = landingEnd + new Vector3(60, -60 * 0.2f, 0);
        GameObject hill = new GameObject("Hill");
        Slope(hill, "InRun", inRunTop, bendTop);
        Vector3 bend = bendTop;
        foreach (float angle in new float[] { 29, 23, 17 })
        {
            // Starting at bendTop with the steepest piece, each 2 m piece runs from the current
            // point and the point then moves to its end, so the pieces join end to end and the
            // last meets the table.
            Slope(hill, "Bend" + angle, bend, bend + Along(angle) * 2);
            bend += Along(angle) * 2;
        }
        Slope(hill, "Table", tableTop, edge);
        Slope(hill, "LandingSlope", landingTop, landingEnd);
        Slope(hill, "OutRun", landingEnd, outRunEnd);
        Slope(hill, "Flat", outRunEnd, outRunEnd + new Vector3(300, 0, 0));
        GameObject startPosition = Child(hill, "StartPosition");
        // Standing 0.5/cos 35° ≈ 0.61 m straight up from a 35° slope is 0.5 m from it at right
        // angles, the player's sphere radius, so the sphere starts resting on the in-run 1 m below
        // its top.
        startPosition.transform.position = inRunTop + Along(35) + new Vector3(0, 0.5f / (float)Math.Cos(35 * Mathf.Deg2Rad), 0);

        // The player and what follows him.
        GameObject player = new GameObject("Player");
        player.transform.position = startPosition.transform.position;
        player.AddComponent<Rigidbody>().mass = 70;
        player.AddComponent<SphereCollider>().radius = 0.5f;
        Jumper jumper = player.AddComponent<Jumper>();
        foreach (Type phase in new[] { typeof(InRunPhase), typeof(TakeOffMovePhase), typeof(FlyedPhase), typeof(LandingPhase), typeof(ExitPhase), typeof(FinishPhase), typeof(TumblePhase) })
        {
            player.AddComponent(phase);
        }
        GameObject follow = new GameObject("PlayerFollow");
        follow.AddComponent<PlayerFollow>();
        // The camera hangs below CameraRig below PlayerFollow, so the rig and the camera clips
        // move relative to PlayerFollow.
        UpdatePosAndRot rig = Child(follow, "CameraRig").AddComponent<UpdatePosAndRot>();
        GameObject camera = Child(rig.gameObject, "Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudienceLayerCulling>();
        Animation cameraAnimation = camera.AddComponent<Animation>();
        Clips(cameraAnimation, "Start", "Approach", "Breathing", "Entering", "Check", "LookupFlat", "Flying", "Landing", "Tumbling", "Tumbling_Air");
        // The crowd's murmur starts as the jumper enters; it cheers at the landing.
        Sounds crowd = camera.AddComponent<Sounds>();
        // At 44100 Hz mono, 132300 samples last 3 s and 88200 last 2 s; cheer sits at index 1, the
        // value the Landing event passes.
        crowd.clips = new[] { AudioClip.Create("crowd", 132300, 1, 44100, false), AudioClip.Create("cheer", 88200, 1, 44100, false) };
        crowd.playCount = 3;
        crowd.firstIdleSeconds = 1;
        crowd.minIdleSeconds = 2;
        crowd.maxIdleSeconds = 5;
        // No time is set, so the event sits at time 0 at the start of the Entering clip.
        cameraAnimation.GetClip("Entering").AddEvent(new AnimationEvent { functionName = "PlayRandomClip" });
        cameraAnimation.GetClip("Landing").AddEvent(new AnimationEvent { functionName = "PlaySimple", intParameter = 1 });
        Animation[] skiAnimations = new Animation[2];
        UpdatePosAndRot[] skis = new UpdatePosAndRot[2];
        string[] sides = { "Left", "Right" };
        // Index 0 is always the left ski and 1 the right, as GameController and every SkiTrigger
        // assume when they take [0] as left.
        for (int i = 0; i < 2; i++)
        {
            GameObject ski = Child(follow, "Ski" + sides[i]);
            skiAnimations[i] = ski.AddComponent<Animation>();
            foreach (string clip in new[] { "Entering", "Departure", "Flying", "Telemark", "Landing", "Tumbling_Air" })
            {
                // Each clip name carries its side, e.g. Entering_Ski_Left.
                Clips(skiAnimations[i], clip + "_Ski_" + sides[i]);
            }
            skis[i] = ski.AddComponent<UpdatePosAndRot>();
            GameObject board = Child(ski, "Board");
            Mesh(board);
            board.AddComponent<AdSki>();
        }

        // The triggers along the hill.
        GameObject approach = Trigger(hill, "ApproachModeration", (inRunTop + tableTop) * 0.5f, new Vector3(2, 8, 10));
        // Midway between in-run top and table start, about (-37.9, 22.3, 0), so the jumper passes
        // it before any ski trigger.
        approach.AddComponent<ApproachModeration>();
        // Minus Along(35) goes uphill, so this trigger sits 20 m up the straight in-run from the
        // bend, near (-28.8, 15.1, 0).
        SkiTrigger(hill, "SkiTriggerSwipeUp", bendTop - Along(35) * 20, "SwipeUp", skis, rig, AudioController.AudienceState.State2, AudioController.SkisState.State2);
        SkiTrigger(hill, "SkiTriggerTilt", edge, "Tilt", skis, rig, AudioController.AudienceState.State3, AudioController.SkisState.State3);
        // The 4 × 120 m scale replaces SkiTrigger's 2 × 8, making a column from y -70 to 50 at x
        // 100 that any flight height crosses; the ground there is at -66.
        SkiTrigger(hill, "SkiTriggerSwipeDown", new Vector3(100, -10, 0), "SwipeDown", skis, rig, AudioController.AudienceState.State4, AudioController.SkisState.Muted).transform.localScale = new Vector3(4, 120, 10);
        // Centred 1.5 m back along the table, its 6 m box spans x from about -4.5 to 1.5, over the
        // edge itself.
        GameObject jumpOff = Trigger(hill, "JumpOffPlatformTrigger", edge - Along(11) * 1.5f, new Vector3(6, 4, 10));
        JumpOffPlatformTrigger jumpOffTrigger = jumpOff.AddComponent<JumpOffPlatformTrigger>();
        // The 120 m column at x 60 spans y -80 to 40, reaching below the landing slope's -41.2
        // there, so low and high flights both pass through it.
        FlyBalanceModeration balance = Trigger(hill, "FlyBalanceModeration", new Vector3(60, -20, 0), new Vector3(4, 120, 10)).AddComponent<FlyBalanceModeration>();
        balance.jumper = jumper;
        // 10 m into the out-run, where the ground is at y -148.6, inside this box's 20 m height.
        Trigger(hill, "TumbleLineTrigger", landingEnd + new Vector3(10, -2, 0), new Vector3(2, 20, 10)).AddComponent<TumbleLineTrigger>();
        Trigger(hill, "FlatTrigger", landingEnd + new Vector3(50, -10, 0), new Vector3(2, 20, 10)).AddComponent<FlatTrigger>();

        // The hill's life: a banner, a windsock, the audience.
        GameObject banner = Child(hill, "Banner");
        Mesh(banner);
        banner.AddComponent<AdScript>();
        GameObject windsock = Child(hill, "Windsock");
        windsock.AddComponent<BrireRoWindsock>();
        Animation windsockAnimation = windsock.AddComponent<Animation>();
        Clips(windsockAnimation, "BrireRo_Windsock");
        // The windsock's clip repeats instead of stopping after one play.
        windsockAnimation.wrapMode = WrapMode.Loop;
        GameObject audience = Child(hill, "Audience");
        audience.AddComponent<Audience>();
        for (int i = 0; i < 3; i++)
        {
            Clips(Child(audience, "Fan" + i).AddComponent<Animation>(), "idle", "applause", "applause2", "celebration", "celebration2", "celebration3");
        }

        // The game controller's object, UILocalization first: GameSettings reads it in Awake.
        UILocalization localization = controller.AddComponent<UILocalization>();
        localization.canvas = canvas.transform;
        GameController game = controller.AddComponent<GameController>();
        game.player = player;
        game.playerFollow = follow;
        game.cam = camera.transform;
        game.startPosition = startPosition.transform;
        game.materialRunArea = new PhysicMaterial();
        game.materialTumbled = new PhysicMaterial();
        game.animSkiLeft = skiAnimations[0];
        game.animSkiRight = skiAnimations[1];
        game.leftSki = skis[0];
        game.rightSki = skis[1];
        InputController input = controller.AddComponent<InputController>();
        input.inputKeyboard = true;
        input.player = player;
        input.startPosition = startPosition.transform;
        input.jumpOffPlatformTrigger = jumpOffTrigger;
        controller.AddComponent<InitializeGameMessageHandler>();
        controller.AddComponent<ResultMessageHandler>();
        // Only the windsock is handed to GameSettings here.
        controller.AddComponent<GameSettings>().brireRoObjects = new[] { windsock };
        Audio(controller);
        ServerCommunication server = controller.AddComponent<ServerCommunication>();
        server.host = host;
        server.port = port;
        // The first connection of a run waits for the program to warm up, longer than a phone.
        server.connectionTimeout = 1000;
        // The hill's root is never moved and stays at the origin, where the edge is, so Rating
        // measures straight-line distance from the edge: a landing at (200, -128) gives √(200² +
        // 128²) ≈ 237.5 m, worth 120 + 37.5 × 1.2 = 165 distance points.
        controller.AddComponent<Rating>().takeOffEdge = hill.transform;
        controller.AddComponent<AdController>();
        AudioSource click = Source(controller, "ClickSound");
        // 4410 samples at 44100 Hz make a 0.1 s click.
        click.clip = AudioClip.Create("click", 4410, 1, 44100, false);
        controller.AddComponent<ButtonClickSound>().clickSound = click;

        // The Canvas: the menus' manager and prefabs, the server's handlers and the panel menu.
        canvas.AddComponent<LoginMessageHandler>();
        canvas.AddComponent<SignUpMessageHandler>();
        canvas.AddComponent<ResetPasswordHandler>();
        canvas.AddComponent<HighScoreMessageHandler>();
        GameObject panelMenu = Child(canvas, "Panel Menu");
        // With a key, Label also adds UILocalize, which holds KULM as the key for the title.
        Label(panelMenu, "Title", "SKIFLUGSCHANZE KULM", "KULM");
        // MenuManager reads menuPrefabs in OpenMenu, and its Start, which shows the first menu,
        // runs only after this builder returns, so assigning them after AddComponent works.
        canvas.AddComponent<MenuManager>().menuPrefabs = Menus(input);
    }

    /// <summary>
    /// One prefab a menu, each with the objects that its script binds, named after its fields;
    /// the game menu's holds the joystick.
    /// </summary>
    private static Menu[] Menus(InputController input)
    {
        // The casts below take MainMenu, GameMenu, PointsMenu and ChallengeMenu by index 0, 6, 7
        // and 9, so reordering this list breaks them.
        Menu[] menus =
        {
            MenuPrefab<MainMenu>(), MenuPrefab<LoginMenu>(), MenuPrefab<RegisterMenu>(), MenuPrefab<ResetPasswordMenu>(),
            MenuPrefab<ChangePasswordMenu>(), MenuPrefab<MessageMenu>(), MenuPrefab<GameMenu>(), MenuPrefab<PointsMenu>(),
            MenuPrefab<ScoreMenu>(), MenuPrefab<ChallengeMenu>(), MenuPrefab<CreditsMenu>(), MenuPrefab<SettingsMenu>(),
            MenuPrefab<TutorialTapMenu>(), MenuPrefab<TutorialSwipeUpMenu>(), MenuPrefab<TutorialTiltMenu>(),
            MenuPrefab<TutorialSwipeDownMenu>(), MenuPrefab<TutorialTelemarkMenu>()
        };
        foreach (Menu menu in menus)
        {
            // MessageMenu and the tutorial hints lie over the jump.
            bool tutorial = menu.GetType().Name.StartsWith("Tutorial");
            // Full screens deactivate the menus under them in MenuManager.OpenMenu; overlays leave
            // the jump visible.
            menu.disableMenusUnderneath = !(menu is MessageMenu || tutorial);
            if (tutorial)
            {
                // TutorialSwipeUpMenu gets the hint SWIPEUP, TutorialTelemarkMenu gets TELEMARK.
                Label(menu.gameObject, "Hint", menu.GetType().Name.Replace("Tutorial", "").Replace("Menu", "").ToUpper(), null);
            }
        }
        MainMenu main = (MainMenu)menus[0];
        // These GameObject fields came from Part as bare children, so this gives them their
        // captions.
        Label(main.loginButton, "Text", "LOGIN", null);
        Label(main.logoutButton, "Text", "LOGOUT", null);
        // NewsTicker.SetText looks for a Text on its own object, so the Text is added there.
        main.newsTicker.gameObject.AddComponent<Text>();
        GameMenu gameMenu = (GameMenu)menus[6];
        // Each readout moves under its Animator's object, so Player.Show lists it as
        // tempoAnimator/tempoText.
        gameMenu.tempoText.transform.SetParent(gameMenu.tempoAnimator.transform, false);
        gameMenu.metersText.transform.SetParent(gameMenu.meterAnimator.transform, false);
        gameMenu.windSpeedText.transform.SetParent(gameMenu.windBalanceAnimator.transform, false);
        gameMenu.windWheelImage.transform.SetParent(gameMenu.windBalanceAnimator.transform, false);
        gameMenu.heightImage.transform.SetParent(gameMenu.heightAnimator.transform, false);
        gameMenu.heightBarImage.transform.SetParent(gameMenu.heightAnimator.transform, false);
        // Player.Show prints an image's height from sizeDelta.y, so this one reads height 200.
        gameMenu.heightImage.rectTransform.sizeDelta = new Vector2(40, 200);
        GameObject stick = Child(gameMenu.gameObject, "Joystick");
        stick.AddComponent<Joystick>().inputController = input;
        // Starts inactive; FindChild still finds it by the name Joystick, but Player.Stick refuses
        // it until it is active in the hierarchy.
        stick.SetActive(false);
        PointsMenu points = (PointsMenu)menus[7];
        points.serverErrorText.transform.SetParent(points.serverHintBanner.transform, false);
        // The error text sits inside the banner, and a child of an inactive object is not active
        // in the hierarchy, so the text shows only with the banner.
        points.serverHintBanner.gameObject.SetActive(false);
        ChallengeMenu challenges = (ChallengeMenu)menus[9];
        Label(challenges.buttonInfo, "Text", "INFO", null);
        foreach (Menu menu in menus)
        {
            PlayerLoop.MakePrefab(menu.gameObject);
        }
        return menus;
    }

    private static T MenuPrefab<T>() where T : Menu
    {
        GameObject menu = new GameObject(typeof(T).Name, typeof(RectTransform));
        T script = menu.AddComponent<T>();
        Animator animator = menu.AddComponent<Animator>();
        animator.AddTrigger("Show", 0.25f);
        // Menu.HideAnimationFinished is the function this Hide trigger names, so finishing Hide
        // makes MenuManager destroy the menu; Player.Leaving spots a menu in this Hide state.
        animator.AddTrigger("Hide", 0.25f, "HideAnimationFinished");
        // Inherited public fields are included, but Part returns null for types like bool, so
        // disableMenusUnderneath keeps its value.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object part = Part(menu, field.Name, field.FieldType);
            if (part != null)
            {
                field.SetValue(script, part);
            }
        }
        return script;
    }

    /// <summary>
    /// The object that a field of a menu binds, made under the menu; null leaves the field as it
    /// is.
    /// </summary>
    private static object Part(GameObject menu, string name, Type type)
    {
        if (type == typeof(Color))
        {
            return Color.white;
        }
        if (type.IsArray)
        {
            // A Transform[] field x gets six score rows x0 to x5; arrays of other element types
            // get five elements.
            Array parts = Array.CreateInstance(type.GetElementType(), type == typeof(Transform[]) ? 6 : 5);
            for (int i = 0; i < parts.Length; i++)
            {
                parts.SetValue(Part(menu, name + i, type.GetElementType()), i);
            }
            return parts;
        }
        // Transform, Button and GameObject are tested before the general Component case, which
        // would otherwise catch Transform and Button.
        if (type == typeof(Transform))
        {
            // A row of the score list.
            GameObject row = Child(menu, name);
            foreach (string column in new[] { "Rank", "Nickname", "Meters", "Points" })
            {
                // Each cell is a Text named Text, which Player.Path leaves out, so a cell shows as
                // x0/Rank.
                Label(Child(row, column), "Text", string.Empty, null);
            }
            return row.transform;
        }
        if (type == typeof(Sprite))
        {
            // A 1 × 1 texture, pivot in the centre, 100 pixels per unit.
            return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
        }
        if (type == typeof(GameObject))
        {
            return Child(menu, name);
        }
        if (type == typeof(Button))
        {
            Button button = Child(menu, name).AddComponent<Button>();
            // Player.Press clicks a Button field through onClick, so the button needs no more than
            // this.
            Label(button.gameObject, "Text", string.Empty, null);
            return button;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject part = Child(menu, name);
            if (type == typeof(ServerHint) || type == typeof(Animator))
            {
                // These Animators get Show and Hide but no end-of-Hide function, so hiding them
                // calls nothing back.
                Animator animator = part.AddComponent<Animator>();
                animator.AddTrigger("Show", 0.25f);
                animator.AddTrigger("Hide", 0.25f);
            }
            // An Animator field gets the one just added instead of a second one.
            return type == typeof(Animator) ? part.GetComponent<Animator>() : part.AddComponent(type);
        }
        // E.g. bool, int, float and string fields come back null and keep their values.
        return null;
    }

    /// <summary>
    /// The AudioController with a placeholder clip in every clip array, a source for each sound
    /// and the mixers' snapshots.
    /// </summary>
    private static void Audio(GameObject controller)
    {
        AudioController audio = controller.AddComponent<AudioController>();
        foreach (FieldInfo field in typeof(AudioController).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(AudioClip[]))
            {
                // One 2 s clip named after its field, so every clip array has exactly one entry.
                field.SetValue(audio, new[] { AudioClip.Create(field.Name, 88200, 1, 44100, false) });
            }
            else if (field.FieldType == typeof(AudioSource))
            {
                field.SetValue(audio, Source(controller, field.Name));
            }
        }
        // fallSound is an AudioSource array, which the loop fills neither as clips nor as a
        // source, so it is set here.
        audio.fallSound = new[] { Source(controller, "fallSound") };
        audio.fallSound[0].clip = AudioClip.Create("fall", 44100, 1, 44100, false);
        foreach (AudioSource source in new[] { audio.jumpOffSound, audio.landingSound, audio.swingOffSound, audio.bigApplauseSound })
        {
            // The loop above made these sources, each on a child named after its field, so each
            // clip takes that name.
            source.clip = AudioClip.Create(source.name, 44100, 1, 44100, false);
        }
        audio.audienceCrowdSnapshots = Snapshots("Audience", 10);
        audio.windSnapshots = Snapshots("Wind", 3);
        audio.skisSnapshots = Snapshots("Skis", 6);
    }

    private static AudioMixerSnapshot[] Snapshots(string mixerName, int count)
    {
        AudioMixer mixer = new AudioMixer();
        mixer.name = mixerName;
        AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[count];
        for (int i = 0; i < count; i++)
        {
            // Index 0 is named Muted and the rest State1 upwards, so Snapshots("Skis", 6) gives
            // Muted and State1 to State5.
            snapshots[i] = new AudioMixerSnapshot(mixer, i == 0 ? "Muted" : "State" + i);
        }
        return snapshots;
    }

    private static AudioSource Source(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<AudioSource>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        // Under a RectTransform the child gets one too, so everything under the Canvas is laid out
        // as UI; hill objects keep plain Transforms.
        GameObject child = parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the new child's zero local position, so it sits at its parent's
        // origin.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static Text Label(GameObject parent, string name, string text, string key)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        if (key != null)
        {
            label.gameObject.AddComponent<UILocalize>().key = key;
        }
        return label;
    }

    private static void Clips(Animation animation, params string[] names)
    {
        foreach (string name in names)
        {
            // Each clip is added under its own name, the name the animation plays it by.
            animation.AddClip(new AnimationClip(name, 2), name);
        }
    }

    /// <summary>
    /// A quad of four vertices with a blank material, as the banners and skis carry.
    /// </summary>
    private static void Mesh(GameObject target)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[4];
        mesh.uv = new Vector2[4];
        target.AddComponent<MeshFilter>().sharedMesh = mesh;
        target.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
    }

    /// <summary>
    /// The unit vector down a slope of that many degrees.
    /// </summary>
    private static Vector3 Along(float degrees)
    {
        // y is negative, so the vector points downhill in +x: Along(35) ≈ (0.819, -0.574, 0).
        return new Vector3((float)Math.Cos(degrees * Mathf.Deg2Rad), -(float)Math.Sin(degrees * Mathf.Deg2Rad), 0);
    }

    /// <summary>
    /// A box 2 m thick under the surface from one point to another.
    /// </summary>
    private static void Slope(GameObject hill, string name, Vector3 from, Vector3 to)
    {
        GameObject slope = Child(hill, name);
        // From (0, -4) to (230, -146.6) gives about -31.8°, the box's tilt about z.
        float angle = (float)Math.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
        slope.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Shifting the centre 1 m along the box's own down puts its top face on the line from one
        // point to the other.
        slope.transform.position = (from + to) * 0.5f + slope.transform.rotation * new Vector3(0, -1, 0);
        // Long as the two points are apart, 2 m thick and 20 m wide in z, wider than the 10 m
        // trigger boxes.
        slope.AddComponent<BoxCollider>().size = new Vector3((to - from).magnitude, 2, 20);
    }

    private static GameObject Trigger(GameObject hill, string name, Vector3 position, Vector3 scale)
    {
        GameObject trigger = Child(hill, name);
        trigger.transform.position = position;
        trigger.transform.localScale = scale;
        // A BoxCollider is 1 m on each side by default, and the hill is unmoved and unscaled, so
        // the scale is the trigger's size in metres.
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        return trigger;
    }

    private static GameObject SkiTrigger(GameObject hill, string name, Vector3 position, string tutorial, UpdatePosAndRot[] skis, UpdatePosAndRot rig, AudioController.AudienceState audience, AudioController.SkisState skiState)
    {
        // The default size, 2 × 8 × 10 m, which the SwipeDown trigger overrides.
        GameObject trigger = Trigger(hill, name, position, new Vector3(2, 8, 10));
        SkiTrigger ski = trigger.AddComponent<SkiTrigger>();
        ski.leftSki = skis[0];
        ski.rightSki = skis[1];
        ski.playerCamera = rig;
        ski.skiAngle = new Vector3(0, 0, -5);
        ski.cameraPosition = new Vector3(0, 0.1f, 0);
        ski.audienceState = audience;
        ski.audienceTransitionTime = 1;
        ski.skiState = skiState;
        ski.skiTransitionTime = 0.5f;
        // The three names, SwipeUp, Tilt and SwipeDown, match the tutorial menu names with
        // Tutorial and Menu removed.
        ski.tutorial = tutorial;
        return trigger;
    }
}
