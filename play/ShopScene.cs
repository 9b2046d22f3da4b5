/*
 * Builds the shop scene: one button under a new GUI root, carrying a shopButtonController that is
 * given three child labels, the Sku and the item's display name, price and currency, with the
 * button's click bound to the controller's OnButtonClick.
 */
using UnityEngine;

// Scene 2, the shop: one item for sale, bought through the store (shopButtonController).
public static class ShopScene
{
    public const string Sku = "coins_1000";

    public static shopButtonController Build()
    {
        GameObject root = new GameObject("GUI_ngui_root");
        GameObject item = GuiScene.Button("shopItem", root.transform, 0, 0, "Buy");
        shopButtonController shop = item.AddComponent<shopButtonController>();
        shop._itemName = GuiScene.Label("itemName", item.transform, "", 0, 40);
        shop._itemPrice = GuiScene.Label("itemPrice", item.transform, "", -40, -40);
        shop._itemPriceCurrency = GuiScene.Label("itemPriceCurrency", item.transform, "", 60, -40);
        shop.Sku = Sku;
        shop.itemName = "1000 coins";
        shop.itemPrice = "0.99";
        shop.itemCurrency = "USD";
        // The handler is named by string, so renaming OnButtonClick is not caught by the compiler.
        item.GetComponent<UIButton>().onClick.Add(new EventDelegate(shop, "OnButtonClick"));
        return shop;
    }
}
