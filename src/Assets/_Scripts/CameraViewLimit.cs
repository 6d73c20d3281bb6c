using UnityEngine;

public class CameraViewLimit : MonoBehaviour
{
    public GameObject[] Renderers;
    GameObject _Camera = null;
    // Start is called before the first frame update
    void Start()
    {
        // The camera is looked up by name once, and Update expects it to exist.
        _Camera = GameObject.Find("Main Camera");
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 viewPos = _Camera.GetComponent<Camera>().WorldToViewportPoint(this.gameObject.transform.position);

        // Only the horizontal viewport range is checked. Objects above or below the screen stay
        // rendered.
        if (viewPos.x > 0 && viewPos.x < 1)
        {
            GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
