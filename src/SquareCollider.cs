/*
 * When a player-tagged collider touches it, shows its lines one at a time, pairing interactText[i]
 * with nameText[i], so nameText needs at least as many entries. Movement is locked during the
 * lines and unlocked before the box hides.
 */
using UnityEngine;
using System.Collections;


public class SquareCollider : MonoBehaviour
{
	public DialogueTextBoxSM dialoguePanel;

	[TextArea(3,10)]
	public string[] interactText;
	public string [] nameText;
	public ToMousePosition playerMovement; 
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.collider.tag == GlobalVariables.TAG_PLAYER)
		{			
				StartCoroutine(StartDialogue(interactText,nameText));
		}
	}
	
	public IEnumerator StartDialogue (string [] text, string [] name) {
		playerMovement.interacting = true;
		for(int i=0; i<text.Length;i++)
		{
			// Each line waits for HideBox before the next one starts.
			yield return StartCoroutine(dialoguePanel.SayText(text[i], name[i], 1.0f, true));
		}
		playerMovement.interacting = false;
		yield return StartCoroutine(dialoguePanel.HideBoxCR());
	}
}
