// Stand-in for the Prime31 Google Play billing plug-in: GoogleSkuInfo, a product on sale. Not Prime31's code.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
	}
}
