using OfficeSuite;

namespace AppInfo
{
    /// <summary>
    /// The identity of one of the suite's products.
    /// </summary>
    public class ApplicationInfo : IAppInfo
    {
        public ApplicationInfo(ProductType product)
        {
            AppId = "officesuite." + product.ToString().ToLowerInvariant();
        }

        public string AppId { get; }
    }
}
