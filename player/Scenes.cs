// The game's scenes, which are not in the repository, built plainly by the player: the objects,
// components and inspector values that the scripts read, wired as a scene would be (buttons call
// the public methods that the scripts leave for the inspector). Missing art is a blank placeholder.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Each builder creates the root objects of one scene and fills in every field the scripts read.
/// SceneManager wakes the new active roots only after the builder returns, so these fields are
/// already set when the scripts start.
/// </summary>
public static class Scenes
{
    // The items' prefab keys, in the model's order: a phase's markers carry its items in this order.
    public static readonly string[] VintageKeys = { "pc", "printer", "telephone", "tv", "floppy" };
    /// <summary>
    /// The keys are also the TrackableName of each hunt target. Through ItemPrefabs each key gives
    /// four placeholders: "pc" gives i_pc, i_pc_ghost, m_pc and m_pc_ghost, which makes 40 for the
    /// ten keys.
    /// </summary>
    public static readonly string[] TechKeys = { "print3d", "robot", "smartphone", "smartv", "usb" };

    // One blank placeholder for every name that Item's naming scheme gives the ten items.
    static readonly GameObject[] ItemPrefabs = VintageKeys.Concat(TechKeys)
        .SelectMany(k => new[] { "i_" + k, "i_" + k + "_ghost", "m_" + k, "m_" + k + "_ghost" })
        .Select(Placeholder).ToArray();

    /// <summary>
    /// The clips are created once and shared by every build of StartScene. SoundManager prints only
    /// their name.
    /// </summary>
    static readonly AudioClip ButtonPress = new AudioClip { name = "button_press" };
    static readonly AudioClip MarkerFound = new AudioClip { name = "marker_found" };

    /// <summary>
    /// RegisterBuilder overwrites any builder of the same name, so registering again replaces the
    /// builders rather than adding to them. Fase1 uses the generic hunt as it is, and Fase2 builds
    /// on it.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterBuilder("StartScene", StartScene);
        SceneManager.RegisterBuilder("LoadingScene", () => Obj("Loading").AddComponent<LoadingScenes>());
        SceneManager.RegisterBuilder("Fase1", () => Hunt<Phase1, MarkerVintage>(GamePhase.Phase1, GamePhase.Phase2, ItemType.Vintage, VintageKeys));
        SceneManager.RegisterBuilder("Fase2", Fase2);
        SceneManager.RegisterBuilder("Drago", Drago);
        SceneManager.RegisterBuilder("GameOver", GameOverScene);
        SceneManager.RegisterBuilder("Inventory", Inventory);
    }

    /// <summary>
    /// Every object gets a RectTransform, which is why casts to RectTransform hold. A null parent
    /// makes the object a scene root, and active false leaves a panel hidden until a button or
    /// script shows it.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button gets a ButtonSound. Buttons built without onClick get their behaviour from a
    /// component added to them or from the script that holds them.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        button.gameObject.AddComponent<ButtonSound>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// Item placeholders are passed to Engine.Asset with an enabled Renderer, so any instance of
    /// them shows as [model].
    /// </summary>
    static GameObject Placeholder(string name)
    {
        var go = Engine.Asset(new GameObject(name));
        go.AddComponent<Renderer>();
        return go;
    }

    /// <summary>
    /// Each call makes its own slide prefab, and each string becomes one starting element. The
    /// delay between slides is set to 2.
    /// </summary>
    static AnimatedMessages Slides(string name, Transform parent, params string[] texts)
    {
        var slide = Engine.Asset(new GameObject("Slide", typeof(RectTransform), typeof(Text), typeof(Image)));
        var slides = Add<AnimatedMessages>(name, parent);
        slides.ElementPrefab = slide;
        slides.StartingElements = texts.Select(t => new AnimatedMessages.Element { text = t }).ToArray();
        slides.delayBetweenSlides = 2f;
        return slides;
    }

    /// <summary>
    /// The camera is a root that nothing references. Both AR scenes add it last.
    /// </summary>
    static void ARCamera()
    {
        new GameObject("ARCamera", typeof(VuforiaBehaviour), typeof(AutoFocus), typeof(BackgroundPlaneBehaviour), typeof(CloudRecoBehaviour),
            typeof(CylinderTargetBehaviour), typeof(DeviceTrackerBehaviour), typeof(DigitalEyewearBehaviour), typeof(HideExcessAreaBehaviour));
    }

    static void StartScene()
    {
        // The controller gets both clips and all 40 item placeholders.
        var controller = new GameObject("MainController").AddComponent<MainController>();
        controller.sounds = new MainController.Sounds { ButtonPress = ButtonPress, MarkerFound = MarkerFound };
        controller.ItemPrefabs = ItemPrefabs;

        var canvas = Add<Canvas>("Canvas", null).transform;
        var menu = canvas.gameObject.AddComponent<MainMenu>();
        var panel = Obj("Menu", canvas).transform;
        // Alert and Livelli start inactive. Fasi shows Livelli, and the Annulla and Chiudi buttons
        // below hide them again.
        var alert = Obj("Alert", canvas, false).transform;
        var phases = Obj("Livelli", canvas, false).transform;
        menu.MainMenuPanel = panel.gameObject;
        menu.Alert = alert.gameObject;

        // "Nuova partita" goes through StartNewGameConditial, while the alert's Conferma calls
        // StartNewGame directly.
        Button("Nuova partita", panel, menu.StartNewGameConditial);
        menu.ContinueGameButton = Button("Continua", panel, menu.ContinueGame);
        Button("Inventario", panel, menu.ToInventory);
        menu.PhasesMenu = Button("Fasi", panel, () => phases.gameObject.SetActive(true));
        Button("Marker", panel, menu.GetMarkers);
        Button("Reset", panel, menu.ResetGame);
        // These buttons have no listener here. The component added to each one does the work.
        Button("Esci", panel).gameObject.AddComponent<Quit>();
        Button("Privacy", panel).gameObject.AddComponent<Privacy>();
        Add<Toggle>("Muto", panel).gameObject.AddComponent<MusicMuter>();
        Add<Text>("Versione", panel).gameObject.AddComponent<AppVersionDisplay>();
        Button("Segreto", panel).gameObject.AddComponent<DebugSecretEnabler>();

        Label("Domanda", alert, "Hai già una partita salvata: iniziarne una nuova la cancella?");
        Button("Conferma", alert, menu.StartNewGame);
        Button("Annulla", alert, () =>
        {
            alert.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
        });

        var explorer = phases.gameObject.AddComponent<PhasesExplorer>();
        explorer.lvl1 = Button("Livello 1", phases, menu.LoadPhase1);
        explorer.lvl2 = Button("Livello 2", phases, menu.LoadPhase2);
        explorer.lvl3 = Button("Livello 3", phases, menu.LoadDrago);
        // The same button is assigned both to the explorer's dataSend and to the menu's
        // SendDataBtn.
        explorer.dataSend = menu.SendDataBtn = Button("Invia risultato", phases, menu.LoadGameOver);
        Button("Chiudi", phases, () => phases.gameObject.SetActive(false));

        var help = Engine.Asset(new GameObject("Aiuto iniziale", typeof(RectTransform), typeof(Animation), typeof(AutoAnimate)));
        Label("Testo", help.transform, "Benvenuto! Inquadra i marker stampati per trovare gli oggetti nascosti.");
        // The close button calls DestroySelf on the AnimationAutoDestroy that is added to the help
        // prefab itself.
        Button("Chiudi aiuto", help.transform, help.AddComponent<AnimationAutoDestroy>().DestroySelf);
        var firstStart = Add<Help>("Help", canvas);
        firstStart.GamePhase = GamePhase.FirstStart;
        firstStart.HelpPrefab = help;
    }

    /// <summary>A hunt phase: the phase object with one image target per item, its UI and the AR camera.</summary>
    static TPhase Hunt<TPhase, TMarker>(GamePhase gamePhase, GamePhase next, ItemType type, string[] keys)
        where TPhase : PhaseWithItems where TMarker : MarkerDefault
    {
        // The phase root takes the type's name, for example "Phase1". Fase1 leads to Phase2, and
        // Fase2 to Drago.
        var phase = new GameObject(typeof(TPhase).Name).AddComponent<TPhase>();
        phase.gamePhase = gamePhase;
        phase.NextPhase = next;
        phase.Type = type;
        // A single mock placeholder is shared by every marker of the phase.
        var mock = Placeholder("mock");
        foreach (var key in keys)
        {
            // Each key gets a target under the phase, named and tracked by that key: "pc" in Fase1
            // becomes Phase1/pc, which "track pc" finds. It starts with a hidden renderer, a
            // disabled collider, a Particle child and an Anchor child for the marker.
            var target = Obj(key, phase.transform).AddComponent<ImageTargetBehaviour>();
            target.TrackableName = key;
            target.gameObject.AddComponent<Renderer>().enabled = false;
            target.gameObject.AddComponent<Collider>().enabled = false;
            Add<ParticleSystem>("Particle", target.transform);
            var marker = target.gameObject.AddComponent<TMarker>();
            marker.AugmentationAnchor = Obj("Anchor", target.transform).transform;
            marker.basePhase = phase;
            // The mock is assigned through the concrete type because TMarker is only known as a
            // MarkerDefault. Marker types other than these two get no mock.
            if (marker is MarkerVintage vintage)
            {
                vintage.mock = mock;
            }
            else if (marker is MarkerTech tech)
            {
                tech.mock = mock;
            }
        }

        // The UI goes on a second root canvas, separate from the phase and its targets.
        var canvas = Add<Canvas>("Canvas", null).transform;
        phase.ScoreController = Add<Score>("Score", canvas);
        phase.ScoreController.value = Label("Punteggio", canvas);
        phase.animatedMessages = Add<BottomMessagingSystem>("Messaggi", canvas);
        phase.animatedMessages.textPrefab = Engine.Asset(new GameObject("Messaggio", typeof(RectTransform), typeof(Text))).GetComponent<Text>();
        phase.initialHelp = Slides("Aiuto", canvas, "Inquadra i marker stampati con la fotocamera.", "Ogni marker nasconde un oggetto: trovali tutti!");
        phase.outro = Slides("Fine", canvas, "Hai trovato tutti gli oggetti!", "Si passa alla fase successiva.");

        var end = Add<PhaseEnd>("PhaseEnd", canvas, false);
        end.phase = phase;
        // PhaseEnd starts inactive. Its Avanti button calls EndPhase, and the cast to
        // RectTransform holds because Obj always adds one.
        end.submit = (RectTransform)Button("Avanti", end.transform, end.EndPhase).transform;
        phase.PhaseEndController = end;

        var phaseMenu = Add<PhaseMenu>("PhaseMenu", canvas);
        // The Menu button has no listener. The PhaseMenu holds it together with the hidden button
        // panel.
        phaseMenu.phaseMenuBtn = Button("Menu", phaseMenu.transform);
        phaseMenu.btnPanel = Obj("Pulsanti", phaseMenu.transform, false);
        var buttons = phaseMenu.btnPanel.transform;
        Button("Inventario", buttons).gameObject.AddComponent<ToInventory>();
        // A ToMainMenu object is added under the canvas, and its BachToMainMenu becomes the
        // listener.
        Button("Menu principale", buttons, Add<ToMainMenu>("ToMainMenu", canvas).BachToMainMenu);
        Button("Aiuto", buttons).gameObject.AddComponent<OpenPhaseHelp>();
        Button("Livello successivo", buttons).gameObject.AddComponent<NextLevelDebugButton>();

        var debug = Add<PhaseDebugSystem>("Debug", canvas);
        debug.phase = phase;
        debug.Content = Obj("Pannello debug", debug.transform, false);
        debug.ToglesParent = Obj("Oggetti", debug.Content.transform).transform;
        debug.markerName = Label("Marker", debug.Content.transform);
        Button("Debug", debug.transform, debug.ToggleDebugPanel);
        // Each debug toggle prefab carries a FakeFinder wired to its own Toggle and to a Nome
        // label.
        var toggle = Engine.Asset(new GameObject("Oggetto", typeof(RectTransform), typeof(Toggle), typeof(FakeFinder)));
        var finder = toggle.GetComponent<FakeFinder>();
        finder.ItemToggle = toggle.GetComponent<Toggle>();
        finder.ItemNameText = Label("Nome", toggle.transform);
        debug.TogglePrefab = toggle;
        phase.debugController = debug;

        ARCamera();
        // The phase is returned so that Fase2 can add the target preview to it.
        return phase;
    }

    static void Fase2()
    {
        var phase = Hunt<Phase2, MarkerTech>(GamePhase.Phase2, GamePhase.Drago, ItemType.Tech, TechKeys);
        // The preview gets its own root canvas.
        phase.targetItem = Add<TargetItemPreview>("Obiettivo", Add<Canvas>("Canvas", null).transform);
        phase.targetItem.TargetName = Label("Cerca", phase.targetItem.transform);
        phase.targetItem.ItemAnchor = Obj("Modello", phase.targetItem.transform).transform;
    }

    static void Drago()
    {
        // Drago is built by hand rather than by the hunt builder. It has one root target tracked
        // as "drago", a DragoMarker pointing at the phase, and a Drago child with Animator,
        // Renderer and Collider, so Show lists it as a model with its animation state. The Fine
        // button starts hidden and has no listener.
        var phase = new GameObject("DragoPhase").AddComponent<DragoPhase>();
        phase.gamePhase = GamePhase.Drago;
        phase.NextPhase = GamePhase.Completed;
        var canvas = Add<Canvas>("Canvas", null).transform;
        phase.endBtn = Button("Fine", canvas, null, false);
        phase.touchme = Slides("Toccami", canvas, "Tocca il drago!");
        phase.initialHelp = Slides("Aiuto", canvas, "Cerca il marker del drago e inquadralo.");

        var target = Obj("drago").AddComponent<ImageTargetBehaviour>();
        target.TrackableName = "drago";
        target.gameObject.AddComponent<DragoMarker>().phase = phase;
        new GameObject("Drago", typeof(Drago), typeof(Animator), typeof(Renderer), typeof(Collider)).transform.SetParent(target.transform, false);
        ARCamera();
    }

    static void GameOverScene()
    {
        var canvas = Add<Canvas>("Canvas", null).transform;
        var gameOver = canvas.gameObject.AddComponent<GameOver>();
        gameOver.Form = Obj("Modulo", canvas);
        gameOver.Thanks = Obj("Grazie", canvas);
        Label("Testo", gameOver.Thanks.transform, "Grazie! Il tuo risultato è stato registrato.");

        var form = gameOver.Form.transform;
        var send = gameOver.Form.AddComponent<SendData>();
        send.phase = gameOver;
        // GAME_API_URL overrides the endpoint. When it is unset, the value SendData already holds
        // is kept.
        send.apiUrl = Environment.GetEnvironmentVariable("GAME_API_URL") ?? send.apiUrl;
        send.nameInput = Add<InputField>("Nome", form);
        send.emailInput = Add<InputField>("Email", form);
        send.privacyToggle = Add<Toggle>("Consenso", form);
        Button("Informativa", form).gameObject.AddComponent<Privacy>();
        send.submit = Button("Invia", form);
        // Invia starts non-interactable and gets no listener here, so "click Invia" reports it
        // until a script enables it.
        send.submit.interactable = false;
        send.NetworkErrorAlert = Obj("Avviso", form, false);
        send.alertText = Label("Messaggio", send.NetworkErrorAlert.transform);
        // OK only hides the network alert again.
        Button("OK", send.NetworkErrorAlert.transform, () => send.NetworkErrorAlert.SetActive(false));

        Button("Menu principale", canvas, Add<ToMainMenu>("ToMainMenu", canvas).BachToMainMenu);
    }

    static void Inventory()
    {
        // The preview panel starts hidden. One cell prefab is shared by two grids, Vintage then
        // Tech, and each grid is named after its type.
        var view = Add<InventoryView>("Inventory", null);
        var preview = Add<ItemPreview>("Anteprima", view.transform, false);
        preview.ItemName = Label("Nome", preview.transform);
        preview.Description = Label("Descrizione", preview.transform);
        preview.modelAnchor = Obj("Modello", preview.transform).transform;
        preview.scrollRect = preview.gameObject.AddComponent<ScrollRect>();
        Button("Chiudi", preview.transform, () => preview.gameObject.SetActive(false));
        view.itemPreviewPanel = preview;

        var cell = Engine.Asset(new GameObject("Cella", typeof(RectTransform), typeof(Button), typeof(ButtonSound), typeof(InventoryItemCell)));
        var itemCell = cell.GetComponent<InventoryItemCell>();
        itemCell.DisplayName = Label("Nome", cell.transform);
        itemCell.ModelRoot = Obj("Modello", cell.transform).transform;
        itemCell.mock = Placeholder("mock");
        foreach (var type in new[] { ItemType.Vintage, ItemType.Tech })
        {
            var grid = Add<InventoryGrid>(type.ToString(), view.transform);
            grid.ItemType = type;
            grid.ItemCell = cell;
            grid.ItemPreview = preview;
        }

        // A single fixed item uses the pc prefabs, found by name. First would throw on a missing
        // name, but "pc" is in VintageKeys, so both i_pc and i_pc_ghost exist.
        var item = Add<InventoryItem>("Oggetto", view.transform);
        item.Type = ItemType.Vintage;
        item.ItemName = "PC";
        item.ModelPrfefab = ItemPrefabs.First(p => p.name == "i_pc");
        item.GhostPrefab = ItemPrefabs.First(p => p.name == "i_pc_ghost");
        item.itemRoot = Obj("Modello", item.transform).transform;
        item.displayName = Label("Nome", item.transform);
        Button("Scheda", item.transform, item.OpenPreview);

        // Indietro calls the view's Close.
        Button("Indietro", view.transform, view.Close);
    }
}
