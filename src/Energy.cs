/*
 * An energy pickup monster that moves in one of three ways each frame. It can glide to a scatter
 * landing point, be pulled toward a magnet transform, or fall back to the base behaviour. While
 * the magnet pull is active, Update returns early and skips both the camera-limit check and
 * base.Update. Otherwise the object dies once it is outside the camera limit. CovertDataType
 * recolours the sprite and the mesh material by type, and End adds to MyGame.m.lossTailCount when
 * the data marks the object as counted.
 */
using DG.Tweening;
using UnityEngine;

public class Energy : MonsterBase
{
    [HideInInspector]
    public bool isMagneticForce;

    [HideInInspector]
    public bool isScattering;

    private Vector2 scatteringPos;

    private Vector3 currentVelocity;

    private float currentSpeed;

    private Vector2 velocity = Vector2.zero;

    private float speed;

    public EnergyDataType dataType;

    public Animator FocusAnim;

    private bool isFocus;

    public bool isBuffed;

    private Transform magneticForceTransform;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private MeshRenderer meshRenderer;

    private Color originDataColor;

    private Color redDataColor = new Color(0.745f, 0.249f, 0.249f);

    private Color blueDataColor = new Color(0f, 0f, 1f);

    private Color goldDataColor = new Color(1f, 0.95f, 0.72f);

    /// <summary>
    /// White restores originDataColor, which is captured only in Start; before Start it is a Color
    /// with all components zero.
    /// </summary>
    public void CovertDataType(EnergyDataType type)
    {
        dataType = type;
        switch (dataType)
        {
            case EnergyDataType.Red:
                spriteRenderer.color = redDataColor;
                // Renderer.material gives this renderer its own material instance, so the colour
                // change stays on this object.
                meshRenderer.material.SetColor("_Color", redDataColor);
                break;
            case EnergyDataType.White:
                spriteRenderer.color = originDataColor;
                meshRenderer.material.SetColor("_Color", originDataColor);
                break;
            case EnergyDataType.Blue:
                spriteRenderer.color = blueDataColor;
                meshRenderer.material.SetColor("_Color", blueDataColor);
                break;
            case EnergyDataType.Gold:
                spriteRenderer.color = goldDataColor;
                meshRenderer.material.SetColor("_Color", goldDataColor);
                break;
        }
    }

    protected override void Start()
    {
        speed = 0.25f;
        preTime = MyGame.m.myMusicLineManager.preTime;
        currentSpeed = speed;
        originDataColor = spriteRenderer.color;
        base.Start();
    }

    protected override void Update()
    {
        if (MyGame.gameStop)
        {
            return;
        }
        if (isScattering)
        {
            // SmoothDamp uses a 0.1 s smoothing time capped at speed 25. Scattering ends once the
            // object is within 0.01 units, and from then on the magnet pull can take over.
            base.transform.position = Vector2.SmoothDamp(base.transform.position, scatteringPos, ref velocity, 0.1f, 25f);
            if (Vector2.Distance(base.transform.position, scatteringPos) < 0.01f)
            {
                isScattering = false;
            }
        }
        else if (isMagneticForce)
        {
            MagneticForce();
            return;
        }
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(base.transform.position, 0f))
        {
            Dead();
        }
        base.Update();
    }

    protected override void Action()
    {
        base.Action();
    }

    protected override void End()
    {
        // Loss is counted only when the data flags it and IsAdovideStandDead returns false.
        if (data.enityData.isLossCounted && !MyGame.m.stand.IsAdovideStandDead())
        {
            MyGame.m.lossTailCount++;
        }
        base.End();
    }

    private void MagneticForce()
    {
        // The step is currentSpeed units per frame, not scaled by frame time. It starts at 0.25
        // and grows 0.25 per second up to a 0.5 cap, so after 0.4 s it moves 0.35 per frame.
        // currentSpeed is set only in Start, so a later pull resumes at the grown speed.
        Vector3 dir = magneticForceTransform.position - base.transform.position;
        base.transform.position += dir.normalized * currentSpeed;
        currentSpeed += Time.deltaTime * 0.25f;
        if (currentSpeed > 0.5f)
        {
            currentSpeed = 0.5f;
        }
    }

    public void TriggerMagneticForce(Transform transform)
    {
        isMagneticForce = true;
        anim.SetTrigger("t_stay");
        magneticForceTransform = transform;
    }

    public override void Dead()
    {
        // Destroy takes effect at the end of the frame, so base.Dead still runs on this object.
        Object.Destroy(base.gameObject);
        base.Dead();
    }

    public void Scattering(float scatteringDirX, float scatteringDirY)
    {
        isScattering = true;
        Vector2 dir = new Vector2(scatteringDirX, scatteringDirY);
        // The direction is not normalised, so its length scales the distance. For example, dir
        // (1,0) with distance 4 from (0,0) lands at (4,0). A point outside the limit is clamped,
        // pushed back 1.5 times the distance against dir (6 units here), then clamped again.
        float distance = Random.Range(3f, 6f);
        Vector2 landingPos = (Vector2)base.transform.position + dir * distance;
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(landingPos))
        {
            landingPos = MyGame.m.cameraFollow.FilterOutline(landingPos);
            landingPos += dir * -1f * distance * 1.5f;
            landingPos = MyGame.m.cameraFollow.FilterOutline(landingPos);
        }
        scatteringPos = landingPos;
    }

    public void ScatteringCustom(float scatteringDirX, float scatteringDirY, float dis)
    {
        isScattering = true;
        Vector2 dir = new Vector2(scatteringDirX, scatteringDirY);
        // Unlike Scattering, the landing point is neither randomised nor clamped to the camera
        // limit.
        scatteringPos = (Vector2)base.transform.position + dir * dis;
    }

    public void SwitchFocus(bool b)
    {
        if (FocusAnim == null)
        {
            Debug.LogError("這個物件沒有FocusAnim");
            return;
        }
        // The animator speed is set on every call, but a trigger fires only when the focus state
        // actually changes.
        FocusAnim.speed = 4f;
        if (isFocus != b)
        {
            isFocus = b;
            if (isFocus)
            {
                FocusAnim.SetTrigger("t_On");
            }
            else
            {
                FocusAnim.SetTrigger("t_Off");
            }
        }
    }
}
