/*
 * Plays each numbered job through Play's commands, starting from a fresh install. Frames advances
 * simulated seconds. The commands track, lose and extend stand in for marker tracking. Shown
 * counts active objects by name and Showing counts active texts, so a count of 1 also means an
 * object is not duplicated. Several tests reuse NewGame, FindItems, FindTargets and HuntToDrago,
 * which depend on each phase's help having ended.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through the player's scenes from StartScene.</summary>
public class JobTests : Play
{
    [Fact]
    public void Job1_MenuOpensWithContinueOffVersionLinksAndQuit()
    {
        // With no saved game yet, Continua starts out disabled; Esci only sets
        // Engine.QuitRequested.
        Assert.Equal("StartScene", Scene);
        Assert.False(Find<Button>("Continua").interactable);
        Assert.Equal("version: 1.0", Find<Text>("Versione").text);
        Assert.Contains("open URL: http://downloads.example/markers/all.pdf", Run("click Marker"));
        Assert.Contains("open URL: http://privacy.example/informativa-privacy/Informativa_Privacy.pdf", Run("click Privacy"));
        Run("click Esci");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job2_NewGameResetsProgressAndAsksFirstWithASavedGame()
    {
        NewGame();
        Assert.Equal("Fase1", Scene);
        Assert.Equal("0/5", Find<Text>("Punteggio").text);
        // Finding an item creates a saved game, so Nuova partita then asks through Alert before
        // starting.
        FindItems("pc");
        Run("click Menu", "click Menu principale");

        Run("click Nuova partita");
        Assert.Equal("StartScene", Scene);
        Assert.Equal(1, Shown("Alert"));
        Assert.Equal(0, Shown("Menu"));
        Run("click Annulla");
        Assert.Equal(1, Shown("Menu"));
        Run("click Nuova partita", "click Conferma");
        Frames(1);
        Assert.Equal("Fase1", Scene);
        Assert.Equal("0/5", Find<Text>("Punteggio").text);
        Assert.False(Item("PC", ItemType.Vintage).Found);
        Assert.Equal((int)GamePhase.Phase1, PlayerPrefs.GetInt("CurrentPhase"));
    }

    [Fact]
    public void Job3_VintageHuntFindsItemsAfterTheHelpThenOpensFase2()
    {
        // NewGame is skipped here, so the help is still open when pc is tracked, and the score
        // stays at 0/5.
        Run("click Nuova partita");
        Frames(1);
        FindItems("pc");
        Assert.Equal("0/5", Find<Text>("Punteggio").text);
        Frames(4);

        // Taken before the find, so WaitForItems only accepts a tech_items.dat written after it.
        var since = DateTime.UtcNow;
        Run("track pc");
        Frames(0.3f);
        Assert.Contains("sound: marker_found at volume 1", Output);
        Assert.True(Find<ParticleSystem>("Particle").isPlaying);
        Assert.Equal(1, Shown("m_pc(Clone)"));
        Assert.Equal("1/5", Find<Text>("Punteggio").text);
        Assert.True(Saved.WaitForItems(since));
        // Extended tracking with no loss between is no second find.
        Run("extend pc");
        Frames(0.3f);
        Assert.Equal(0, Shown("m_pc_ghost(Clone)"));

        // Losing and tracking a found marker again shows its ghost and a message instead of
        // scoring a second time.
        Run("lose pc", "track pc");
        Frames(0.3f);
        Assert.Equal(0, Shown("m_pc(Clone)"));
        Assert.Equal(1, Shown("m_pc_ghost(Clone)"));
        Assert.Equal("Qui c'era PC, ma lo hai già trovato", Find<Text>("Messaggio(Clone)").text);

        FindItems("printer", "telephone", "tv", "floppy");
        Assert.Equal("5/5", Find<Text>("Punteggio").text);
        // About four seconds after the fifth find the all-found text shows in Fase1, and after
        // four more Fase2 loads.
        Frames(4);
        Assert.Equal(1, Showing("Hai trovato tutti gli oggetti!"));
        Assert.Equal("Fase1", Scene);
        Frames(4);
        Assert.Equal("Fase2", Scene);
    }

    [Fact]
    public void Job4_TechHuntFindsOnlyTheTargetThenOpensDrago()
    {
        NewGame();
        FindItems(Scenes.VintageKeys);
        // Twelve seconds cover the move to Fase2 and its help.
        Frames(12);
        Assert.Equal("Fase2", Scene);
        var target = Find<Text>("Cerca").text;
        // Any tech item that is not found and is not the current target; TechMarker maps its name
        // to a marker by its index in the tech list.
        var other = ItemsModel.Instance.GetNotFoundTechItems().Find(item => item.Name != target);
        var otherMarker = TechMarker(other.Name);
        Run("track " + otherMarker);
        Frames(0.3f);
        Run("extend " + otherMarker);
        Frames(0.3f);
        Assert.Equal(1, Shown("m_" + otherMarker + "_ghost(Clone)"));
        // Losing a marker that is not the target gives the not-here message and changes neither
        // Found nor the score.
        Run("lose " + otherMarker);
        Assert.Equal("Qui non c'è l'oggetto che stai cercando", Find<Text>("Messaggio(Clone)").text);
        Assert.False(other.Found);
        Assert.Equal("0/5", Find<Text>("Punteggio").text);

        FindTargets(1);
        Assert.True(Item(target, ItemType.Tech).Found);
        Assert.Equal("1/5", Find<Text>("Punteggio").text);
        // Each find moves Cerca on to another item that has not been found.
        Assert.NotEqual(target, Find<Text>("Cerca").text);
        FindTargets(4);
        Assert.Equal("Tutti trovati", Find<Text>("Cerca").text);
        Frames(12);
        Assert.Equal("Drago", Scene);
    }

    [Fact]
    public void Job5_DragonPromptsOnceAndATapShowsTheEndButtonToGameOver()
    {
        PlayToDrago();
        Assert.Equal("Drago", Scene);
        Run("track drago");
        Frames(0.3f);
        // Tracking the dragon a second time must not repeat the prompt, and Fine stays hidden
        // until the tap.
        Run("lose drago", "track drago");
        Frames(3);
        Assert.Equal(1, Showing("Tocca il drago!"));
        Assert.Equal(0, Shown("Fine"));

        Run("tap Drago");
        // The tap starts one of two animations, and either one is accepted; Fine appears within
        // about 1.1 seconds.
        Assert.Contains(Find<Animator>("Drago").state, new[] { "Do_360", "Jump" });
        Frames(1.1f);
        Assert.Equal(1, Shown("Fine"));
        Run("click Fine");
        Frames(0.1f);
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void Job7_ContinueKeepsPhaseFoundItemsAndTargetAfterARestart()
    {
        NewGame();
        FindItems(Scenes.VintageKeys);
        Frames(12);
        var since = DateTime.UtcNow;
        FindTargets(1);
        var target = Find<Text>("Cerca").text;
        // The save has to land before Restart, because the restarted game reads the files.
        Assert.True(Saved.WaitForItems(since));

        Restart();
        // Only the Play constructor deletes saved files, so the game is still there after the
        // restart and Continua is enabled.
        Assert.True(Find<Button>("Continua").interactable);
        Run("click Continua");
        Frames(1);
        Assert.Equal("Fase2", Scene);
        Assert.Equal("1/5", Find<Text>("Punteggio").text);
        Assert.Equal(target, Find<Text>("Cerca").text);
    }

    [Fact]
    public void Job8_InventoryShowsFoundAndGhostItemsPreviewsAndGoesBackWithoutHelp()
    {
        NewGame();
        FindItems("pc");
        Run("click Menu", "click Inventario");
        Frames(0.1f);
        Assert.Equal("Inventory", Scene);
        Assert.Equal(2, Shown("i_pc(Clone)"));
        Assert.Equal(1, Shown("i_printer_ghost(Clone)"));
        Assert.Equal(1, Shown("i_robot_ghost(Clone)"));
        // The preview stays hidden until a cell is clicked.
        Assert.Equal(0, Shown("Anteprima"));

        Run("click Stampante");
        var preview = Find<ItemPreview>("Anteprima");
        Assert.Equal("Stampante", preview.ItemName.text);
        Assert.StartsWith("Periferica di output", preview.Description.text);
        // The preview copies the cell's model under modelAnchor, which gives the doubled (Clone)
        // suffix.
        Assert.Equal("i_printer_ghost(Clone)(Clone)", preview.modelAnchor.GetChild(0).name);
        // A grid that is inactive when its view starts gets its cells too.
        var grid = new GameObject("Griglia").AddComponent<InventoryGrid>();
        grid.ItemCell = Engine.Asset(new GameObject("Cella", typeof(InventoryItemCell)));
        grid.gameObject.SetActive(false);
        grid.transform.SetParent(new GameObject("Vista", typeof(InventoryView)).transform, false);
        Frames(0.1f);
        Assert.Equal(5, grid.transform.childCount);

        Run("click Indietro");
        Frames(0.1f);
        Assert.Equal("Fase1", Scene);
        // Going back with Indietro must not open the phase help slides again.
        Assert.Equal(0, Shown("Slide(Clone)"));
    }

    [Fact]
    public void Job9_LevelButtonsFollowProgressAndOpenTheirPhase()
    {
        NewGame();
        Run("click Menu", "click Menu principale", "click Fasi");
        // In a new game only level 1 and sending the result are enabled.
        Assert.True(Find<Button>("Livello 1").interactable);
        Assert.False(Find<Button>("Livello 2").interactable);
        Assert.False(Find<Button>("Livello 3").interactable);
        Assert.True(Find<Button>("Invia risultato").interactable);
        Run("click Livello 1");
        Frames(0.1f);
        Assert.Equal("Fase1", Scene);

        // HuntToDrago assumes the Fase1 help has ended; after Restart, progress up to the dragon
        // enables level 3.
        Frames(5);
        HuntToDrago();
        Restart();
        Run("click Fasi");
        Assert.True(Find<Button>("Livello 3").interactable);
        Run("click Livello 3");
        Frames(0.1f);
        Assert.Equal("Drago", Scene);
    }

    [Fact]
    public void Job10_ResetClearsSavedItemsAndPrefsThenQuits()
    {
        NewGame();
        Run("click Menu", "click Menu principale", "click Reset");
        // Reset deletes both item files, empties the prefs file and asks the app to quit.
        Assert.True(Engine.QuitRequested);
        Assert.False(File.Exists(Saved.File("vintage_items.dat")));
        Assert.False(File.Exists(Saved.File("tech_items.dat")));
        Assert.Empty(File.ReadAllLines(Saved.File("PlayerPrefs.txt")));
    }

    [Fact]
    public void Job12_ButtonsAndFindsPlayTheirClipsAndMuteIsRemembered()
    {
        Assert.Contains("UI sound: button_press at volume 1", Run("click Marker"));
        Run("click Muto");
        // Muting sets the button volume from 1 to 0, and the toggle keeps its state after Restart.
        Assert.Contains("UI sound: button_press at volume 0", Run("click Marker"));
        Restart();
        Assert.True(Find<Toggle>("Muto").isOn);
        NewGame();
        FindItems("pc");
        Assert.Contains("sound: marker_found at volume 0", Output);
        // Right after coming back to the menu, with no frame between: the toggle is already wired.
        Run("click Menu", "click Menu principale", "click Muto");
        Assert.False(Find<Toggle>("Muto").isOn);
        Assert.Contains("UI sound: button_press at volume 1", Run("click Marker"));
        Run("click Continua");
        Frames(5);
        Run("click Menu", "click Menu principale", "click Muto");
        Assert.True(Find<Toggle>("Muto").isOn);
        Assert.Contains("UI sound: button_press at volume 0", Run("click Marker"));
    }

    [Fact]
    public void Job13_FirstRunHelpOnceAndPhaseHelpAndMenuButtons()
    {
        // The first-run help shows once; after it is closed and the app restarts, it does not come
        // back.
        Assert.Equal(1, Shown("Aiuto iniziale(Clone)"));
        Run("click Chiudi aiuto");
        Assert.Equal(0, Shown("Aiuto iniziale(Clone)"));
        Restart();
        Assert.Equal(0, Shown("Aiuto iniziale(Clone)"));

        NewGame();
        Run("click Menu");
        // Right after the click the Aiuto button is present and the Menu panel is not; two seconds
        // later the panel shows and Aiuto is gone.
        Assert.NotNull(Find<Button>("Aiuto"));
        Assert.Equal(0, Shown("Menu"));
        Frames(2);
        Assert.Equal(1, Shown("Menu"));
        Assert.Null(Find<Button>("Aiuto"));
        int slides = Shown("Slide(Clone)");
        Run("click Menu", "click Aiuto");
        // Aiuto adds one slide, and tracking pc while it is open does not find the item.
        Assert.Equal(slides + 1, Shown("Slide(Clone)"));
        FindItems("pc");
        Assert.False(Item("PC", ItemType.Vintage).Found);
    }

    [Fact]
    public void Job14_CameraFocusIsContinuousOnStartAndAgainOnResume()
    {
        NewGame();
        Assert.Contains("camera focus: FOCUS_MODE_CONTINUOUSAUTO", Output);
        // Pausing prints no focus change; resuming sets continuous autofocus again.
        Assert.DoesNotContain("camera focus", Run("pause"));
        Assert.Contains("camera focus: FOCUS_MODE_CONTINUOUSAUTO", Run("resume"));
    }

    [Fact]
    public void Job15_DragonKeysPlayTheirAnimations()
    {
        PlayToDrago();
        // Keys 1, 2 and 3 map to Do_360, Jump and Walk.
        Run("key 1");
        Assert.Equal("Do_360", Find<Animator>("Drago").state);
        Run("key 2");
        Assert.Equal("Jump", Find<Animator>("Drago").state);
        Run("key 3");
        Assert.Equal("Walk", Find<Animator>("Drago").state);
    }
}
