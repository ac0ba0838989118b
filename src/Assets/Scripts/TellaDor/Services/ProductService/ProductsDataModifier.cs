/*
 * Serializable per-product entry: its product, its default screen number and its screen settings.
 */
using System;

namespace TellaDor.Services.ProductService
{
    [Serializable]
    public class ProductsDataModifier
    {
        public ProductParams.TProduct Product;
        public ProductParams.TScreenNumber DefaultScreenNumber;
        public ScreenData ScreenData = new ScreenData();
    }
}
