/*
 * Plays three fixed lines in turn through the text box, pausing four seconds after each of the
 * first two. Since waitForTouch is false, each SayText call returns once its text is fully typed,
 * without waiting for input.
 */
using UnityEngine;
using System.Collections;

public class DialogueTest : MonoBehaviour
{
    public DialogueTextBoxSM textBox;
    // Use this for initialization
    void Start () 
    {
        StartCoroutine(StartDialogue());
    }
    
    // Update is called once per frame
    void Update () 
    {
    
    }

    public IEnumerator StartDialogue ()
    {
        yield return StartCoroutine(this.textBox.SayText("Hola soy un mujeriego","Tomás Ibarra",1,false));
        yield return new WaitForSeconds(4);
        yield return StartCoroutine(this.textBox.SayText("Muajajajajaja eso es exactamente lo que me tenías que contar","Niña maldita del mal",1.0f,false));
        yield return new WaitForSeconds(4);
        yield return StartCoroutine(this.textBox.SayText("No te preocupes, la inteligencia física siempre superará a la intelectual","Tomás Ibarra",1,false));
    }
}
