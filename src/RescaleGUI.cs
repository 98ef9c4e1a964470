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
        if (gameObject.guiText)
        {
            // A zero offset gives an infinite divisor, so the scaled value becomes 0. The divisor
            // pairs 960 with x and 640 with y, as on the screen.
            float xDivisor = 960.0f / guiText.pixelOffset.x;
            float yDivisor = 640.0f / guiText.pixelOffset.y;
            guiText.pixelOffset = new Vector2(Screen.width / xDivisor, Screen.height / yDivisor);
        }
        if (gameObject.guiTexture)
        {
            // Each inset component is scaled as Screen size × component / layout size, with the
            // same 960-for-x and 640-for-y pairing.
            float xDivisor = 960.0f / guiTexture.pixelInset.x;
            float yDivisor = 640.0f / guiTexture.pixelInset.y;
            float widthDivisor = 960.0f / guiTexture.pixelInset.width;
            float heightDivisor = 640.0f / guiTexture.pixelInset.height;
            guiTexture.pixelInset = new Rect(Screen.width / xDivisor, Screen.height / yDivisor, Screen.width / widthDivisor, Screen.height / heightDivisor);
        }
    }

    public void Main()
    {

    }
}
