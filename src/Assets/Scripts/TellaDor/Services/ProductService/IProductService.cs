namespace TellaDor.Services.ProductService
{
    /// <summary>Sets the settings of the product (screens, logic cameras, special screens) in the configuration.</summary>
    public interface IProductService : IGlobalService
    {
    }
}
