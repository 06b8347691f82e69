using UnityEngine;

/// <summary>
/// can be powered by more than one powerable
/// </summary>
public class MultiInputPower : Powerable
{
    public int powerCount = 0;
    public int curPowerCount = 0;
    public Powerable[] poweredObjects;
    private MeshRenderer mrenderer;
    public Color poweredColor;
    public Color unpoweredColor;

    // Use this for initialization
    void Start()
    {
        mrenderer = GetComponent<MeshRenderer>();

        // With powerCount 0, or enough initial power, it starts powered and powers its outputs at
        // Start.
        if (curPowerCount >= powerCount)
        {
            SendPower();
            mrenderer.material.color = poweredColor;
            powered = true;
        }
        else
        {
            UnpowerAll();
            mrenderer.material.color = unpoweredColor;
            powered = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Power()
    {
        curPowerCount++;
        // Outputs get Power again on each extra input past the threshold, so downstream counters
        // can be raised more than once.
        if (curPowerCount >= powerCount)
        {
            powered = true;
            SendPower();
            mrenderer.material.color = poweredColor;
        }
    }

    public override void Unpower()
    {
        curPowerCount--;
        // Likewise each Unpower below the threshold unpowers every output again.
        if (curPowerCount < powerCount)
        {
            powered = false;
            UnpowerAll();
            mrenderer.material.color = unpoweredColor;
        }
    }

    private void SendPower()
    {
        if (poweredObjects != null)
        {
            foreach (var poweredObject in poweredObjects)
            {
                poweredObject.Power();
            }
        }
    }

    private void UnpowerAll()
    {
        if (poweredObjects != null)
        {
            foreach (var poweredObject in poweredObjects)
            {
                poweredObject.Unpower();
            }
        }
    }
}
