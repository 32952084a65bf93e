/*
 * Mirrors five global item flags onto five action buttons and toggles an animated action panel.
 * Start clears the flags and finds the buttons by name, and LateUpdate then copies each flag to
 * its button every frame, so any script that sets a flag makes the matching button usable from the
 * next frame on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonActions : MonoBehaviour
{

    private Animator Panel;
    private Button[] buttons = new Button[5];
	// Use this for initialization
	void Start ()
    {
        Panel = GameObject.FindGameObjectWithTag("ActionPanel").GetComponent<Animator>();
        // Every scene start resets all five flags to false, so the buttons begin disabled.
        GlobalVariables.item1 = false;
        GlobalVariables.item2 = false;
        GlobalVariables.item3 = false;
        GlobalVariables.item4 = false;
        GlobalVariables.item5 = false;
        buttons[0] =  GameObject.Find("Acc1").GetComponent<Button>();
        buttons[1] = GameObject.Find("Acc2").GetComponent<Button>();
        buttons[2] = GameObject.Find("Acc3").GetComponent<Button>();
        buttons[3] = GameObject.Find("Acc4").GetComponent<Button>();
        buttons[4] = GameObject.Find("Acc5").GetComponent<Button>();
    }

    public void LateUpdate()
    {
        CheckItems();
    }
	
    public void OpenPanel()
    {
        Debug.Log("Listo");
        // InventoryOpened is the only record of the panel's state: the trigger to send is chosen
        // from it, and it is flipped right after.
        if(GlobalVariables.InventoryOpened){
            Panel.SetTrigger("close");
            GlobalVariables.InventoryOpened = false;
        }
        else{
            Panel.SetTrigger("open");
            GlobalVariables.InventoryOpened = true;
        }
    }

    private void CheckItems(){
        buttons[0].interactable = GlobalVariables.item1;
        buttons[1].interactable = GlobalVariables.item2;
        buttons[2].interactable = GlobalVariables.item3;
        buttons[3].interactable = GlobalVariables.item4;
        buttons[4].interactable = GlobalVariables.item5;
    }
    
}
