/*
 * Attack where the player drags the sprite upwards or shakes the device. A drag moves the object
 * vertically with the finger. Rising more than THRESHOLD above the start, during the drag or on
 * release, makes Gone fire the callback, and Update then slides the object to y=10. A shorter drag
 * snaps back on release. Init records the start position and resets the animation state.
 */
using UnityEngine;

public class SwipeAttack : BaseAttack
{
    static float THRESHOLD = 2.5f;
    static Vector3 POS_GONE = new Vector3(0f, 10, 0f);

    private Transform tm;
    private SpriteRenderer sr;

    private float restore = 0f;
    private float gone = 0f;

    private Vector3 screenPoint = Vector3.zero;
    private Vector3 posStart = Vector3.zero;
    private Vector3 posEnd = Vector3.zero;
    private Vector3 offset = Vector3.zero;

    private bool touched = false;

    protected override void Awake()
    {
        base.Awake();

        tm = transform;
        sr = GetComponent<Renderer>() as SpriteRenderer;

        // THRESHOLD is static, so each Awake overwrites the value for all instances with the one
        // read from the sheet.
        THRESHOLD = GoogleDocAPI.GetValue<float>("Common", 4, 3);
    }

    void Update()
    {
        float delta = Time.deltaTime;

        if (restore > 0f)
        {
            // restore falls from 1 to 0 in about 0.2 s (delta×5), so Lerp moves the object from
            // where the drag ended back to posStart.
            restore -= delta * 5f;
            tm.position = Vector3.Lerp(posStart, posEnd, restore);
        }
        else if (gone > 0f)
        {
            gone -= delta * 5f;
            tm.position = Vector3.Lerp(POS_GONE, posEnd, gone);
        }

        // A shake also counts: acceleration beyond THRESHOLD (compared squared, which avoids a
        // square root) triggers Gone when the girl can attack.
        if (Input.acceleration.sqrMagnitude > THRESHOLD * THRESHOLD && girl.CanAttack)
        {
            Gone(true);
        }
    }

    void OnMouseDrag()
    {
        if (!touched)
        {
            return;
        }

        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // x is pinned to 0, so the drag moves the object only vertically.
        curPosition.x = 0f;
        tm.position = curPosition;

        if (curPosition.y - posStart.y > THRESHOLD)
        {
            OnMouseUp();
        }
    }

    void OnMouseDown()
    {
        touched = true;
        offset = tm.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseUp()
    {
        if (!touched)
        {
            return;
        }

        // offset is reused here as the total movement since the start.
        offset = tm.position - posStart;

        if (offset.y > THRESHOLD)
        {
            Gone(true);
        }
        else
        {
            posEnd = tm.position;
            restore = 1f;
        }
    }

    public override void Gone(bool success)
    {
        posEnd = tm.position;
        gone = 1f;

        if (onGone != null)
        {
            onGone(success);
        }

        touched = false;
    }

    public override void Init(OnGone callback)
    {
        base.Init(callback);

        screenPoint = Vector3.zero;
        posEnd = posStart = tm.position;
        offset = Vector3.zero;

        restore = 0f;
        gone = 0f;
    }
}
