using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.ProductService
{
    /// <summary>The data of every product: what each one changes of the settings, the DEFAULT product holding what they all share.</summary>
    public class ProductDataSetting : ScriptableObject
    {
        public List<ProductsDataModifier> DataModifiers = new List<ProductsDataModifier>();

        /// <summary>The data of the product; a product without data of its own takes the DEFAULT product's.</summary>
        public ProductsDataModifier GetDataModifier(ProductParams.TProduct product)
        {
            ProductsDataModifier defaultDataModifier = null;

            foreach (ProductsDataModifier dataModifier in DataModifiers)
            {
                if (dataModifier.Product == product)
                    return dataModifier;

                if (dataModifier.Product == ProductParams.TProduct.DEFAULT)
                    defaultDataModifier = dataModifier;
            }

            return defaultDataModifier;
        }
    }
}
