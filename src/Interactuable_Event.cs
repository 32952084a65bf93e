/*
 * Makes an object that the player can interact with to start a dialogue. Entering its trigger
 * swaps the material, shows an icon, marks the object interactable, and starts the event if the
 * dialogue manager has selected it. interact only runs the dialogue while the player is inside.
 * The dialogue coroutine shows each line in turn, then clears the ToMousePosition interacting flag
 * and hides the box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using Image = UnityEngine.UI.Image;

public class Interactuable_Event : MonoBehaviour
{
    public Material over;
    public Material outer;
    /// <summary>
    /// Inside this file, intern is never assigned or read.
    /// </summary>
    private Material intern;
    private Renderer rend;
    [TextArea(3, 10)]
    public string[] interactText;

    [Multiline(8)]
    public string[] nameText;

    [Tooltip("Health value between 0 and 100.")]
    [Space(10)]
    [Range(0, 5)]
    public float flotante;

    public DialogueTextBoxSM dialoguePanel;

    public Sprite interactuableSprite, interactingSprite;
    public Image iconImage;

    private DialogueManager dialogueManager;
    /// <summary>
    /// True only between the player's trigger enter and exit.
    /// </summary>
    private bool interactuable;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
        if (rend != null) {
            rend.enabled = true;
        }

        // The icon starts hidden and is shown only while the player is inside the trigger.
        iconImage.enabled = false;

        dialogueManager = FindObjectOfType<DialogueManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void interact() {
        if(interactuable)
        {
            Debug.Log("click valido en: " + name);
            StartCoroutine(StartDialogue(interactText, nameText));
        }
        else
        {
            Debug.Log("click no valido en: " + name);
        }

    }

    /// <summary>
    /// Returns the Coroutine handle so a caller can yield on the whole dialogue finishing.
    /// </summary>
    public Coroutine StartDialogue() {
        return StartCoroutine(StartDialogue(interactText, nameText));
    }

    /// <summary>
    /// Each text line is paired with the name at the same index, so name needs at least as many
    /// entries as text.
    /// </summary>
    public IEnumerator StartDialogue(string[] text, string[] name)
    {
        iconImage.sprite = interactingSprite;
        for (int i = 0; i < text.Length; i++) {
            // Yielding on the nested coroutine waits for each line to finish before the next one
            // starts.
            yield return StartCoroutine(dialoguePanel.SayText(text[i], name[i], 1f, true));
        }
        
        // Movement input is released before the box finishes hiding.
        FindObjectOfType<ToMousePosition>().interacting = false;
        yield return StartCoroutine(dialoguePanel.HideBoxCR(1f));
        iconImage.sprite = interactuableSprite;
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == GlobalVariables.TAG_PLAYER)
        {
            if (rend != null)
            {
                rend.sharedMaterial = over;
            }
            interactuable = true;
            iconImage.sprite = interactuableSprite;
            iconImage.enabled = true;
            // A selected event starts as soon as the player reaches it, without a click.
            if (dialogueManager.SelectedEvent == this)
            {
                dialogueManager.beginSelectedEvent();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == GlobalVariables.TAG_PLAYER)
        {
            if (rend != null)
            {
                rend.sharedMaterial = outer;
            }
            interactuable = false;
            iconImage.enabled = false;
        }
    }

}
