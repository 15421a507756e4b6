/*
 * Holds one collectible's data and its found state, marked serializable so ItemsModel can write it
 * with a binary formatter.
 */
using System;

[Serializable]
public class Item {

	public string Name;
	public string Description;
	public ItemType Type;
	public bool Found;
	public int Id;

	public string InventoryPrefabFull; //prefab to be shown in inventory
	public string InventoryPrefabGhost; //prefab to be shown in find mode

	public string MarkerPrefabFull;
	public string MarkerPrefabGhost;

	public Item(int id, string name, ItemType itemType, string prefab, string description) {
		Id = id;
		Name = name;
		Description = description;
		Type = itemType;
		Found = false;

		// Example: prefab "pc" gives "i_pc", "i_pc_ghost", "m_pc" and "m_pc_ghost"; Found starts
		// false.
		InventoryPrefabFull = "i_" + prefab;
		InventoryPrefabGhost = "i_" + prefab + "_ghost";
		MarkerPrefabFull = "m_" + prefab;
		MarkerPrefabGhost = "m_" + prefab + "_ghost";
	}



}
