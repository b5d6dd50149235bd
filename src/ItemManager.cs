/*
 * Loads the item table once, when instance is first read, into a dictionary by id, a later entry
 * replacing an earlier one with the same id. GetItem caches a blank item for an unknown id, so
 * AddItem and UseItemWithoutLog always find one and change its saved count.
 */
using System.Collections.Generic;

/// <summary>
/// The item table (Config/itemConfig.json); an id not in the table gives an empty item with no
/// count.
/// </summary>
public class ItemManager
{
    private static ItemManager _instance;
    public static ItemManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new ItemManager();
            return _instance;
        }
    }

    private Dictionary<int, Item> items = new Dictionary<int, Item>();

    ItemManager()
    {
        List<Item> itemList = new List<Item>();
        FileUtil.loadConfig<List<Item>>("itemConfig", ref itemList, null, false);
        foreach (Item item in itemList)
            items[item.id] = item;
    }

    public Item GetItem(int id)
    {
        Item item;
        if (!items.TryGetValue(id, out item))
        {
            item = new Item();
            item.id = id;
            // Later calls for this id return this same object.
            items.Add(id, item);
        }
        return item;
    }

    public void AddItem(int id, int num)
    {
        GetItem(id).Count += num;
    }

    public void UseItemWithoutLog(int id, int num)
    {
        GetItem(id).Count -= num;
    }
}
