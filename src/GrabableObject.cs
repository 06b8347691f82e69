/*
 * Marks a rigidbody object that the tractor beam can target and move. Pointer enter and leave
 * register it with TractorBeam, and the state setter tints its second material. The physics
 * methods pull, freeze, release and throw the body, and sounds play on throws and collisions.
 */
using UnityEngine;

public class GrabableObject : MonoBehaviour
{
    public Color[] stateColors;

    private Material mat;
    public AudioClip collideClip;
    public AudioClip throwClip;
    private GvrAudioSource _audio;

    public bool isWindup;

    public bool isPointing;

    private GrabState _state;

    /// <summary>
    /// Assigning Dormant while the pointer is on the object stores Looking instead. The enum's
    /// integer value indexes stateColors, so the setter needs Start to have run and needs a colour
    /// for every state used.
    /// </summary>
    public GrabState state
    {
        get { return _state; }
        set
        {
            if (value == GrabState.Dormant && isPointing)
            {
                _state = GrabState.Looking;
            }
            else
            {
                _state = value;
            }
            mat.color = stateColors[(int)_state];
        }
    }



    public LayerMask raycastLayers;

    private Rigidbody _rigidbody;

    // Use this for initialization
    void Start()
    {
        // The renderer must have at least two materials. Only the second one is tinted.
        mat = GetComponent<MeshRenderer>().materials[1];
        _rigidbody = GetComponent<Rigidbody>();
        _audio = GetComponent<GvrAudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
    }

    public void OnPointerEnter()
    {
        isPointing = true;
        TractorBeam.SetLookObject(this);
    }

    public void OnPointerLeave()
    {
        isPointing = false;
        TractorBeam.UnSetLookObject(this);
    }

    public void PullTowardsPoint(Vector3 point, float pullForce)
    {
        // Adds a unit pull toward the point plus a lift that cancels gravity, so with pullForce 0
        // the body hovers. For example, mass 2 under gravity (0, -9.81, 0) gets an extra (0,
        // 19.62, 0).
        Vector3 force = (point - transform.position).normalized;
        force *= pullForce;
        force += -Physics.gravity*_rigidbody.mass;
        _rigidbody.AddForce(force);
    }

    public void DeactivatePhysics()
    {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.detectCollisions = false;
        _rigidbody.isKinematic = true;
    }

    public void ReactivatePhysics()
    {
        _rigidbody.detectCollisions = true;
        _rigidbody.isKinematic = false;
    }

    public void Throw(float force)
    {
        ReactivatePhysics();
        // Physics is switched back on first, so the force acts on a non-kinematic body along the
        // object's forward axis.
        _rigidbody.AddForce(force * transform.forward);
        _audio.PlayOneShot(throwClip);
    }

    void OnCollisionEnter(Collision col)
    {
        _audio.PlayOneShot(collideClip);
    }
}
