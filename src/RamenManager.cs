using System.Collections.Generic;
using WELVIZO;

/// <summary>
/// Keeps the ramen bits now in the scene. Bits add themselves while enabled, so a broken bit
/// leaves the list and its pieces join it.
/// </summary>
public class RamenManager : Singleton<RamenManager>
{
    private List<RamenBit> ramenBits = new List<RamenBit>();
    public List<RamenBit> RamenBits => ramenBits;

    public void AddBit(RamenBit bit)
    {
        if (!ramenBits.Contains(bit))
        {
            ramenBits.Add(bit);
        }
    }

    public void RemoveBit(RamenBit bit)
    {
        ramenBits.Remove(bit);
    }
}
