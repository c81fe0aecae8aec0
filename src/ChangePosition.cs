using UnityEngine;

/// <summary>
/// Moves target toward (OX, OY) in local space by a fraction set by the screen's width-to-height
/// ratio.
/// </summary>
public class ChangePosition : MonoBehaviour
{
    [SerializeField] private RectTransform target;

    [SerializeField] private float OX;

    [SerializeField] private float OY;

    private float ratioFactor;

    private void Start()
    {
        CalculateFactor();

        float newX, newY;

        newX = Mathf.Lerp(target.transform.localPosition.x, OX, ratioFactor);

        newY = Mathf.Lerp(target.transform.localPosition.y, OY, ratioFactor);

        target.transform.localPosition = new Vector3(newX, newY, target.position.z);
    }

    private void CalculateFactor()
    {
        float minAspectRatio = 9 / 16f;

        float maxAspectRatio = 3 / 4f;

        // Width over height, so a 1080x1920 portrait screen gives 0.5625, a 768x1024 one gives 0.75.
        float currentAR = Screen.width / (float)Screen.height;

        float dif = maxAspectRatio - minAspectRatio;
        float currDif = currentAR - minAspectRatio;

        // 9:16 maps to 0 and 3:4 to 1; Mathf.Lerp clamps the factor to that range.
        ratioFactor = currDif / dif;

    }
}
