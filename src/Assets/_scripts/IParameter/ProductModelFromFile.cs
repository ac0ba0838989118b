/*
 * Loads a product's configuration parameters from an XML file named product_country.xml in the
 * Products folder under Application.dataPath. For example, Load("truck", "ES") reads
 * Products/truck_ES.xml. ConfigurationFromFile.Read yields key/value pairs, and each pair is
 * stored as a public Param under its key. When a key repeats, the indexer assignment keeps the
 * last value.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Configuration
{
    public class ProductModelFromFile
    {
        public const string ProductsFolder = "Products";

        public Dictionary<string, Param> ProductConfigParameters { get; private set; }

        public static ProductModelFromFile Load(string product, string country)
        {
            string path = Path.Combine(Application.dataPath, ProductsFolder, product + "_" + country + ".xml");
            var model = new ProductModelFromFile { ProductConfigParameters = new Dictionary<string, Param>() };
            foreach (KeyValuePair<string, string> parameter in ConfigurationFromFile.Read(path))
            {
                model.ProductConfigParameters[parameter.Key] = new Param(parameter.Key, parameter.Value, Param.ParamAccesibleType.PUBLIC);
            }

            return model;
        }
    }
}
