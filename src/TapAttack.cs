/*
 * Tap attack: each tap deals AppData.AttackPoint damage to the current girl, and with KissingPower
 * active it also spawns a heart carrying bonus damage. Attack checks up to two touches that began
 * this frame and ignores calls within 0.01 s of the last one. While Obsession is active and a
 * finger is down, Update also fires Touch at a fixed rate of 30 per second. Gone fires the
 * callback, and Update slides the object to y=15.
 */
using UnityEngine;

public class TapAttack : BaseAttack
{
    static float THRESHOLD = 2.5f;
    static Vector3 POS_GONE = new Vector3(0f, 15, 0f);
	static float timeObesession = 0f;

    const float TAP_THRESHOLD = 0.01f;

	const float intervalObesession = 1f / 30f;
    private Transform tm;
    private SpriteRenderer sr;

    private float restore = 0f;
    private float gone = 0f;
    private float delay = 0f;

    private Vector3 worldPoint = Vector3.zero;
    private Vector3 posStart = Vector3.zero;
    private Vector3 posEnd = Vector3.zero;
    private Vector3 offset = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        tm = transform;
        sr = GetComponent<Renderer>() as SpriteRenderer;

        THRESHOLD = GoogleDocAPI.GetValue<float>("Common", 4, 3);
    }

    void Update()
    {
        float delta = Time.deltaTime;
        // delay counts the seconds since the last accepted Attack; Attack refuses calls made
        // within TAP_THRESHOLD.
        delay += delta;

        if (gone > 0f)
        {
            gone -= delta * 5f;
            tm.position = Vector3.Lerp(POS_GONE, posEnd, gone);
        }

        if (girl.CanAttack && Input.touchCount > 0
			&& !TripPanel.Instance.Visible
			&& !HighLowPanel.Instance.Visible
			&& SkillManager.Instance.IsActivated((int)SkillManager.Skill.Obsession))
		{
			// timeObesession is static, so every instance shares this accumulator. The loop fires
			// one Touch per 1/30 s of elapsed time: a 0.07 s frame gives 2 touches and carries
			// about 0.0033 s to the next frame.
			timeObesession += delta;

			while (timeObesession >= intervalObesession)
			{
				Touch();
				timeObesession -= intervalObesession;
			}
        }
    }

    public override void Attack()
    {
        if (delay <= TAP_THRESHOLD)
        {
            return;
        }

        delay = 0f;
		ProcessTouch();
    }

    void ProcessMouse()
    {
        if (Input.GetMouseButtonDown(0) && Touched(Input.mousePosition))
        {
            Touch();
        }
    }

    void ProcessTouch()
    {
        if (Input.touchCount > 0)
        {
            // Only the first two touches are checked. Each one in its Began phase counts, so a
            // two-finger tap hits twice.
            for (int i = 0, count = Mathf.Min(Input.touchCount, 2); i < count; i++)
            {
                if (Touched(Input.GetTouch(i).position))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        Touch();
                    }
                }
            }
        }
    }

    bool Touched(Vector2 pos)
    {
        return true;
    }

    public void Touch()
    {
        GirlManager.Instance.Current.Damage(AppData.AttackPoint, false, false);

        if (SkillManager.Instance.IsActivated((int)SkillManager.Skill.KissingPower))
        {
          // Heart amount is AttackPoint × skill damage (looked up at skill index + 1 and used as a
          // percent) × (1 + real-girl kiss bonus). For example, 1000 × 50 × 0.01 × 1.2 = 600.
          HeartPool.Instance.Spawn((AppData.AttackPoint) * DataManager.Skill.Damage((int)SkillManager.Skill.KissingPower + 1) * 0.01f * (1f+GirlManager.Instance.GetRealGirlEffect((int)RealGirl.Ability.KissAttack)));

            EffectManager.Instance.Effect(EffectManager.eType.SkillKiss);
        }
    }

    public override void Gone(bool success)
    {
        // Update lerps from this position to POS_GONE as gone falls from 1 to 0 in about 0.2 s.
        posEnd = tm.position;
        gone = 1f;

        if (onGone != null)
        {
            onGone(success);
        }
    }

    public override void Init(OnGone callback)
    {
        base.Init(callback);

        posEnd = posStart = tm.position;
        offset = Vector3.zero;

        restore = 0f;
        gone = 0f;
    }
}
