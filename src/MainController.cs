/*
 * Persistent singleton that owns game-wide state: current phase, debug, sound and send-data flags,
 * a name lookup for item prefabs and the phase-to-scene table. Awake restores these from
 * PlayerPrefs. Every scene change goes through the scene named LoadingScene, which then loads
 * whatever name is stored in the LoadingScene field. Phase changes are written to PlayerPrefs and
 * saved right away, and AllowMarkerFound is shared with markers and slide shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EazyTools.SoundManager;
using DG.Tweening;

public class MainController : MonoBehaviour
{
    [System.Serializable]
    public class Sounds{
        public AudioClip ButtonPress;
        public AudioClip MarkerFound;
    }

    public GamePhase currentGamePhase;
    public string LoadingScene;
    public bool DebugOn;
    public bool AudioMute;
    public Sounds sounds;
    public GameObject[] ItemPrefabs;

    private string previousScene;

    /// <summary>
    /// Filled in Awake only for the phases listed there; other phases have no scene.
    /// </summary>
    private Dictionary<GamePhase, string> phaseScenes;

    public static MainController Instance;

    public bool autoEndPhase = true;
    /// <summary>
    /// Cleared by slide shows and PassToNextPhase; markers drop finds while it is false.
    /// </summary>
    public bool AllowMarkerFound = true;
    /// <summary>
    /// Persisted as SendData: 1 on a new game, 0 once a win is registered.
    /// </summary>
    public bool AllowSendData = true;

    public bool LoadPhaseWithHelp=true;
    

    private Dictionary<string, GameObject> itemPrefabs = new Dictionary<string, GameObject>();

    private void Awake()
    {
        //Singleton behaviour instance control
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // The duplicate is destroyed and goes no further, so the items in memory stay as they are.
            DestroyImmediate(gameObject);
            return;
        }

        // Debug mode also starts on when an earlier secret-tap toggle saved it.
        if (PlayerPrefs.HasKey("DebugEnabled") && PlayerPrefs.GetInt("DebugEnabled") == 1)
        {
            DebugOn = true;
        }

        //Game phases initialization
        phaseScenes = new Dictionary<GamePhase, string>();
        phaseScenes.Add(GamePhase.FirstStart, "StartScene");

        phaseScenes.Add(GamePhase.Phase1, "Fase1");
        phaseScenes.Add(GamePhase.Phase2, "Fase2");
        phaseScenes.Add(GamePhase.Drago, "Drago");
        phaseScenes.Add(GamePhase.Completed, "GameOver");

        ItemsModel.Instance.Init();


        //Menu initialization
        if (PlayerPrefs.HasKey("GameHasBeenPlayed") && PlayerPrefs.HasKey("CurrentPhase"))
        {
            currentGamePhase = (GamePhase)PlayerPrefs.GetInt("CurrentPhase");
        }
        else
        {
            currentGamePhase = GamePhase.FirstStart;
        }
        foreach (var p in ItemPrefabs)
        {
            // Keyed by asset name, so GetItemPrefab finds a prefab by its name; a later duplicate
            // name replaces the earlier one.
            itemPrefabs[p.name] = p;
        }
        if (AudioMute)
        {
            SoundManager.globalVolume = 0;
        }
        // A saved volume overrides AudioMute.
        if(PlayerPrefs.HasKey("globalVolume")){
            SoundManager.globalVolume = PlayerPrefs.GetFloat("globalVolume");
        }

        if(PlayerPrefs.HasKey("SendData")){
            AllowSendData = PlayerPrefs.GetInt("SendData") == 1;
        }
    }

    private void Start()
    {
    }

    public void EnableDebug()
    {
        // Toggles rather than only enabling: a second run of five taps turns debug off again.
        if (PlayerPrefs.HasKey("DebugEnabled") && PlayerPrefs.GetInt("DebugEnabled") == 1)
        {
            DebugOn = false;
            PlayerPrefs.SetInt("DebugEnabled", 0);
        }
        else
        {
            DebugOn = true;
            PlayerPrefs.SetInt("DebugEnabled", 1);
        }
        PlayerPrefs.Save();
    }

    public void Mute(){
        SoundManager.globalVolume = 0f;
    }

    public void UnMute(){
        SoundManager.globalVolume = 1f;
    }

    public GameObject GetItemPrefab(string prefabName)
    {
        if (itemPrefabs.ContainsKey(prefabName))
        {
            return itemPrefabs[prefabName];
        }
        return null;
    }

    public void LoadCurrentGamePhase()
    {
        // Indexes the table directly, so the current phase must be one of those added in Awake.
        LoadScene(phaseScenes[currentGamePhase]);
    }

    public void StartNewGame()
    {
        ItemsModel.Instance.InitNewGame();
        // Clears every saved key before writing new-game flags, including the debug flag, the
        // volume and the seen-help markers; ChangeCurrentGamePhase then saves them all.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("GameHasBeenPlayed", 1);
        PlayerPrefs.SetInt("DataCanBeSent", 1);
        PlayerPrefs.SetInt("GameCompleted", 0);
        AllowSendData = true;
        PlayerPrefs.SetInt("SendData",1);
        ChangeCurrentGamePhase(GamePhase.Phase1);
        LoadScene(phaseScenes[GamePhase.Phase1]);
    }

    public void OnPlayerWinRegistered()
    {
        ChangeCurrentGamePhase(GamePhase.Drago);
        // Saved at once, so after a restart Awake still reads sending as not allowed.
        PlayerPrefs.SetInt("SendData",0);
        PlayerPrefs.Save();
        AllowSendData = false;
    }

    public void PassToNextPhase(GamePhase next)
    {

        // Blocks marker finds while the next scene loads; it stays false until code sets it back,
        // as AnimatedMessages does at the end of a slide show.
        AllowMarkerFound = false;

        ChangeCurrentGamePhase(next);
        LoadCurrentGamePhase();
    }

    public void ChangeCurrentGamePhase(GamePhase gamePhase)
    {
        currentGamePhase = gamePhase;
        PlayerPrefs.SetInt("CurrentPhase", (int)currentGamePhase);
        PlayerPrefs.Save();
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("StartScene");
    }

    public void LoadInventory()
    {
        // Remembered so InventoryBack returns to this scene.
        previousScene = SceneManager.GetActiveScene().name;
        LoadingScene = "Inventory";
        // The LoadingScenes component in that scene loads the name stored in LoadingScene.
        SceneManager.LoadScene("LoadingScene");
    }

    public void InventoryBack()
    {
        LoadPhaseWithHelp = false;
        LoadingScene = previousScene;
        SceneManager.LoadScene("LoadingScene");
    }

    public void LoadScene(string sceneName)
    {
        LoadingScene = sceneName;
        SceneManager.LoadScene("LoadingScene");
    }

    public void LoadPhase(GamePhase phase)
    {
        // Unlike LoadCurrentGamePhase, this ignores a phase with no scene.
        if (phaseScenes.ContainsKey(phase))
        {
            LoadScene(phaseScenes[phase]);
        }
    }
}
