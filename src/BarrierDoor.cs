/*
 * Eases a door object's scale toward an open or closed size every frame. CloseDoor and OpenDoor
 * flip the state and the optional occlusion portal, and closing plays a sound.
 */
using UnityEngine;

public class BarrierDoor : MonoBehaviour
{
    public Transform closedDoor;
    public Transform closedDoorHole;
    public Vector3 _targetScale;
    GvrAudioSource _audio;
    public OcclusionPortal portal;
    public bool open = true;
    // Start is called before the first frame update
    void Start()
    {
        _audio = GetComponent<GvrAudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(open)
        {
            _targetScale.x = 5;
            _targetScale.y = 5;
            _targetScale.z = 1;
        }
        else
        {
            _targetScale.x = 1;
            _targetScale.y = 1;
            _targetScale.z = 1;
        }
        // Each frame covers a fraction of the remaining gap; at 60 fps, 10 × 0.0167 ≈ 0.17.
        closedDoor.localScale = Vector3.Lerp(closedDoor.localScale, _targetScale, 10 * Time.deltaTime);
        // Fires once the shrinking x scale comes within 0.01 of 1.
        if (closedDoor.localScale.x - 1 < 0.01f && !closedDoorHole.gameObject.activeInHierarchy)
        {
            closedDoorHole.gameObject.SetActive(true);
        }
    }
    public void CloseDoor()
    {
        // The guard makes the sound play only on an open-to-closed change, not on repeated calls.
        if(open)
        {
            open = false;
            if (portal != null)
            {
                portal.open = false;
            }
            _audio.Play();
        }
    }

    public void OpenDoor()
    {
        open = true;
        if (portal != null)
        {
            portal.open = true;
        }
    }
}
