namespace TellaDor.Services.ProductService
{
    /// <summary>The values that tell a product and its screens apart.</summary>
    public class ProductParams
    {
        /// <summary>The product, as Product_Root names it; DEFAULT holds what every product shares.</summary>
        public enum TProduct
        {
            DEFAULT
        }

        /// <summary>The number of screens; NONE when the configuration does not say it.</summary>
        public enum TScreenNumber
        {
            NONE
        }
    }
}
