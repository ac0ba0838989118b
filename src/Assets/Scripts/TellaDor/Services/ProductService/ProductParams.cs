/*
 * Product and screen-number enums, each holding a single default value.
 */
namespace TellaDor.Services.ProductService
{
    public class ProductParams
    {
        public enum TProduct
        {
            DEFAULT
        }

        public enum TScreenNumber
        {
            NONE
        }
    }
}
