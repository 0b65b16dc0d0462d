/*
 * Every frame, sets the RectTransform's width to the total pixel-adjusted width of the listed
 * graphics plus padding.x on each side. The height is left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewCanvasImageResizer : MonoBehaviour
{
    public RectTransform rectTransform;
    public List<MaskableGraphic> innerGraphics;
    public Vector2 padding;

    private void UpdateSizes()
    {
        float totalWidth = 0;

        foreach (MaskableGraphic t in innerGraphics) {
            Rect rect = t.GetPixelAdjustedRect();
            totalWidth += rect.width;
        }
        Vector2 sizeDelta = rectTransform.sizeDelta;
        // Widths of 40 and 60 with a padding.x of 10 give 120.
        sizeDelta.x = totalWidth + padding.x * 2;
        rectTransform.sizeDelta = sizeDelta;
    }

    private void Update()
    {
        UpdateSizes();
    }
}
