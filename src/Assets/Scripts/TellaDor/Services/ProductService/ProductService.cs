/*
 * Builds the product-specific screen configuration at startup. GlobalInitialization reads a screen
 * number and a product name from configuration, then takes the data modifier of the DEFAULT
 * product and that of the selected product. For three setting types (screen number, logic cameras,
 * special screen) it makes a merged copy, in which non-null field values of the product override
 * the defaults. The copies are stored in a new ConfigurationSettings, which is passed to the
 * writable configuration before OnServiceReady is raised. _productDataSetting is a public field
 * that must hold a value before GlobalInitialization runs, because SetProductSettings dereferences
 * it without a check.
 */
namespace TellaDor.Services.ProductService
{
	using UnityEngine;
		
	using UnityEngine.UI;
	
	using TellaDor;
	using TellaDor.SimulatorModes;
	using TellaDor.Configuration;
	using TellaDor.Services;

	using Zenject;
	using System.Reflection;
	using System;

	public class ProductService : MonoBehaviour, IProductService, IConfigurationSettingsWritter
	{

		const string LogTag = "ProductService";
		
		//Dependencies
		[Inject]
		private IConfiguration _configuration;
		[Inject]
		private IConfigurationWritable _configurationWritable;
		private ConfigurationSettings _configurationSettings;

		#region IGlobalService implementation
		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		private ProductParams.TProduct _product;
		private ProductParams.TScreenNumber _screenNumber;
		public ProductDataSetting _productDataSetting;

		public string ServiceName
		{
			get{ return this.GetType().ToString(); } 
		}

		public bool IsServiceReady 
		{
			get;
			private set;
		}


		public void GlobalInitialization()
		{
			_configurationSettings = new ConfigurationSettings();

			// The screen number and product must be read before SetProductSettings, which uses
			// both.
			GetXMLSettings();
			GetProduct();
			SetProductSettings();

			Write(_configurationSettings);
			FinishInitialization();
		}

		#endregion

		private void FinishInitialization()
		{
			IsServiceReady = true;

			if(OnServiceReady != null)
				OnServiceReady(this);
		}

		#region get variables from product
		private void GetXMLSettings()
		{
			int ScreenNumber;
			_configuration.TryGetValue("Product_Screen_Number", out ScreenNumber);
			// The integer is cast straight to the enum; the NONE case is resolved later in
			// SetProductSettings.
			_screenNumber = (ProductParams.TScreenNumber)ScreenNumber;
		}
		
		private void GetProduct()
		{
			string product;
			_configuration.TryGetValue("Product_Root", out product);

			// Matching ignores case, and a null, empty or unknown name falls back to DEFAULT.
			if (!Enum.TryParse(product, true, out _product))
			{
			    _product = ProductParams.TProduct.DEFAULT;
			}
		}
		#endregion

		private void SetProductSettings()
		{
		    ProductsDataModifier defaultProductDataModifier = _productDataSetting.GetDataModifier(ProductParams.TProduct.DEFAULT);
		    ProductsDataModifier productDataModifier = _productDataSetting.GetDataModifier(_product);

		    // When no screen number is configured, the selected product's own DefaultScreenNumber
		    // is used for every lookup below.
		    if (_screenNumber == ProductParams.TScreenNumber.NONE)
		    {
		        _screenNumber = productDataModifier.DefaultScreenNumber;
		    }

		    // Each setting is fetched from both the DEFAULT and the selected modifier for the same
		    // screen number, so the product values can be layered on top of the defaults.
		    ScreenNumberSetting defaultScreenNumberSetting = defaultProductDataModifier.ScreenData.GetSetting<ScreenNumberSetting>(_screenNumber);
		    ScreenNumberSetting screenNumberSetting = productDataModifier.ScreenData.GetSetting<ScreenNumberSetting>(_screenNumber);
		    
		    LogicCamerasConfigurableSetting defaultLogicCamerasConfigurableSetting = defaultProductDataModifier.ScreenData.GetSetting<LogicCamerasConfigurableSetting>(_screenNumber);
		    LogicCamerasConfigurableSetting logicCamerasConfigurableSetting = productDataModifier.ScreenData.GetSetting<LogicCamerasConfigurableSetting>(_screenNumber);
		    
		    SpecialScreenConfigurableSetting defaultSpScreenConfigurableSetting = defaultProductDataModifier.ScreenData.GetSetting<SpecialScreenConfigurableSetting>(_screenNumber);
            SpecialScreenConfigurableSetting specialScreenConfigurableSetting = productDataModifier.ScreenData.GetSetting<SpecialScreenConfigurableSetting>(_screenNumber);
            
            _configurationSettings.SetSetting(OverrideSetting(defaultScreenNumberSetting, screenNumberSetting));
            _configurationSettings.SetSetting(OverrideSetting(defaultLogicCamerasConfigurableSetting, logicCamerasConfigurableSetting));
            _configurationSettings.SetSetting(OverrideSetting(defaultSpScreenConfigurableSetting, specialScreenConfigurableSetting));
		}

		/// <summary>
		/// Clones the default asset with Instantiate, so the source assets are left unchanged, and
		/// then copies into the clone every instance field of the override that is not null. Fields
		/// are paired by their index in the two reflection arrays. Value-type fields box to
		/// non-null values, so they are always copied. For example, an int field of 0 in the
		/// override replaces a default of 5. A null string in the override keeps the default's "A".
		/// The clone takes the override's name.
		/// </summary>
		private T OverrideSetting<T>(T settingDefault, T settingToOverride) where T: ScriptableObject
		{

			var obj = UnityEngine.Object.Instantiate(settingDefault);
            var fieldsDefault = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            var mod_fields = settingToOverride.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            for (int i = 0; i < fieldsDefault.Length; i++)
            {
                var modFields = mod_fields [i].GetValue(settingToOverride);
                if (modFields != null)
                {
                    fieldsDefault [i].SetValue (obj, modFields);
                }
            }
			obj.name = settingToOverride.name;
			return obj;
		}

		#region IConfigurationSettingsWritter

		/// <summary>
		/// Ignores its argument: it always writes this service's own _configurationSettings and
		/// passes itself as the writer.
		/// </summary>
		public void Write(IConfigurationSettings configurationSettings)
		{
			_configurationWritable.Write(this, _configurationSettings);
		}

		#endregion
	}
}
