using UnityEngine;

/// <summary>
/// Filling that is spray-painted: the paint cover rises from 0 to 1 and the renderer's colour
/// blends from its starting colour toward the paint colour by that cover.
/// </summary>
public class RamenFillingPaint : MonoBehaviour
{
    [SerializeField] private Color paintColor = Color.red;

    private float paintCover = 0;

    private Renderer fillingRenderer;
    private Color startColor;

    public void PaintRamen(float power)
    {
        paintCover = Mathf.Clamp01(paintCover + power * Time.deltaTime);

        // The renderer and its unpainted colour are taken at the first coat.
        if (!fillingRenderer)
        {
            fillingRenderer = GetComponent<Renderer>();
            if (!fillingRenderer)
            {
                return;
            }
            startColor = fillingRenderer.material.color;
        }

        fillingRenderer.material.color = Color.Lerp(startColor, paintColor, paintCover);
    }
}
