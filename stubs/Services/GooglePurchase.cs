// Stand-in for the Google billing plugin's purchase record.
public class GooglePurchase
{
	public string productId;

	public GooglePurchase(string productId)
	{
		this.productId = productId;
	}
}
