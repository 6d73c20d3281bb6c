/*
 * Shows a sprite banner that starts off-screen to the right, springs in to the centre, then leaves
 * to the left and jumps back off-screen right for the next SetComment call. The iTween oncomplete
 * callbacks chain these steps by method name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommentText : MonoBehaviour
{
    public Sprite[] _Sprites;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.transform.localPosition = new Vector3(Screen.width + 200, 80, 0);
    }

    public void SetComment(int index)
    {
        // index must lie within _Sprites. SetNativeSize then resizes the Image to fit that sprite.
        gameObject.GetComponent<Image>().sprite = _Sprites[index];
        gameObject.GetComponent<Image>().SetNativeSize();

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0,80,0), "islocal", true, "time",  2.0f, "easetype", iTween.EaseType.easeOutElastic, "oncompletetarget", gameObject, "oncomplete", "OnCompleteMethod"));
    }

    void OnCompleteMethod()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-Screen.width + 200,80,0), "islocal", true, "time",  1.0f, "easetype", iTween.EaseType.easeInElastic, "oncompletetarget", gameObject, "oncomplete", "OnCompleteReset"));
    }

    void OnCompleteReset()
    {
        gameObject.transform.localPosition = new Vector3(Screen.width + 200, 80, 0);
    }
}
