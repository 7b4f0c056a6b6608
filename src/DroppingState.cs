/*
 * Records where each collected ramen bit landed, as a name plus position, rotation and scale, in a
 * list kept on the state asset. Bits are matched by name with the "(Clone)" suffix removed, so
 * each name is stored once. Resetting the state empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Mini-games/Dropping State")]
public class DroppingState : BaseMiniGameState
{
    [System.Serializable]
    public struct RamenTransforms
    {
        public string bitName;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;

        public RamenTransforms(RamenBit ramenBit)
        {
            bitName = ramenBit.name.Replace("(Clone)", "");
            position = ramenBit.transform.position;
            rotation = ramenBit.transform.rotation;
            scale = ramenBit.transform.localScale;
        }

    }

    [SerializeField, WELVIZO.ReadOnly]
    private List<RamenTransforms> ramenTransforms = new List<RamenTransforms>();
    public List<RamenTransforms> RamenTransformList => ramenTransforms;

    bool ContainsBit(RamenBit bit)
    {
        foreach(RamenTransforms rt in ramenTransforms)
        {
            if(bit.name.Replace("(Clone)", "") == rt.bitName)
            {
                return true;
            }
        }

        return false;
    }

    public void AddBit(RamenBit bit)
    {
        // The first arrival of a name wins: a later bit with the same name is ignored and the
        // first one's transform stays in the list.
        if(bit && !ContainsBit(bit))
        {
            ramenTransforms.Add(new RamenTransforms(bit));
        }
    }

    public override void ResetState()
    {
        base.ResetState();

        ramenTransforms.Clear();
    }
}
