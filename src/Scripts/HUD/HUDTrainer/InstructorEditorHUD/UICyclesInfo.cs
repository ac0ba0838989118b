/*
 * Only holds five TextMeshPro label references for showing cycle figures, with no logic.
 */
using UnityEngine;
using TMPro;

public class UICyclesInfo : MonoBehaviour {

    public TextMeshProUGUI cycleNum;
    public TextMeshProUGUI cycleTons;
    public TextMeshProUGUI cycleTime;
    public TextMeshProUGUI cycleKM;
    public TextMeshProUGUI cycleKMH;

    
}
