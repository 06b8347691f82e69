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
        // Start; otherwise, unless marked powered, it sends its outputs nothing, as they never had
        // its power.
        if (curPowerCount >= powerCount)
        {
            SendPower();
            mrenderer.material.color = poweredColor;
            powered = true;
        }
        else
        {
            if (powered)
            {
                UnpowerAll();
            }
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
        // Outputs get Power only when the threshold is reached, not again on each extra input.
        if (!powered && curPowerCount >= powerCount)
        {
            powered = true;
            SendPower();
            mrenderer.material.color = poweredColor;
        }
    }

    public override void Unpower()
    {
        curPowerCount--;
        // Likewise outputs get Unpower only when the count drops below the threshold.
        if (powered && curPowerCount < powerCount)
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
