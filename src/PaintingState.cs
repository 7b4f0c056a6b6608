using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Mini-games/Painting State")]
public class PaintingState : BaseMiniGameState
{
    public Material paintMaterial;

    public override void ResetState()
    {
        base.ResetState();

        paintMaterial = null;
    }
}
