/*
 * Fills a results text with the level time and the number of relic flags set, out of 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadTimer : MonoBehaviour
{
    public Text time;

    private void Start()
    {
        int collected = 0;
        collected += (GlobalVariables.item1? 1: 0);
        collected += (GlobalVariables.item2? 1: 0);
        collected += (GlobalVariables.item3? 1: 0);
        collected += (GlobalVariables.item4? 1: 0);
        collected += (GlobalVariables.item5? 1: 0);
        // levelTimer holds elapsed seconds only after Timer's OnDisable has converted it. It is
        // printed with two decimals.
        time.text = "Tiempo: " + Timer.levelTimer.ToString("f2") + "\nObtuviste: " + collected + " de 5 reliquias";
    }



}
