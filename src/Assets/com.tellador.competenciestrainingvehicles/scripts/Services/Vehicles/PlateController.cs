/*
 * Writes one random plate number to every TMP text under the model whose object name contains
 * "Plate". The match is case-sensitive. All those texts get the same number on each Create call.
 */
using TMPro;
using UnityEngine;

namespace TellaDor.Vehicles
{
    public class PlateController
    {
        private const string PlateName = "Plate";
        private const string Letters = "BCDFGHJKLMNPRSTVWXYZ";

        private readonly GameObject _model3D;

        public PlateController(GameObject model3D)
        {
            _model3D = model3D;
        }

        public void Create()
        {
            // Integer Random.Range excludes its upper bound, so the digits run from 0000 to 9999
            // and each letter is one of the listed consonants. Example result: "0427 KTV".
            string number = Random.Range(0, 10000).ToString("0000") + " "
                + Letters[Random.Range(0, Letters.Length)] + Letters[Random.Range(0, Letters.Length)] + Letters[Random.Range(0, Letters.Length)];

            foreach (TMP_Text text in _model3D.GetComponentsInChildren<TMP_Text>(true))
            {
                if (text.gameObject.name.Contains(PlateName))
                {
                    text.text = number;
                }
            }
        }
    }
}
