using UnityEngine;

public class ViewportHandler : MonoBehaviour
{
    // The visible width that orthographic size 3 gives at 16:9
    public float _Width = 2f * 3f * 16f / 9f;

    void Update()
    {
        float _Aspect = (float)Screen.width / Screen.height;
        GetComponent<Camera>().orthographicSize = _Width / (2f * _Aspect);
    }
}
