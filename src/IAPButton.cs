using UnityEngine;

using UnityEngine.UI;

/// <summary>
///  Base script for a simple in-app purchase button.  Manages product state and
///  most UI.
/// </summary>
public class IAPButton : MonoBehaviour
{
	public Text PriceText;

	public string SkuSuffix = "unlock";

	public string AssumedPrice = "$0.99";

	private bool _usingDefaultPrice = true;

	// Use this for initialization
	void Start()
	{
		CheckPrice();
	}

	public void Purchase()
	{
		// The product id is the bundle identifier plus "." plus SkuSuffix, for example "<bundle
		// id>.unlock".
		PaymentsManager.Instance.StartPurchase(Application.bundleIdentifier + "." + SkuSuffix);
	}

	private void CheckPrice()
	{
		// Polling stops once a real store price has been shown.
		if (!_usingDefaultPrice) return;

		// string.Empty is passed as the fallback, so an empty result means there is no store price
		// yet and AssumedPrice is shown.
		string price = PaymentsManager.Instance.GetDisplayPrice(Application.bundleIdentifier + "." + SkuSuffix, string.Empty);
		if (price == string.Empty)
		{
			_usingDefaultPrice = true;
			PriceText.text = AssumedPrice;
		}
		else
		{
			_usingDefaultPrice = false;
			PriceText.text = price;
		}
	}


	// Update is called once per frame
	void Update()
	{
		// Called every frame until the store price arrives.
		CheckPrice();
	}
}
