/*
 * Drives the chronicles screen. On start it reads the saved collectables bit mask and enables
 * child button i only if bit i is set. OpenCronic shows a panel with a Roman-numbered title and
 * the chapter text at the given index.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class CronicsHanlder : MonoBehaviour
{
    [TextArea]
    public string[] cronicas;
    public GameObject panelReference;
    public GameObject noCronicsHandler;
    public Text cronicTitle;
    public Text cronicText;

    private enum RomanNumbers
    {
        I, II, III, IV, V
    }

    private void Start()
    {
        int collectables = PlayerPrefs.GetInt(GlobalVariables.PLAYER_PREF_COLLECTABLES, 0);
        int flag = 1;

        // With nothing saved, a notice object is shown, and the loop below still disables every
        // button.
        if (collectables == 0)
        {
            noCronicsHandler.SetActive(true);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            // Example: a saved value of 5 (binary 101) enables children 0 and 2.
            transform.GetChild(i).GetComponent<Button>().interactable = ((collectables & flag) != 0);
            flag *= 2;
        }
    }

    public void OpenCronic(int index)
    {
        panelReference.SetActive(true);
        // Casting the index to the enum makes its name print, so 2 shows "III". Indices outside
        // the five values print as plain numbers.
        cronicTitle.text = "Capítulo " + ((RomanNumbers)index) +":";
        cronicText.text = cronicas[index];
    }
}
