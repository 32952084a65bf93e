/*
 * Drives a dialogue box as a small state machine keyed by state name. Update runs the current
 * state's Do, then asks its Go for the next name and switches through ChangeState, which calls
 * Post on the old state and Pre on the new one. SayText and HideBoxCR are coroutines that push the
 * machine into a state, override its timing and wait until Go reports StayingDTS, while Update
 * does the per-frame fading and typing. Setting interrupt cuts an interruptible state short by
 * jumping to its end values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public abstract class State {
  /// <summary>
  /// Each state assigns its name in Pre, so the name stays null until the state is first entered.
  /// </summary>
  public string name;
  public bool initialized;
  public abstract void Pre ();
  public abstract string Go ();
  public abstract void Do ();
  public abstract void Post ();
  public bool interruptible = true;
}


public class DialogueTextBoxSM : MonoBehaviour 
{
    public CanvasGroup dialoguePanel;
    public Text dialogueText;
    public Text dialogueNameText;

    public string currentState;

    public Dictionary<string,DialogueTextBoxState> states;

    public Animator nextTextAnimation;

    void Awake()
    {
        states = new Dictionary<string, DialogueTextBoxState>();
        states.Add("NotInitializedDTS",new NotInitializedDTS(this));
        states.Add("StayingDTS", new StayingDTS(this));
        states.Add("HiddingDTS", new HiddingDTS(this));
        states.Add("ShowingDTS", new ShowingDTS(this));
        states.Add("SayingDTS", new SayingDTS(this));
        // HiddingDTS.Post makes the panel invisible, clears both texts and sets hidden, so the
        // first SayText goes through ShowingDTS; StayingDTS is made current without its Pre, so
        // finishedAction is not called at startup.
        states["HiddingDTS"].Post();
        currentState = "StayingDTS";
    }

    private void Update(){
        DialogueTextBoxState curState = states[currentState];

        curState.Do();
        string nextState = curState.Go();
        // A state that wants to stay returns its own name; before its first Pre both sides are
        // null, so the initial StayingDTS stays put.
        if(nextState != curState.name)
            ChangeState(nextState);
    }

    void ChangeState (string nextState)
    {
        // Post finishes the old state's visuals before Pre resets the new state's countdown.
        states[currentState].Post();
        currentState = nextState;
        states[currentState].Pre();
    }
    public int transitionDuration = 2;

    public bool hidden;
    public bool waitingTouch;
    public delegate void FinishedAction();
    public FinishedAction finishedAction;
    
    public bool interrupt;

    public DTBSMActions nextAction;

    public string sayText;
    public string talkerName;

    public enum DTBSMActions {none,talk,silence,say};

    public IEnumerator SayText(string text, string name = "", float duration = 1.0f, bool waitForTouch = false)
    {
        waitingTouch = waitForTouch;
            
        if(hidden)
        {
            // ChangeState has already run ShowingDTS.Pre, which sets actual from the old duration,
            // so both fields are overwritten next to use the requested fade time.
            ChangeState("ShowingDTS");
            ((ShowingDTS)states["ShowingDTS"]).duration = duration;
            ((ShowingDTS)states["ShowingDTS"]).actual = duration;
            while(states[currentState].Go()!="StayingDTS")
                yield return null;
        }
        
        sayText = text;
        talkerName = name;
        ChangeState("SayingDTS");
        ((SayingDTS)states["SayingDTS"]).duration = duration;
        ((SayingDTS)states["SayingDTS"]).actual = duration;
        while(states[currentState].Go()!="StayingDTS")
            yield return null;

        if(waitingTouch)
        {
            nextTextAnimation.SetBool("active",true);
            // HideBox clears this flag and ends the wait; until then the next-text indicator stays
            // active.
            while(waitingTouch){
                yield return null;
            }
            nextTextAnimation.SetBool("active",false);
        }
        
    }

    public void HideBox()
    {
        waitingTouch = false;
    }

    public IEnumerator HideBoxCR(float duration = 1)
    {
        sayText = string.Empty;
        talkerName = string.Empty;
        // The two lines after this set duration to 0 and rerun Pre, so actual becomes 0 and the
        // wait below ends at once; the empty text reaches the box when SayingDTS.Post runs on the
        // next state change.
        ChangeState("SayingDTS");
        ((SayingDTS)states["SayingDTS"]).duration = 0;
        ((SayingDTS)states["SayingDTS"]).Pre();

        while(states[currentState].Go()!="StayingDTS")
            yield return null;

        // HiddingDTS fades alpha from 1 to 0 over the given seconds, and its Post then stops the
        // panel from catching raycasts and marks it hidden.
        ChangeState("HiddingDTS");
        ((HiddingDTS)states["HiddingDTS"]).duration = duration;
        ((HiddingDTS)states["HiddingDTS"]).Pre();
        while(states[currentState].Go()!="StayingDTS")
            yield return null;
    }
}

public abstract class DialogueTextBoxState : State
{
    public DialogueTextBoxSM textBox;
}

public class NotInitializedDTS : DialogueTextBoxState
{
    public NotInitializedDTS(DialogueTextBoxSM textBox)
    {
        this.textBox = textBox;
    }
    public override void Pre ()
    {
        this.name = "NotInitializedDTS";
    }

    public override void Do ()
    {
    }

    public override string Go ()
    {
        return this.name;
    }

    public override void Post ()
    {
    }
}

public class StayingDTS : DialogueTextBoxState
{
    public StayingDTS(DialogueTextBoxSM textBox)
    {
        this.textBox = textBox;
    }
    public override void Pre ()
    {
        this.name = "StayingDTS";
        // Staying cannot be interrupted, and each time a transition ends here finishedAction is
        // called if set.
        interruptible = false;
        if(textBox.finishedAction!=null)
            textBox.finishedAction();
    }

    public override string Go ()
    {
        // A requested action is consumed here and reset to none, so it triggers only one
        // transition.
        switch (textBox.nextAction)
        {
            case DialogueTextBoxSM.DTBSMActions.talk:
                textBox.nextAction = DialogueTextBoxSM.DTBSMActions.none;
                return "ShowingDTS";
            case DialogueTextBoxSM.DTBSMActions.silence:
                textBox.nextAction = DialogueTextBoxSM.DTBSMActions.none;
                return "HiddingDTS";
            case DialogueTextBoxSM.DTBSMActions.say:
                textBox.nextAction = DialogueTextBoxSM.DTBSMActions.none;
                return "SayingDTS";
            default:
                return this.name;
        }
    }

    public override void Do ()
    {
        
    }

    public override void Post ()
    {

    }
}

public class HiddingDTS : DialogueTextBoxState
{
    public float duration;
    public float actual;
    Color color;

    public HiddingDTS(DialogueTextBoxSM textBox, int duration = 2)
    {
        this.textBox = textBox;
        this.duration = duration; 
    }

    public override void Pre ()
    {
        interruptible = true;
        this.name = "HiddingDTS";
        this.actual = duration;
    }

    public override string Go ()
    {
        if(actual <= 0)
            return "StayingDTS";
        return this.name;
    }

    public override void Do ()
    {
        // An interrupt jumps to the end values through Post; actual becomes 0, so Go leaves the
        // state in that same Update.
        if(interruptible && textBox.interrupt)
        {
            textBox.interrupt = false;
            this.Post();
            return;
        }
        // As actual counts down from duration to 0, alpha goes from 1 to 0; halfway through a 2
        // second fade it is 0.5.
        this.textBox.dialoguePanel.alpha = Mathf.Lerp(0,1,actual/duration);
        this.actual-= Time.deltaTime;
        this.actual=Mathf.Max(0,actual);
    }

    public override void Post ()
    {
        textBox.dialoguePanel.blocksRaycasts = false;
        this.textBox.dialoguePanel.alpha = 0;
        this.actual = 0;
        this.textBox.dialogueText.text = string.Empty;
        this.textBox.dialogueNameText.text = string.Empty;
        textBox.hidden = true;
    }
}

public class ShowingDTS : DialogueTextBoxState
{
    public float duration;
    public float actual;
    Color color;

    public ShowingDTS(DialogueTextBoxSM textBox, int duration = 2)
    {
        this.textBox = textBox;
        this.duration = duration;
    }

    public override void Pre ()
    {
        interruptible = true;
        this.name = "ShowingDTS";
        this.actual = duration;
    }

    public override string Go ()
    {
        if(actual <= 0)
            return "StayingDTS";
        return this.name;
    }

    public override void Do ()
    {
        if(interruptible && textBox.interrupt)
        {
            textBox.interrupt = false;
            this.Post();
            return;
        }
        // The reverse of HiddingDTS: alpha rises from 0 to 1 as actual counts down.
        this.textBox.dialoguePanel.alpha = Mathf.Lerp(1,0,actual/duration);
        this.actual-= Time.deltaTime;
        this.actual=Mathf.Max(0,actual);
    }

    public override void Post ()
    {
        textBox.dialoguePanel.blocksRaycasts = true;
        this.textBox.dialoguePanel.alpha = 1;
        this.actual = 0;
        this.textBox.dialogueText.text = string.Empty;
        textBox.hidden = false;
    }
}

public class SayingDTS : DialogueTextBoxState
{
    public float duration;
    public float actual;
    Color color;
    public string text;
    public string talkerName;

    public SayingDTS(DialogueTextBoxSM textBox, int duration = 1)
    {
        this.textBox = textBox;
        this.duration = duration;
    }

    public override void Pre ()
    {
        interruptible = true;
        this.name = "SayingDTS";
        this.actual = duration;
        this.text = textBox.sayText;
        this.talkerName = textBox.talkerName;
        // SayText sets its own duration and countdown after this.
        this.duration = textBox.transitionDuration;
    }

    public override string Go ()
    {
        if(actual <= 0)
            return "StayingDTS";
        return this.name;
    }

    public override void Do ()
    {
        int maxIndex = text.Length;
        textBox.dialogueNameText.text = talkerName;
        // The shown prefix grows as actual falls: a 20 character line with duration 1 shows its
        // first 10 characters at actual 0.5, and all of them at 0.
        textBox.dialogueText.text = text.Substring(0, (int)Mathf.Lerp(maxIndex, 0, actual / duration));

        // The text is written before the interrupt check, and Post then replaces it with the full
        // line.
        if(interruptible && textBox.interrupt)
        {
            textBox.interrupt = false;
            this.Post();
            return;
        }
        
        this.actual-= Time.deltaTime;
        this.actual=Mathf.Max(0,actual);
    }

    public override void Post ()
    {
        this.actual = 0;
        this.textBox.dialogueText.text = text;
    }
}
