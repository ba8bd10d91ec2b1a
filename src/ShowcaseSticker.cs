/*
 * Lets an unlocked sticker be clicked into a showcase view and back: showcasing moves it to the
 * world origin at scale 3.5 while ToggleDim fades a dark overlay to 0.66 alpha, and a second click
 * returns it to its starting position and unit scale with the overlay faded out. Clicks are
 * ignored while the parent Sticker is locked or an animation runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class ShowcaseSticker : MonoBehaviour, IPointerClickHandler {

    public Vector3 ShowcaseLocation;
    public Vector3 ShowcaseScale;
    public int ShowcaseLayer;
    public GameObject ScreenDim;
    public float AnimationLength = 1f;

    private int defaultLayer;
    private Sticker stickerParent;
    private bool isShowcasing = false;
    private bool isAnimating = false;
    private Vector3 startingPos;

	// Use this for initialization
	void Start () {
        stickerParent = this.gameObject.GetComponentInParent<Sticker>();
        defaultLayer = GetComponent<SpriteRenderer>().sortingOrder;
        startingPos = transform.position;

        // StickerPopUp stores the unlocked sticker's name under this key before loading; the
        // matching sticker clears it and opens in the showcase straight away.
        if (PlayerPrefs.GetString("StickerToShowcaseOnLoad", "") == GetComponent<SpriteRenderer>().sprite.name)
        {
            PlayerPrefs.SetString("StickerToShowcaseOnLoad", "");
            PlayerPrefs.Save();
            StartCoroutine(MoveAndScale(new Vector3(0,0), new Vector3(3.5f, 3.5f), AnimationLength));
            StartCoroutine(ToggleDim(0.66f, AnimationLength));
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!stickerParent.IsLocked() && !isAnimating)
        {
            if (isShowcasing)
            {
                StartCoroutine(MoveAndScale(startingPos, Vector3.one, AnimationLength));
                StartCoroutine(ToggleDim(0, AnimationLength));
            }
            else
            {
                StartCoroutine(MoveAndScale(new Vector3(0, 0), new Vector3(3.5f, 3.5f), AnimationLength));
                StartCoroutine(ToggleDim(0.66f, AnimationLength));
            }
        }

    }

    IEnumerator ToggleDim(float endAlpha, float time)
    {
        // The overlay is activated before fading in and deactivated only after fading fully out.
        if (endAlpha > 0)
            ScreenDim.SetActive(true);
        float timer = 0;
        RawImage rawImg = ScreenDim.GetComponent<RawImage>();
        float startAlpha = rawImg.color.a;
        while (timer < time)
        {
            // Alpha moves linearly: with time 1 and 0.5 s elapsed, fading from 0 to 0.66 gives
            // 0.33.
            rawImg.color = new Color(0,0,0, Mathf.Lerp(startAlpha, endAlpha, timer / time));
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The loop ends before reaching the end value, so the final alpha is set explicitly.
        rawImg.color = new Color(0, 0, 0, endAlpha);
        if (endAlpha == 0)
            ScreenDim.SetActive(false);

        yield break;
    }

    IEnumerator MoveAndScale(Vector3 endPos, Vector3 endScale, float time)
    {
        isAnimating = true;
        if (!isShowcasing)
        {
            // The raised sorting order keeps the sticker drawn above others while it grows; it is
            // put back only after the return trip finishes.
            GetComponent<SpriteRenderer>().sortingOrder = ShowcaseLayer;
        }
        float timer = 0;
        Vector3 startPos = transform.position;
        Vector3 startScale = transform.localScale;
        while (timer < time)
        {
            transform.position = Vector3.Lerp(startPos, endPos, timer / time);
            transform.localScale = Vector3.Lerp(startScale, endScale, timer / time);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.position = endPos;
        transform.localScale = endScale;
        if (isShowcasing)
        {
            GetComponent<SpriteRenderer>().sortingOrder = defaultLayer;
        }
        isAnimating = false;
        // isShowcasing flips only after the animation, so the click handler picks the direction
        // from the finished state.
        isShowcasing = !isShowcasing;

    }
}
