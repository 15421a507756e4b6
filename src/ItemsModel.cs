/*
 * Keeps the shared game state: a vintage item list and a tech item list, each stored in its own
 * binary file under the persistent data path. Init loads both files. If either file is missing or
 * fails to load, it rebuilds the default lists and rewrites both files. InitNewGame deletes the
 * files before rebuilding, and ClearItemsAndSavedFiles deletes them and empties the state. Callers
 * read the lists and counts, set Item.Found on the returned objects, then call Save, which batches
 * writes behind a timer. The lists start null, so Init or InitNewGame has to run before any
 * getter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using UnityEngine;

public sealed class ItemsModel
{

    /// <summary>
    /// Set while a timer-driven save is pending, so repeated Save calls within the delay collapse
    /// into one write.
    /// </summary>
    bool saveRequested;


	private ItemsModel()
	{
	}

	/// <summary>
	/// Created once by the static initializer; the private constructor prevents other instances.
	/// </summary>
	private static readonly ItemsModel instance = new ItemsModel();

	public static ItemsModel Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Each list has its own file, and Init requires both files to exist before trying to load
	/// either.
	/// </summary>
	string vintageFilePath = Application.persistentDataPath + "/vintage_items.dat";
	string techFilePath = Application.persistentDataPath + "/tech_items.dat";

	/// <summary>
	/// Null until Init or InitNewGame runs, and null again after ClearItemsAndSavedFiles; the
	/// getters then throw NullReferenceException.
	/// </summary>
	List<Item> vintageItems;
	List<Item> techItems;


	/// <summary>
	/// Leaves both lists null, so Init must run again before any getter is used.
	/// </summary>
	public void ClearItemsAndSavedFiles()
	{
		DeleteFiles();
		vintageItems = null;
		techItems = null;
	}

	public void InitNewGame()
    {
		DeleteFiles();
		InitItems();
	}
	

	/// <summary>
	/// If only one file exists, or either one deserializes to null, both lists are rebuilt from
	/// defaults and both files are overwritten, so progress in the readable file is replaced too.
	/// </summary>
	public void Init()
    {
		if (File.Exists(vintageFilePath) && File.Exists(techFilePath))
		{
			vintageItems = TryRestoreItemListFromFile(vintageFilePath);
			techItems = TryRestoreItemListFromFile(techFilePath);
			
			if (vintageItems == null || techItems == null)
            {
				InitItems();
            }
		}
		else 
		{
			InitItems();
		}
	}


	public int GetTotalItems(ItemType itemsType)
	{
		return GetListByType(itemsType).Count;
	}

	public int GetFoundItemsNumber(ItemType itemsType)
	{
		var list = GetListByType(itemsType);
		var foundList = list.FindAll(item => item.Found == true);
		return foundList.Count;
	}

	/// <summary>
	/// Returns a new list each call, so its indexes shift as items are found; TargetItemPreview
	/// stores an index into this list.
	/// </summary>
	public List<Item> GetNotFoundTechItems()
	{
		return techItems.FindAll(item => item.Found == false);
	}


	#region public methods (save, get)

	/// <summary>
	/// Schedules a single write 400 ms later on a thread-pool timer with no repeat period; the
	/// callback disposes its own timer after writing.
	/// </summary>
	public void Save()
    {
        if (!saveRequested)
        {
            saveRequested = true;
            // Declared before it is assigned so the lambda can capture the variable and dispose
            // the timer.
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer((obj) =>
            {
				// The flag clears before writing, so a Save call during the write is queued, not
				// dropped.
				saveRequested = false;
                SaveAllItems();
                timer.Dispose();
            },
                                   null, 400, System.Threading.Timeout.Infinite);
        }
	}

	public Item GetItemByName(string itemName, ItemType itemType)
    {
		List<Item> listToSearch;

		// Returned when no name matches, so callers always get a non-null Item with Found false;
		// it belongs to no list, so changes to it are never saved.
		Item mockItem = new Item(0, "Not Exists", itemType, "This item does not exist", "mock");

		// Any type other than Vintage searches the tech list.
		if (itemType == ItemType.Vintage)
		{
			listToSearch = vintageItems;
		}
		else 
		{
			listToSearch = techItems;
		}

		// The name match is exact and case-sensitive; with duplicate names, the first one in list
		// order wins.
		Item givenItem = listToSearch.Find(x => x.Name == itemName);

		if (givenItem != null)
			return givenItem;
		else
			return mockItem;
	}

	/// <summary>
	/// Returns the live list, not a copy, so Found changes made through it are what Save writes.
	/// </summary>
	public List<Item> GetItemList(ItemType listType)
    {
		if (listType == ItemType.Vintage)
			return vintageItems;
		else
			return techItems;
    }


	// check whether a specified phase is completed
	public bool FirstPhaseCompleted()
	{
		return PhaseCompleted(ItemType.Vintage);
	}

	public bool SecondPhaseCompleted()
	{
		return PhaseCompleted(ItemType.Tech);
	}

	#endregion

	#region private methods

	/// <summary>
	/// Rebuilds the defaults and writes both files at once, without the delay that Save uses.
	/// </summary>
	private void InitItems()
    {
		InitItemsLists();
		CreateDefaultLists();
		SaveAllItems();
	}

	private List<Item> GetListByType(ItemType itemsType)
	{
		switch (itemsType)
		{
			case ItemType.Vintage:
				return vintageItems;
			case ItemType.Tech:
				return techItems;
			// Unknown types fall back to the vintage list.
			default:
				return vintageItems;
		}
	}

    private void SaveAllItems()
    {
		Debug.Log("Saving");
		SaveListToFile(vintageFilePath, vintageItems);
		SaveListToFile(techFilePath, techItems);
		Debug.Log("Saved");

	}


	/// <summary>
	/// File.Delete does not throw for a missing file, so this also works on a first run.
	/// </summary>
	private void DeleteFiles()
	{
		File.Delete(vintageFilePath);
		File.Delete(techFilePath);
		Debug.Log("Files deleted");
	}

	/// <summary>
	/// An empty list counts as completed, because the loop never clears foundAll.
	/// </summary>
	private bool PhaseCompleted(ItemType itemType)
	{
		bool foundAll = true;
		List<Item> listToSearch;

		if (itemType == ItemType.Vintage)
		{
			listToSearch = vintageItems;
		}
		else
		{
			listToSearch = techItems;
		}

		foreach (Item item in listToSearch)
		{
			if (!item.Found)
			{
				foundAll = false;
				break;
			}
		}
		return foundAll;
	}

	private void InitItemsLists()
	{
		vintageItems = new List<Item>();
		techItems = new List<Item>();
	}
    #endregion

    #region default creators

    /// <summary>
    /// Ids 1 to 5 are vintage and 6 to 10 are tech; each prefab argument becomes the base of the
    /// four prefab names built in Item.
    /// </summary>
    private void CreateDefaultLists()
    {
		InitItemsLists();

		// CREATE VINTAGE ITEMS
		vintageItems.Add(
			new Item(1, "PC", ItemType.Vintage, "pc",
			"Personal computer (espressione inglese che significa " +
			"letteralmente \"calcolatore personale\"), " +
			"solitamente abbreviato in PC."));

		vintageItems.Add(
			new Item(2, "Stampante", ItemType.Vintage, "printer",
			"Periferica di output per computer " +
			"che svolge l'operazione di stampa su carta di dati scelti dall'utente."));

		vintageItems.Add(
			new Item(3, "Telefono", ItemType.Vintage, "telephone",
			"Dispositivo munito di un microfono e di un ricevitore " +
			"in grado di trasformare vibrazioni acustiche in impulsi elettrici " +
			"e nuovamente in suoni in modo che esse possano essere trasmesse " +
			"a distanza a un apparecchio similare."));

		vintageItems.Add(
			new Item(4, "TV", ItemType.Vintage, "tv",
			"La Tv a raggi catodici, in sigla CRT era un tipo di tubo elettronico utilizzato in passato " +
			"per realizzare vari tipi di apparecchi elettronici come il televisore di vecchia generazione"));

		vintageItems.Add(
			new Item(5, "Floppy", ItemType.Vintage, "floppy",
			"Supporto magnetico a settori (blocchi angolari del disco) e tracce (cerchi concentrici a raggio costante) da 3½ pollici con 512 byte per settore, 18 settori per traccia, 80 tracce per lato e 2 lati, per un totale di 1 474 560 byte per disco."));

		// CREATE TECH ITEMS
		techItems.Add(
			new Item(6, "Stampante 3D", ItemType.Tech, "print3d",
			"La stampante 3D realizza oggetti tridimensionali mediante produzione additiva, partendo da un modello 3D digitale."));

		techItems.Add(
			new Item(7, "Robot", ItemType.Tech, "robot",
			"Il robot, dalla parola ceca robota che significa lavoro pesante, a propria volta derivata dall'antico slavo ecclesiastico rabota, servitù."));

		techItems.Add(
			new Item(8, "Smartphone", ItemType.Tech, "smartphone",
			"Lo smartphone è un telefono cellulare con capacità di calcolo, di memoria e di connessione dati molto più avanzate rispetto ai normali telefoni cellulari, basato su un sistema operativo per dispositivi mobili."));

		techItems.Add(
			new Item(9, "Smart TV", ItemType.Tech, "smartv",
			"Con smart TV si definisce commercialmente la categoria di apparecchiature elettroniche di consumo che hanno come principale caratteristical'integrazione di funzioni e di servizi legati a internet, " + "e in particolare al cosiddetto Web 2.0, all'interno di apparecchi televisivi."));

		techItems.Add(
			new Item(10, "Chiavetta USB", ItemType.Tech, "usb",
			"Una chiave USB o chiavetta USB o penna USB (anche in inglese USB flash drive, o pendrive) è una memoria di massa portatile di dimensioni molto contenute (qualche centimetro in lunghezza e intorno al centimetro in larghezza) che si collega al computer mediante la porta USB."));
	}

    #endregion

    #region files handlers

    /// <summary>
    /// Returns null when the file is missing, when deserialization throws, or when the stored
    /// object is not a List&lt;Item&gt;; Init treats null as a reason to rebuild.
    /// </summary>
    List<Item> TryRestoreItemListFromFile(string fileName)
    {
		List<Item> restoredList = null;
		if (File.Exists(fileName))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder limits which types the stream may name; any other type throws
			// SerializationException, which the catch below logs.
			bf.Binder = new ItemsBinder();
			FileStream file = File.Open(fileName, FileMode.Open);
			try
			{
				restoredList = bf.Deserialize(file) as List<Item>;
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
			// Closing comes after the catch, so the stream is released on a failed read too; an
			// exception from File.Open itself is not caught here.
			file.Close();
			file.Dispose();
		}

        return restoredList;
    }

	void SaveListToFile(string fileName, List<Item> itemList)
	{
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create truncates any existing file before the new list is written.
		FileStream file = File.Create(fileName);

		bf.Serialize(file, itemList);
		file.Close();
		file.Dispose();
	}

	// only the item list types may be read back from the saved files
	sealed class ItemsBinder : SerializationBinder
	{
		/// <summary>
		/// Type.GetType returns null for a name it cannot resolve. Null matches none of the four
		/// accepted types, so an unresolvable name throws as well.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == typeof(List<Item>) || type == typeof(Item) || type == typeof(Item[]) || type == typeof(ItemType))
			{
				return type;
			}
			throw new SerializationException("Unexpected type in saved items: " + typeName);
		}
	}

    #endregion

}
