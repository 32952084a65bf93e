/*
 * Runs the opening dialogue and click-started interaction events, turning off the listed blocking
 * behaviours while either one plays. Start uses the HasPlayed PlayerPrefs key to run
 * StartViejoDialogue only on the first run; later runs hide squarecollider and play the
 * SayonaIsComming clip on the Player's AudioSource instead. Update picks the interactable under a
 * click, and beginSelectedEvent starts it only when no event is running, with inEnvent guarding
 * both coroutines.
 */
using UnityEngine;
using System.Collections;

public class DialogueManager : MonoBehaviour
{
    public DialogueTextBoxSM textBox;

    public MonoBehaviour [] blockedBehaviours;

    Interactuable_Event selectedEvent;

    public Interactuable_Event SelectedEvent { get { return selectedEvent; } }

    public GameObject squarecollider;

    public Transform playerTransform;

    public AudioClip SayonaIsComming;

    void Start () 
    {
        this.selectedEvent = null;
        if(PlayerPrefs.HasKey("HasPlayed"))    
        {
            squarecollider.SetActive(false);
            GameObject.Find("Player").GetComponent<AudioSource>().clip = SayonaIsComming;
            GameObject.Find("Player").GetComponent<AudioSource>().Play();
        }
        else{
            // The key is written before the dialogue starts, so quitting mid-dialogue still skips
            // it on the next run.
            PlayerPrefs.SetInt("HasPlayed",1);
            StartCoroutine(StartViejoDialogue());
        }
    }

    public UnityEngine.UI.Image viejoIconTalk;
    bool inEnvent = false;
    IEnumerator StartViejoDialogue ()
    {
        inEnvent = true;

        this.viejoIconTalk.enabled = true;

        // Each listed behaviour stays disabled until both the line and the box hiding have
        // finished.
        foreach(MonoBehaviour behaviour in blockedBehaviours)
            behaviour.enabled = false;

        yield return StartCoroutine(textBox.SayText("Jum, ¿en qué andaba usted mijito? A los hombres como usted les sale la Sayona.","Sr. Flores",1,true));
        yield return StartCoroutine(textBox.HideBoxCR());

        foreach(MonoBehaviour behaviour in blockedBehaviours)
            behaviour.enabled = true;

        this.viejoIconTalk.enabled = false;

        inEnvent = false;
    }

    void Update ()
    {
        if(Input.GetMouseButtonDown(0)){
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(new Vector3
            (
                Input.mousePosition.x,
                Input.mousePosition.y, 0));

            // A linecast from a point to that same point acts as a point test against colliders on
            // the interactuable layer only.
            RaycastHit2D hit = Physics2D.Linecast(mousePos, mousePos, 1 << LayerMask.NameToLayer("interactuable"));
            if (hit) {
                Debug.Log("cosa vaina loca "+(playerTransform.position - hit.collider.transform.position).magnitude);
                // The event is stored even when the player is out of reach, so a later
                // beginSelectedEvent call can still start it; here it starts at once only under
                // 2.5 units.
                selectedEvent = hit.collider.gameObject.GetComponent<Interactuable_Event>();
                if((playerTransform.position - hit.collider.transform.position).magnitude < 2.5f)
                {
                beginSelectedEvent();
                }

                if(hit.collider.gameObject.name=="Dialogo3")
                {
                    squarecollider.SetActive(false);
                    GameObject.Find("Player").GetComponent<AudioSource>().clip = SayonaIsComming;
                    GameObject.Find("Player").GetComponent<AudioSource>().Play();
                }

            }
        }
    }

    public void beginSelectedEvent()
    {
        Debug.LogWarning("beginSelectedEvent");
        if(inEnvent || selectedEvent == null)  return;
            
        StartCoroutine(StartInteractuableEvent());
    }

    IEnumerator StartInteractuableEvent ()
    {
        inEnvent = true;
        print("deshabilitando");
        foreach(MonoBehaviour behaviour in blockedBehaviours)
            behaviour.enabled = false;

        yield return selectedEvent.StartDialogue();

        foreach(MonoBehaviour behaviour in blockedBehaviours)
            behaviour.enabled = true;
        
        // Clearing the selection means another click is needed before beginSelectedEvent does
        // anything again.
        selectedEvent = null;
        inEnvent = false;
    }
}
