/*
 * Adds an inspector-set shop price, read-only, to described items.
 */
using UnityEngine;

public abstract class ShopItem : DescriptionItem {
    [SerializeField]
    private int costInShop;

    public int CostInShop {
        get {
            return costInShop;
        }
    }
}
