// Stand-in for the Google billing plugin's SKU record: a product id with its price and title.
public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public string title;

	public GoogleSkuInfo(string productId, string price, string title)
	{
		this.productId = productId;
		this.price = price;
		this.title = title;
	}
}
