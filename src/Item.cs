/*
 * Defines an item asset, made from the editor's Create menu as Item. It holds the item's type,
 * icons, name, level, a price in coins or keys, its default duration and cooldown, and a price
 * list.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Item")]
public class Item : ScriptableObject
{
    public ItemType itemType;
    public bool isChest;
    public bool isDuration;
    public Sprite ItemImage;
    public Sprite DisabledItemImage;
    public string ItemName;
    public int ItemLevel;
    public bool priceIsKeys;
    public int ItemPrice;
    public int DefaultPrice;
    public int DefaultDuration;
    public int DefaultCooldown;
    public int[] PriceList;
    public enum ItemType
    {
        Flashbang,
        NightVision,
        Speed,
        Ghost,
        Rampage,
        Chest,
        Level,
    }


}
