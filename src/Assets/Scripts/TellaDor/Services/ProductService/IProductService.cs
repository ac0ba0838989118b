/*
 * Global service marker for products, adding no members of its own.
 */
namespace TellaDor.Services.ProductService
{
    public interface IProductService : IGlobalService
    {
    }
}
