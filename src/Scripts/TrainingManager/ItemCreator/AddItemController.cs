/*
 * Serialized references to the editor's add-item buttons, one per item kind; the class has no
 * behaviour.
 */
using UnityEngine;

public class AddItemController : MonoBehaviour
{
    public GameObject AssetButton;
    public GameObject LogSimAssetButton;
    public GameObject MineSimAssetButton;
    public GameObject PalletButton;
    public GameObject DitchButton;
    public GameObject PipeButton;
}
