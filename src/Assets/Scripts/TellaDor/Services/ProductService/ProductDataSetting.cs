/*
 * Asset listing data modifiers per product, with a lookup that falls back to the DEFAULT entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.ProductService
{
    public class ProductDataSetting : ScriptableObject
    {
        public List<ProductsDataModifier> DataModifiers = new List<ProductsDataModifier>();

        public ProductsDataModifier GetDataModifier(ProductParams.TProduct product)
        {
            ProductsDataModifier defaultDataModifier = null;

            foreach (ProductsDataModifier dataModifier in DataModifiers)
            {
                // An exact match returns at once. Otherwise the last DEFAULT entry seen is
                // returned, or null when the list has none.
                if (dataModifier.Product == product)
                    return dataModifier;

                if (dataModifier.Product == ProductParams.TProduct.DEFAULT)
                    defaultDataModifier = dataModifier;
            }

            return defaultDataModifier;
        }
    }
}
