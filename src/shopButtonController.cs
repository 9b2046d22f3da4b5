/*
 * A shop entry button. Its properties write the item's name, price and currency straight into the
 * assigned labels, Sku stores the product id, and a click starts an OpenIAB purchase for that id.
 * Hover callbacks set a flag that Update uses to ease the name colour between two blues.
 */
using UnityEngine;

public class shopButtonController : MonoBehaviour {

    private string _sku = string.Empty;

    public UILabel _itemName;

    public UILabel _itemPrice;

    public UILabel _itemPriceCurrency;

    /// <summary>
    /// Dividing by 255 brings each channel into Unity's 0 to 1 colour range; outColor is the
    /// resting colour and overColor the lighter hover colour.
    /// </summary>
    private Color outColor = new Color(84f / 255f, 163f / 255f, 1f);
    private Color overColor = new Color(199f / 255f, 225f / 255f, 1f);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (isHoverOn)
        {
            // deltaTime * 5 moves the colour a share of the remaining gap each frame, so it
            // settles quickly without a jump.
            _itemName.color = Color.Lerp(_itemName.color, overColor, Time.deltaTime * 5f);
        }
        else
        {
            _itemName.color = Color.Lerp(_itemName.color, outColor, Time.deltaTime * 5f);
        }
	}

    public void OnButtonClick()
    {
        // Sku starts empty, so a button whose Sku was never set does nothing when clicked.
        if (_sku.Length > 0)
        {
            OnePF.OpenIAB.purchaseProduct(_sku, string.Empty);
        }
    }

    public string itemName
    {
        get
        {
            return _itemName.text;
        }
        set
        {
            _itemName.text = value;
        }
    }

    public string itemCurrency
    {
        get
        {
            return _itemPriceCurrency.text;
        }
        set
        {
            _itemPriceCurrency.text = value;
        }
    }

    public string itemPrice
    {
        get
        {
            return _itemPrice.text;
        }
        set
        {
            _itemPrice.text = value;
        }
    }

    public string Sku
    {
        get
        {
            return _sku;
        }
        set
        {
            _sku = value;
        }
    }

    bool isHoverOn = false;
    public void OnHoverOver()
    {
        isHoverOn = true;
    }

    public void OnHoverOut()
    {
        isHoverOn = false;
    }
}
