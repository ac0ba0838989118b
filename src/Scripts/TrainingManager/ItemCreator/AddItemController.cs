using UnityEngine;

/// <summary>The training manager's menu to add items to the scene: a button for each kind of item, shown as the product allows.</summary>
public class AddItemController : MonoBehaviour
{
    public GameObject AssetButton;
    public GameObject LogSimAssetButton;
    public GameObject MineSimAssetButton;
    public GameObject PalletButton;
    public GameObject DitchButton;
    public GameObject PipeButton;
}
