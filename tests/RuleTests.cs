// The rules and branches that the jobs rest on, beyond each job's own path.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : GameTest
{
    [Fact]
    public void FollowSlowsByItsThresholdAndFleeMovesAway()
    {
        // A target 1 unit away moves the body at 2 units per fixed step, and the inverted
        // threshold at 8 units gives 1; flee without a threshold gives -4; ambush leaves it still.
        Rigidbody2D body = Scenes.Make("Walker").AddComponent<Rigidbody2D>();
        FollowBehave behave = Scenes.Chase(4, 2);
        FollowBehaviours.Behave(body.gameObject, new Vector3(1, 0, 0), behave);
        Assert.Equal(2 * Time.fixedDeltaTime, body.velocity.x, 5);
        // Zero the velocity so that each check measures only the next Behave call.
        body.velocity = Vector2.zero;
        behave.useInvertedTreshold = true;
        FollowBehaviours.Behave(body.gameObject, new Vector3(8, 0, 0), behave);
        Assert.Equal(1 * Time.fixedDeltaTime, body.velocity.x, 5);
        body.velocity = Vector2.zero;
        behave._followType = FollowType.flee;
        behave.useDistanceTreshold = false;
        FollowBehaviours.Behave(body.gameObject, new Vector3(8, 0, 0), behave);
        Assert.Equal(-4 * Time.fixedDeltaTime, body.velocity.x, 5);
        body.velocity = Vector2.zero;
        behave._followType = FollowType.ambush;
        FollowBehaviours.Behave(body.gameObject, new Vector3(8, 0, 0), behave);
        Assert.Equal(0, body.velocity.magnitude);
    }

    [Fact]
    public void DisabledMovementForgetsItsTarget()
    {
        Load(1);
        ToMousePosition move = Find<ToMousePosition>("Player");
        // Set a click target at x 8, then disable the movement partway there.
        Click(8, 0);
        Host.Seconds(0.3f);
        move.enabled = false;
        Host.Seconds(1);
        move.enabled = true;
        float x = Player.transform.position.x;
        Host.Seconds(1);
        // After re-enabling, the player moves less than 0.2 in a second, so the old click target
        // is not resumed.
        Assert.True(Math.Abs(Player.transform.position.x - x) < 0.2f);
    }

    [Fact]
    public void InteractNeedsThePlayerInsideAndEventsDoNotOverlap()
    {
        Load(1);
        DialogueTextBoxSM box = Object.FindObjectOfType<DialogueTextBoxSM>();
        // Called before any click moves the player near, so the box must stay hidden.
        Find<Interactuable_Event>("Dialogo1").interact();
        Host.Seconds(4);
        Assert.True(box.hidden);
        Click(5, 0);
        Tap();
        // A second event is started while the first dialogue runs; once the box hides, it must
        // stay hidden and not wait for a touch.
        Object.FindObjectOfType<DialogueManager>().beginSelectedEvent();
        Tap();
        Until(() => box.hidden);
        Host.Seconds(4);
        Assert.True(box.hidden && !box.waitingTouch);
    }

    [Fact]
    public void SayonaPortPausesAndItsLongTimerMovesHerToAPoint()
    {
        Load(1);
        sayonaPort port = Object.FindObjectOfType<sayonaPort>();
        // An x of 100 is set so that any movement, or a jump to a point, shows up.
        port.enemy.position = new Vector3(100, 0, 0);
        port.StopMoving(true);
        Host.Seconds(31);
        Assert.Equal(100, port.enemy.position.x);
        port.StopMoving(false);
        Host.Seconds(30);
        // The enemy must end on the position of one of the port's child points.
        Assert.Contains(port.enemy.position, port.Children.Select(point => point.transform.position));
    }

    [Fact]
    public void LoadLevelWithExitPlaysNoSoundAndPauseTogglesBehaviours()
    {
        Load(1);
        GameOverPlayer gameOver = Object.FindObjectOfType<GameOverPlayer>();
        ToMousePosition move = Find<ToMousePosition>("Player");
        // The argument is the enabled state to set on the behaviours.
        gameOver.PauseBehaviours(false);
        Assert.False(move.enabled);
        gameOver.PauseBehaviours(true);
        Assert.True(move.enabled);
        int sounds = AudioSource.played.Count;
        gameOver.LoadLevel(3);
        Assert.Equal(sounds, AudioSource.played.Count);
        Assert.True(Find<Animator>("Fade").GetBool("lost"));
        // The fade runs for about a second before scene 3 loads.
        Host.Seconds(1.1f);
        Assert.Equal(3, Scene);
    }
}
