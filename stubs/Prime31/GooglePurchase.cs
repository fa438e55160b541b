// Stand-in for the Prime31 Google Play billing plug-in: GooglePurchase, one bought product. Not Prime31's code.
namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId;
		public GooglePurchaseState purchaseState;
	}
}
