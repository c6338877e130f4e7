using UnityEngine;

/// <summary>
/// MonoBehaviour with the conversion that puts UI elements over world objects.
/// </summary>
public class SelnobexMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// The point inside the canvas rect that lies over the world position: the world camera gives
    /// its screen point, and the UI camera maps that into the canvas.
    /// </summary>
    protected Vector2 ConvertTransfToCameraRect(Vector3 _worldPos, Camera _worldCamera, Camera _uiCamera, RectTransform _canvasRect)
    {
        Vector2 screenPos = _worldCamera.WorldToScreenPoint(_worldPos);
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvasRect, screenPos, _uiCamera, out localPos);
        return localPos;
    }
}
