/// <summary>
/// A store product as the Java side reports it.
/// </summary>
public class ItemData {
	public string sku;
	public string currencyUnit;
	public string itemPrice;

	public ItemData(string sku, string currencyUnit, string itemPrice){
		this.sku = sku;
		this.currencyUnit = currencyUnit;
		this.itemPrice = itemPrice;
	}
}
