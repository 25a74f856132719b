/*
 * UI tooltip that starts hidden and is placed above its parent. While shown, it resizes its
 * background each frame to fit its text. ShowTooltip and HideTooltip only toggle its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using Quatabex.Application;

namespace Quatabex.Components
{
public class TooltipComponent : CubeSimElement
{
    private Text tooltipText;
    private RectTransform backgroundRectTransform;

    private void Awake() {
        // Expects direct children named Background and Text.
        backgroundRectTransform = transform.Find("Background").GetComponent<RectTransform>();
        tooltipText = transform.Find("Text").GetComponent<Text>();

        this.gameObject.SetActive(false);

        Vector2 anchoredPosition;
        // With a null camera, the parent's world position is treated as a screen point and
        // converted into the parent's local space; the tooltip is then placed 150 units above that
        // point.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.GetComponent<RectTransform>(), transform.parent.GetComponent<RectTransform>().position, null, out anchoredPosition);
        anchoredPosition.y += 150;
        transform.localPosition = anchoredPosition;
    }

    void Update() {
        float textPadding = 4f;
        // Runs only while the tooltip is active, e.g. a preferred text size of 100×20 gives a
        // 108×28 background.
        Vector2 backgroundSize = new Vector2(tooltipText.preferredWidth + textPadding*2f, tooltipText.preferredHeight + textPadding*2f); // text size + padding
        backgroundRectTransform.sizeDelta = backgroundSize;
    }

    public void ShowTooltip()
    {
        this.gameObject.SetActive(true);
    }

    public void HideTooltip()
    {
        this.gameObject.SetActive(false);
    }
}




}
