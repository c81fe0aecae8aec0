using UnityEngine;

/// <summary>
/// Moves target toward (OX, OY) in local space by a fraction set by the screen's height-to-width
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

        // Height over width, so a 1920x1080 portrait screen gives 1.78, a 1024x768 one gives 1.33.
        float currentAR = Screen.height / (float)Screen.width;

        float dif = maxAspectRatio - minAspectRatio;
        float currDif = currentAR - minAspectRatio;

        // 9:16 maps to 0 and 3:4 to 1; Mathf.Lerp clamps the factor to that range.
        float ratio = currDif / dif;

        ratioFactor = ratio;

    }
}
