/*
 * Swaps this object's sprite among two pools, choosing randomly without repeating the previous
 * pick from the same pool, and saves the sprite shown before each swap so Restore can return to
 * it.
 */
using UnityEngine;


public class BackgroundManager : MonoBehaviour
{

    public static BackgroundManager Instance
    {
        get;
        private set;
    }
    public Sprite[] backgrounds;
    public Sprite[] backgroundsTrip;
    private SpriteRenderer sr;
    private Sprite lastBackground;
    private int lastBack = -1, lastTrip = -1;

    void Awake()
    {
        Instance = this;
        sr = GetComponent<Renderer>() as SpriteRenderer;

        Change();
    }

    public void Change()
    {
        lastBackground = sr.sprite;
        int i;
        do
        {
            i = Random.Range(0, backgrounds.Length);
        } while (i == lastBack && backgrounds.Length > 1);

        lastBack = i;
        sr.sprite = backgrounds[lastBack];
    }
    public void Change(Sprite sprite)
    {
        lastBackground = sr.sprite;
        sr.sprite = sprite;
    }
    public void ChangeTrip()
    {
        lastBackground = sr.sprite;
        int i;
        do
        {
            i = Random.Range(0, backgroundsTrip.Length);
        } while (i == lastTrip && backgroundsTrip.Length > 1);

        lastTrip = i;
        sr.sprite = backgroundsTrip[lastTrip];
    }
    /// <summary>
    /// Undoes one step only: lastBackground is not updated here, so a second call changes nothing.
    /// </summary>
    public void Restore()
    {
        sr.sprite = lastBackground;
    }
}
