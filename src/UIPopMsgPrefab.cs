/*
 * Plays a one-shot popup: PopMsg sets the text and tweens the object larger and upward, then fades
 * the text out and destroys the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIPopMsgPrefab : MonoBehaviour
{
    public Text msgText;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PopMsg(string content)
    {
        msgText.text = content;
        transform.gameObject.transform.DOScale(1.1f, 0.7f);
        transform.gameObject.transform.DOLocalMoveY(150f, 0.7f).OnComplete(() => {

            msgText.CrossFadeAlpha(0f, 0.5f, true);
            // The destroy delay equals the fade length, so the object is removed only once the
            // fade ends.
            DestroyObject(gameObject, 0.5f);

        });
    }
}
