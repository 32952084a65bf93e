/*
 * Drives the player's Animator and horizontal facing from the Rigidbody2D velocity each physics
 * step. It zeroes both when the component is disabled, for example by
 * GameOverPlayer.PauseBehaviours.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
    private Animator _animatorController;
    private Rigidbody2D _rigidbody;

    [SerializeField]
    private float minDiference = .01f;

    private void Awake()
    {
        _animatorController = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        // Passes speed signed by vertical direction; a velocity of (3, -4) gives -5.
        _animatorController.SetFloat(GlobalVariables.HASH_ID_DIRECTION, Mathf.Sign(_rigidbody.velocity.y) * _rigidbody.velocity.magnitude);
        if ((transform.localScale.x > 0 && _rigidbody.velocity.x < -minDiference) ||
            (transform.localScale.x < 0 && _rigidbody.velocity.x > minDiference))
        {
            // Negating the x scale mirrors the sprite to face the direction of movement.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
    private void OnDisable()
    {
        Debug.LogWarning("on disable");
        _animatorController.SetFloat(GlobalVariables.HASH_ID_DIRECTION, 0f);
        _rigidbody.velocity = Vector2.zero;
    }
}
