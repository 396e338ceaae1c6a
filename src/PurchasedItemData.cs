/// <summary>
/// A purchase or a restored purchase as the Java side reports it; an empty sku means nothing.
/// </summary>
public class PurchasedItemData {
	public string sku;

	public PurchasedItemData(string sku){
		this.sku = sku;
	}
}
