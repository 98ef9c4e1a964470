using UnityEngine;

[System.Serializable]
public class RescaleGUI : MonoBehaviour
{
    public RescaleGUI()
    {
    }

    /// <summary>
    /// Scales pixel offsets from a 960×640 layout. On a 1920×1280 screen, offset x 100 gives
    /// 960/100 = 9.6 and 1920/9.6 = 200.
    /// </summary>
    public virtual void Start()
    {
        if ((bool)gameObject.guiText)
        {
            // A zero offset gives an infinite divisor, so the scaled value becomes 0. The divisor
            // pairs 960 with x and 640 with y, as on the screen.
            float newHeight = 960.0f / guiText.pixelOffset.x;
            float newWidth = 640.0f / guiText.pixelOffset.y;
            Vector2 temp = new Vector2(Screen.width / newHeight, Screen.height / newWidth);
            guiText.pixelOffset = temp;
        }
        if ((bool)gameObject.guiTexture)
        {
            // Each inset component is scaled as Screen size × component / layout size, with the
            // same 960-for-x and 640-for-y pairing.
            float newHeight = 960.0f / guiTexture.pixelInset.x;
            float newWidth = 640.0f / guiTexture.pixelInset.y;
            float newHeight2 = 960.0f / guiTexture.pixelInset.width;
            float newWidth2 = 640.0f / guiTexture.pixelInset.height;
            Rect temp = new Rect(Screen.width / newHeight, Screen.height / newWidth, Screen.width / newHeight2, Screen.height / newWidth2);
            guiTexture.pixelInset = temp;
        }
    }

    public void Main()
    {

    }
}
