/*
 * Slides wide background layers horizontally from a scroll view's normalized x position. It maps
 * the position into an inner band and compresses anything beyond the band's edges, so an
 * over-scroll moves the layers only a little.
 */
using UnityEngine;

public class ScrollLayerController : MonoBehaviour {
    public RectTransform parentLayer;
    public RectTransform referenceLayer;
    public RectTransform[] layers;
    float extand = 0.08f;
    float overflow = 0.5f;

    public void OnValueChange(Vector2 normalizedPosition)
    {
        if(layers == null || layers.Length == 0) return;
        


        // With extand 0.08, x from 0 to 1 maps to 0.08 through 0.92.
        float t = normalizedPosition.x * (1 - extand - extand) + extand;
        float calc = 0.3f / extand;

        // This is reached only when x leaves 0..1. Here calc is 3.75, so x = -0.1 gives t =
        // -0.004, which becomes 0.08 - 0.084/3.75 ≈ 0.0576.
        if (t < extand)
        {
            t = extand - (extand - t) / calc;
        }
        else if (t > 1 - extand)
        {
            t = ((t - (1 - extand)) / calc) + (1 - extand);
        }
        
        t = Mathf.Clamp(t, 0 , 1);
        
        foreach (var l in layers)
        {
            if (l != null)
            {
                // Each layer travels across its extra width beyond the parent and is offset by the
                // reference layer's x.
                var move = Mathf.Lerp(0, l.rect.width - parentLayer.rect.width, t) + referenceLayer.anchoredPosition.x;
                l.anchoredPosition = new Vector2(-move, l.anchoredPosition.y);
            }
        }
    }


}
