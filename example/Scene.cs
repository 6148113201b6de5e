// The host's part, played in place of Unity: builds the scene as Unity would load it (every screen with the
// inspector fields its code reads, the prefabs held out of the player loop) and carries out a user's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Sits outside the scene root, so activating the scene at the end of Build leaves this holder,
    /// and every template under it, inactive.
    /// </summary>
    static Transform prefabs;

    /// <summary>Loads the scene: everything is built inactive, then woken at once, screens hidden.</summary>
    public static void Build()
    {
        var scene = new GameObject("Scene");
        // The root stays inactive while components are added, so no component wakes before the
        // fields assigned below are in place.
        scene.SetActive(false);
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        var root = scene.transform;
        Obj("Main Camera", root);
        var fader = Obj("Crossfader", root);
        // The fader starts fully transparent.
        fader.AddComponent<CanvasGroup>().alpha = 0;
        fader.AddComponent<ScreenCrossfader>();

        var splash = Ui<SplashScreen>("SplashScreen", root);
        splash.splashScreenTime = 2;
        // The splash's button calls GoToNext directly, so a click can move on before the splash
        // time runs out.
        Btn(splash.transform, "SplashButton", splash.GoToNext);
        BuildMainMenu(root);
        BuildPreGlider(root);

        var tutorial = Ui<TutorialScreen>("TutorialScreen", root);
        // Range(1, 4) yields 1 to 4, so the tutorial gets Hint1 to Hint4 in that order.
        tutorial.tutorialScreens = Enumerable.Range(1, 4).Select(i => Obj("Hint" + i, tutorial.transform)).ToArray();
        var gather = Obj("GatherWater", tutorial.transform);
        tutorial.gatherWaterSlider = gather.AddComponent<Slider>();
        tutorial.gatherWaterText = Obj("GatherWaterText", gather.transform).AddComponent<Text>();

        var pause = Ui<PauseMenu>("PauseMenu", root);
        pause.desertRings = Enumerable.Range(1, 5).Select(i => (RectTransform)Obj("Ring" + i, pause.transform).transform).ToArray();
        pause.lines = Enumerable.Range(1, 4).Select(i => Obj("Line" + i, pause.transform).AddComponent<Image>()).ToArray();
        pause.dottedSprite = new Sprite { name = "Dotted" };
        pause.solidSprite = new Sprite { name = "Solid" };
        pause.desertPoint = (RectTransform)Obj("DesertPoint", pause.transform).transform;
        Btn(pause.transform, "ResumeButton", pause.HidePause);
        Btn(pause.transform, "MainMenuButton", pause.GoToMainMenu);
        BuildInventory(root);

        // Created last, with the glider round template attached. Its Start subscribes to state
        // changes and starts the splash once the next line wakes the scene.
        Obj("GameMaster", root).AddComponent<GameMasterView>().gliderGamePrefab = BuildGliderGame();
        scene.SetActive(true);
    }

    static void BuildMainMenu(Transform root)
    {
        var menu = Ui<MainMenu>("MainMenu", root);
        // The menu background is a template under the inactive holder, not a live object.
        menu.backgroundPrefab = Obj("MenuBackground", prefabs);
        menu.mainPanel = Obj("MainPanel", menu.transform);
        var main = menu.mainPanel.transform;
        menu.continueButton = Btn(main, "ContinueButton", menu.ButtonContinue);
        var sprites = menu.continueButton.gameObject.AddComponent<ButtonSpriteChanger>();
        // The normal sprite is the one Btn gave the button, named after it. The pressed and
        // disabled sprites are separate.
        sprites.normal = menu.continueButton.image.sprite;
        sprites.pressed = new Sprite { name = "ContinuePressed" };
        sprites.disabled = new Sprite { name = "ContinueDisabled" };
        menu.startButton = Btn(main, "StartButton", menu.ButtonRequestStart);
        menu.tutorialButton = Btn(main, "TutorialButton", menu.ButtonStartTutorial);
        Btn(main, "CreditsButton", menu.ButtonCredits);
        Btn(main, "SettingsButton", menu.ButtonSettings);
        menu.confirmNewGame = Obj("ConfirmNewGame", menu.transform);
        Btn(menu.confirmNewGame.transform, "ConfirmButton", menu.ButtonStart);
        Btn(menu.confirmNewGame.transform, "CancelButton", menu.ButtonCancelStart);
        // Credits and settings start inactive; every other menu panel is built active.
        menu.creditsPanel = Obj("CreditsPanel", menu.transform, false);
        Btn(menu.creditsPanel.transform, "BackButton", menu.ButtonBack);

        menu.settingsPanel = Obj("SettingsPanel", menu.transform, false);
        var settings = menu.settingsPanel.transform;
        var language = menu.settingsPanel.AddComponent<LanguageSettingUI>();
        language.currentLanguage = Obj("CurrentLanguage", settings).AddComponent<Text>();
        Btn(settings, "LanguageDropdown", language.ButtonToggleDropdown);
        language.dropdownPanel = Obj("DropdownPanel", settings);
        // Language buttons are laid out inside the dropdown panel itself.
        language.buttonContainer = language.dropdownPanel.transform;
        language.changeLanguageButton = Btn(settings, "ChangeLanguageButton", language.ButtonStartChangeLanguage);
        language.changeWarning = Obj("ChangeWarning", settings);
        Btn(language.changeWarning.transform, "ConfirmChangeButton", language.ButtonChangeLanguage);
        Btn(language.changeWarning.transform, "CancelChangeButton", language.ButtonCancel);
        Btn(settings, "BackButton", menu.ButtonBack);
        // Built with no click action because its LanguageSelectButton does not exist yet. The
        // action is attached once that component is added.
        var languageButton = Btn(prefabs, "LanguageButton", null);
        var select = languageButton.gameObject.AddComponent<LanguageSelectButton>();
        select.myText = languageButton.gameObject.AddComponent<Text>();
        languageButton.onClick = select.ButtonChoseLanguage;
        language.languageButtonPrefab = languageButton.gameObject;
    }

    static void BuildPreGlider(Transform root)
    {
        var pre = Ui<PreGliderScreen>("PreGliderScreen", root);
        pre.buttons = Obj("Buttons", pre.transform);
        Btn(pre.buttons.transform, "StartGliderButton", pre.StartGliderButton);
        pre.gliderCancelButton = Btn(pre.buttons.transform, "CancelGliderButton", pre.CancelGliderButton).gameObject;
        // Enum.GetNames lists the desert types in value order, giving Preglider_DUNES,
        // Preglider_CANYON and Preglider_SALTFLAT at indices 0 to 2.
        pre.pregliderScreens = Enum.GetNames(typeof(GeneratManager.DesertType)).Select(n => Obj("Preglider_" + n, pre.transform)).ToArray();
        pre.skyBox = Obj("SkyBox", pre.transform);
        pre.characters = Obj("Characters", pre.transform);
        pre.ameliaAnimator = Obj("Amelia", pre.characters.transform).AddComponent<Animator>();
        pre.franciscoAnimator = Obj("Francisco", pre.characters.transform).AddComponent<Animator>();
    }

    static void BuildInventory(Transform root)
    {
        var inventory = Ui<InventoryScreen>("InventoryScreen", root);
        var t = inventory.transform;
        inventory.inventoryLeft = (RectTransform)Obj("InventoryLeft", t).transform;
        inventory.inventoryRight = (RectTransform)Obj("InventoryRight", t).transform;
        inventory.myInventory = (RectTransform)Obj("ItemPanel", t).transform;
        inventory.healthInventory = (RectTransform)Obj("HealthPanel", t).transform;
        // The crafting panel is the only entry among the other panels.
        inventory.allOtherPanels = new[] { Obj("CraftingPanel", t) };
        var health = inventory.healthInventory;
        // Each gauge is a Slider and a HealthSlider on the same object, placed under the health
        // panel.
        HealthSlider Gauge(string name)
        {
            var g = Obj(name, health);
            g.AddComponent<Slider>();
            return g.AddComponent<HealthSlider>();
        }
        inventory.sliderFrancisco = Gauge("FranciscoHealth");
        inventory.sliderAmelia = Gauge("AmeliaHealth");
        inventory.sliderGlider = Gauge("GliderHealth");
        inventory.notInjuredColor = Color.white;
        // Red marks injury and green immunity; white is the uninjured colour.
        inventory.injuredColor = new Color(1, 0, 0);
        inventory.immuneColor = new Color(0, 1, 0);
        // Index 0 is Francisco and index 1 is Amelia, in both this array and the sick one.
        inventory.fractureImages = new[] { "FranciscoFracture", "AmeliaFracture" }.Select(n => Obj(n, health).AddComponent<Image>()).ToArray();
        inventory.sickImages = new[] { "FranciscoSick", "AmeliaSick" }.Select(n => Obj(n, health).AddComponent<Image>()).ToArray();
        var water = Obj("Water", health);
        water.AddComponent<Slider>();
        inventory.waterSlider = water.AddComponent<WaterSlider>();
        inventory.waterSlider.myText = Obj("WaterText", water.transform).AddComponent<Text>();
        Btn(t, "CloseInventoryButton", inventory.HideInventory);
        Btn(t, "PauseButton", inventory.Pause);
    }

    static GliderGameManagerView BuildGliderGame()
    {
        var game = Obj("GliderGame", prefabs).AddComponent<GliderGameManagerView>();
        // Three spawners sit under the round template, alternating x between -120 and 120 at z
        // 150, 250 and 350. Each copy of the round carries them along.
        game.spawners = new[] { new Vector3(-120, 0, 150), new Vector3(120, 0, 250), new Vector3(-120, 0, 350) }
            .Select(p => Obj("Spawner", game.transform, true, p).transform).ToArray();
        game.scoutPrefab = Obj("ScoutDrone", prefabs).AddComponent<ScoutDrone>().transform;
        game.guardPrefab = Obj("GuardDrone", prefabs).AddComponent<GuardDrone>().transform;
        var harvester = Obj("HarvesterDrone", prefabs);
        harvester.AddComponent<HarvesterDrone>();
        // The tag and the solid 10-unit cube are what other code uses to recognise the harvester.
        harvester.tag = "HarvesterCollider";
        harvester.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
        game.harvesterPrefab = harvester.transform;
        game.scoutCount = 2;
        game.spawnRate = 10;
        game.harvesterCountdown = 5;
        game.playerPrefab = BuildPlayer();
        // One map per desert type, in enum order, each wrapped as a single-element array.
        game.mapPrefabs = Enum.GetNames(typeof(GeneratManager.DesertType))
            .Select(n => new TransformArray { transforms = new[] { BuildMap("Map_" + n) } }).ToArray();
        // The camera is a child of the round template, so each round copy brings its own camera.
        Obj("GliderCamera", game.transform).AddComponent<SmoothCamera>();
        return game;
    }

    static Transform BuildPlayer()
    {
        var player = Obj("Player", prefabs);
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody>();
        // Drag and angular drag damp the glider's speed and spin between inputs.
        body.drag = 2;
        body.angularDrag = 5;
        player.AddComponent<BoxCollider>().size = new Vector3(4, 2, 4);
        var mesh = Obj("GliderV01", player.transform);
        var parts = mesh.AddComponent<GliderManagerView>();
        // Builds Engine_1 to Engine_3, Wing_1 to Wing_3 and Vessel_1 to Vessel_3 under the mesh.
        // The underscore in these names is what Show uses to list the parts.
        GameObject[] Parts(string name) => Enumerable.Range(1, 3).Select(i => Obj(name + "_" + i, mesh.transform)).ToArray();
        parts.engineObjects = Parts("Engine");
        parts.wingObjects = Parts("Wing");
        parts.vesselObjects = Parts("Vessel");
        // Two exhaust particle objects on the player. Index 0 and index 1 are shared by the
        // particle controller and the movement script.
        var exhaust = new[] { "EngineExhaust", "EngineExhaust2" }.Select(n => Obj(n, player.transform).AddComponent<ParticleSystem>().gameObject).ToArray();
        var particles = mesh.AddComponent<GliderParticleController>();
        particles.engineEffect01 = exhaust[0];
        particles.engineEffect03 = exhaust[1];
        var lines = Obj("Lines", player.transform);
        lines.AddComponent<LineRenderer>();
        var line = lines.AddComponent<GliderLineRenderer_Flight>();
        // Six points along x at i - 2.5, from -2.5 to 2.5, one unit up, assigned in order to
        // point01 to point06.
        var p = Enumerable.Range(0, 6).Select(i => Obj("LinePoint" + i, mesh.transform, true, new Vector3(i - 2.5f, 1, 0)).transform).ToArray();
        (line.point01, line.point02, line.point03, line.point04, line.point05, line.point06) = (p[0], p[1], p[2], p[3], p[4], p[5]);

        var move = player.AddComponent<PlayerMovementPhysBoosts>();
        move.myMesh = mesh.transform;
        move.myAnimation = mesh.AddComponent<Animator>();
        move.rotationSpeed = 100;
        move.tiltSpeed = 5;
        move.maxBoost = 2;
        move.boostAcceleration = 1;
        move.maxRotationBoost = 1.5f;
        move.exponentialRotationBase = 0.5f;
        move.exponentialRotationMultiplier = 1;
        move.maxExponentialMultiplier = 2;
        move.engineExhaust = exhaust[0];
        move.engineExhaust2 = exhaust[1];
        move.windPitch = new AudioClip { name = "WindPitch" };
        move.groundCrashAudio = new AudioClip { name = "GroundCrash" };
        // The crash effect is a template under the inactive holder.
        move.groundCrashEffect = Obj("GroundCrashEffect", prefabs);
        move.groundCrashEffect.AddComponent<ParticleSystem>();
        return player.transform;
    }

    /// <summary>A desert: clouds on and beside the way ahead, random obstacles, ground on layer 10, tutorial
    /// objects, the city and, beyond it, the landing zone.</summary>
    static Transform BuildMap(string name)
    {
        var map = Obj(name, prefabs).transform;
        // Each box is placed relative to the map. The trigger flag separates pass-through zones
        // such as clouds, tutorial objects, city and landing zone from solid rocks and ground.
        GameObject Box(string n, Vector3 at, Vector3 size, bool trigger)
        {
            var g = Obj(n, map, true, at);
            var box = g.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return g;
        }
        var cloudSize = new Vector3(20, 20, 20);
        // Five 20-unit trigger cubes, both on the way ahead (x 0) and off to the sides.
        foreach (var at in new[] { new Vector3(0, 0, 60), new Vector3(0, 0, 160), new Vector3(70, 0, 120), new Vector3(50, 0, 220), new Vector3(-60, 0, 300) })
            Box("Cloud", at, cloudSize, true).AddComponent<CS_Cloud>();
        foreach (var at in new[] { new Vector3(30, 0, 200), new Vector3(-30, 0, 330) })
            Box("Rock", at, new Vector3(10, 40, 10), false).tag = "RandomGliderObstacles";
        Box("Ground", new Vector3(0, -20, 250), new Vector3(2000, 2, 2000), false).layer = 10;
        Box("TutorialObject", new Vector3(0, 0, 100), new Vector3(60, 40, 4), true).AddComponent<TutorialObject>();
        Box("TutorialObject", new Vector3(0, 0, 250), new Vector3(60, 40, 4), true).AddComponent<TutorialObject>();
        Obj("TutorialController", map).AddComponent<TutorialController>();
        Box("City", new Vector3(0, 0, 380), new Vector3(200, 60, 40), true).AddComponent<CityTrigger>();
        // The landing zone lies past the city along z (450 against 380) and sits lower.
        Box("LandingZone", new Vector3(0, -15, 450), new Vector3(60, 30, 60), true).tag = "LandingZone";
        return map;
    }

    /// <summary>
    /// Parents first, then sets the local position (zero by default), then the active flag. Under
    /// an inactive parent the object stays inactive in the hierarchy whatever flag it gets.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true, Vector3 at = default)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = at;
        g.SetActive(active);
        return g;
    }

    static T Ui<T>(string name, Transform parent) where T : Interface, new()
    {
        var g = Obj(name, parent);
        // Every screen starts with its Canvas disabled. Shown counts only screens with an enabled
        // Canvas, so none is listed until its own code turns it on.
        g.AddComponent<Canvas>().enabled = false;
        return g.AddComponent<T>();
    }

    static Button Btn(Transform parent, string name, Action onClick)
    {
        var g = Obj(name, parent);
        // The sprite takes the button's name, so Show prints which button it is.
        g.AddComponent<Image>().sprite = new Sprite { name = name };
        var button = g.AddComponent<Button>();
        // The action is stored as is. A null action is allowed for the language button, which gets
        // its action afterwards.
        button.onClick = onClick;
        return button;
    }

    /// <summary>
    /// Horizontal touch positions for each finger choice. "none" gives an empty array, which clears
    /// all touches. An unlisted word throws KeyNotFoundException from the dictionary.
    /// </summary>
    static readonly Dictionary<string, float[]> fingers = new Dictionary<string, float[]>
    {
        ["left"] = new[] { 50f }, ["right"] = new[] { 1030f }, ["both"] = new[] { 50f, 1030f }, ["none"] = new float[0],
    };

    /// <summary>One command of the user's: wait, click, touch, send, game or show. Returns what it prints.</summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so repeated spaces are ignored. A blank line becomes the
        // empty word and falls through to the help text.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length > 0 ? w[0] : "")
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same under any locale.
                EngineHost.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "click":
                // Rejoins the remaining words, so a label with spaces can be matched against an
                // object name or any child Text.
                var name = string.Join(" ", w.Skip(1));
                var button = Shown().SelectMany(s => s.GetComponentsInChildren<Button>())
                    .FirstOrDefault(b => b.name == name || b.GetComponentsInChildren<Text>().Any(t => t.text == name));
                if (button == null) return "no shown button " + name;
                // Pointer down and up reach the handlers before the interactable check. Press
                // feedback therefore happens even on a greyed-out button, but only an interactable
                // one runs its click action.
                foreach (var h in button.GetComponentsInChildren<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
                foreach (var h in button.GetComponentsInChildren<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
                if (!button.IsInteractable()) return name + " is greyed out";
                button.onClick();
                return "";
            case "touch":
                // Touches sit at y 960 and stay in place until the next touch command replaces
                // them.
                Input.touches = fingers[w[1]].Select(x => new Touch { position = new Vector2(x, 960) }).ToArray();
                return "";
            case "send":
                var target = GameObject.Find(w[1]);
                if (target == null) return "no object " + w[1];
                // The optional fourth word is the message argument; without it null is passed.
                target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                return "";
            case "game":
                // Reflection by name, invoked with no arguments, so only parameterless public
                // methods such as StartGame or StartPause can be called this way.
                typeof(GameMasterModel).GetMethod(w[1]).Invoke(GetScripts.GetGameMasterModel(), null);
                return "";
            case "show":
                return Show();
            default:
                return "commands: wait S | click NAME | touch left|right|both|none | send OBJECT MESSAGE [ARG] | game METHOD | show";
        }
    }

    /// <summary>
    /// A screen is any active object with an Interface component. It counts as shown only while its
    /// Canvas is enabled.
    /// </summary>
    static IEnumerable<Interface> Shown() =>
        EngineHost.ActiveObjects().Select(g => g.GetComponent<Interface>()).Where(s => s != null && s.GetComponent<Canvas>().enabled);

    /// <summary>The game state, the screens that are up with what they show, the fader and the glider round.</summary>
    public static string Show()
    {
        var gmm = GetScripts.GetGameMasterModel();
        // The first line gives the state name and the fader's alpha to two decimals.
        var text = new System.Text.StringBuilder($"state {gmm.State}; fader alpha {GameObject.Find("Crossfader").GetComponent<CanvasGroup>().alpha:F2}\n");
        void Describe(Transform t, int depth)
        {
            var g = t.gameObject;
            var line = new string(' ', depth * 2) + g.name;
            var button = g.GetComponent<Button>();
            if (button != null) line += button.IsInteractable() ? " [button]" : " [button, greyed out]";
            var image = g.GetComponent<Image>();
            if (image?.sprite != null) line += " sprite " + image.sprite;
            // Colours are compared through their text form, so only a non-white tint is printed.
            if (image != null && image.color.ToString() != Color.white.ToString()) line += " colour " + image.color;
            if (g.GetComponent<Text>() != null) line += $" \"{g.GetComponent<Text>().text}\"";
            if (g.GetComponent<Slider>() != null) line += $" slider {g.GetComponent<Slider>().value:F2}";
            text.AppendLine(line);
            // GetComponentsInChildren returns every descendant and the object itself. Filtering on
            // parent keeps only direct children, which recursion then indents one level deeper.
            foreach (var child in t.GetComponentsInChildren<Transform>().Where(c => c.parent == t)) Describe(child, depth + 1);
        }
        foreach (var screen in Shown()) Describe(screen.transform, 0);
        // A glider is reported only while an active PlayerMovementPhysBoosts exists, that is,
        // during a glider round.
        var player = EngineHost.ActiveObjects().Select(g => g.GetComponent<PlayerMovementPhysBoosts>()).FirstOrDefault(p => p != null);
        if (player != null)
        {
            // The heading is the yaw in whole degrees and the speed is the Rigidbody velocity's
            // length. The parts are the underscore-named objects under the player.
            text.AppendLine($"glider at {player.transform.position} heading {player.transform.rotation.eulerAngles.y:F0} speed {player.GetComponent<Rigidbody>().velocity.magnitude:F1}; water {gmm.StatsManager.WaterManager.CurrentWater:F1}; parts "
                + string.Join(" ", player.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.Contains('_'))));
            foreach (var g in EngineHost.ActiveObjects())
            {
                // An object with none of the four components gives null and is left out.
                var what = g.GetComponent<ScoutDrone>() != null ? "scout" : g.GetComponent<GuardDrone>() != null ? "guard"
                    : g.GetComponent<HarvesterDrone>() != null ? "harvester" : g.GetComponent<CS_Cloud>() != null ? "cloud" : null;
                if (what != null) text.AppendLine($"{what} at {g.transform.position}");
            }
        }
        // TrimEnd drops the last line break, so the caller's WriteLine adds no blank line.
        return text.ToString().TrimEnd();
    }
}
