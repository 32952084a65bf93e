/*
 * Damps this body's velocity by a fixed factor each physics step; with 0.95 it falls to about 60
 * percent of its value after ten steps.
 */
using UnityEngine;

public class FrictionHandler : MonoBehaviour
{
    private Rigidbody2D _rigidbody;

    [SerializeField] private float _friction = 0.95f;

    void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        _rigidbody.velocity *= _friction;
    }
}
