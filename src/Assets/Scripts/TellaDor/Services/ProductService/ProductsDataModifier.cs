using System;

namespace TellaDor.Services.ProductService
{
    /// <summary>What a product sets: its number of screens when the configuration does not say it, and its settings for each number of screens.</summary>
    [Serializable]
    public class ProductsDataModifier
    {
        public ProductParams.TProduct Product;
        public ProductParams.TScreenNumber DefaultScreenNumber;
        public ScreenData ScreenData = new ScreenData();
    }
}
