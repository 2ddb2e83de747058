/*
 * Moves a camera rig toward a target transform each physics step and enforces the rules around
 * that movement. The rig also eases a pitch angle and, in battle, a field of view, and can clamp
 * the view inside a bounding rectangle. Init must run first: it picks the default target, records
 * the start position and far clip plane, and builds the bounds that the clamp and the nearest-edge
 * helpers read. Every frame the orthographic size is refitted when the screen resolution changes.
 * Other code drives the rig through the public switches, follow settings, render settings and
 * boundary queries.
 */
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class CameraFollow : MonoBehaviour
{
    Transform followTraget;
    float smoothTime = 0.3f;
    /// <summary>
    /// Zero means position damping uses smoothTime; any other value, set by SetFollow, replaces it.
    /// </summary>
    float smoothTimeExtra = 0f;
    /// <summary>
    /// SmoothDamp velocity state, shared by both position damping branches, so switching between
    /// them keeps momentum.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    bool isFollow;
    bool isActiveOutside;
    /// <summary>
    /// Built in Init with Rect(x, y, width, height), but the width and height slots hold the right
    /// and top coordinates, not sizes. Every bound check in this class reads them that way.
    /// </summary>
    [HideInInspector] public Rect outsideRect;
    [HideInInspector] public Vector2 pointLT;   // Left Top
    [HideInInspector] public Vector2 pointRT;   // Right Top
    [HideInInspector] public Vector2 pointLB;   // Left Bottom
    [HideInInspector] public Vector2 pointRB;   // Right Bottom
    /// <summary>
    /// Starts as a copy of outsideRect and is the rectangle the FixedUpdate clamp uses. It is
    /// public, so it can be changed without moving the edge helpers' bounds.
    /// </summary>
    [HideInInspector] public Rect cameraOutsideRect;
    Vector3 originPos;

    float baseWidth = 1920f;
    float baseHeight = 1080f;
    float baseOrthographicSize = 10f;
    /// <summary>
    /// Starts equal to the base resolution, so at exactly 1920x1080 AdjustOrthographicSize never
    /// fires and the camera keeps its scene-set size.
    /// </summary>
    float preScreenWidth = 1920f;
    float preScreenHeight = 1080f;

    [HideInInspector] public bool is3DViwe = false;
    [HideInInspector] public bool is3DViweForBattle = false;

    float angleSmoothTime = 0.3f;
    float fovSmoothTime = 0.3f;
    Vector3 adjustCam3DFollowPos = Vector3.zero;
    Vector3 targetRotation = Vector3.zero;
    bool is3DViweFreezeing = false;

    /// <summary>
    /// Pitch target and damping state; FixedUpdate eases angleCurrent toward targetAngle around the
    /// X axis.
    /// </summary>
    float targetAngle = 0;
    float angleVelocity = 0f;
    float angleCurrent = 0f;

    float currentHorizon = 0;
    float currentHorizonVelocity = 0f;
    float targetFOV = 0;
    float fovVelocity = 0f;
    float fovCurrent = 0f;

    const float view3DAngle = -45f;

    float defaultRenderDistance;

    public void Init()
    {
        isActiveOutside = false;
        isFollow = true;
        followTraget = MyGame.m.stand.transform;
        originPos = transform.localPosition;
        defaultRenderDistance = MyGame.m.mainCamera.farClipPlane;

        var pointA = new Vector3(-17.78f, -10f, -10f);
        var pointB = new Vector3(17.78f, 10f, -10f);
        // Gives x = -17.78, y = -10, and right and top stored as 17.78 and 10 (see outsideRect).
        outsideRect = new Rect(pointA.x, pointA.y, pointB.x, pointB.y);

        pointLT = new Vector2(pointA.x, pointB.y);
        pointRT = new Vector2(pointB.x, pointB.y);
        pointLB = new Vector2(pointA.x, pointA.y);
        pointRB = new Vector2(pointB.x, pointA.y);
        cameraOutsideRect = outsideRect;
    }

    void Update()
    {
        AdjustOrthographicSize();
    }

    public void Switch3DView(bool b)
    {
        is3DViwe = b;
        if (MyGame.m.isStoryMode == false)
        {
            return;
        }

        if (is3DViwe)
        {
            targetAngle = view3DAngle;
        }
        else
        {
            targetAngle = 0;
        }
    }

    /// <summary>
    /// Turning this on switches to perspective and eases the field of view toward 30. Turning it
    /// off restores orthographic and snaps the field of view to 60. The follow offset is stored in
    /// both cases.
    /// </summary>
    public void Switch3DViewForBattle(bool b, float angle, Vector3 adjustCamPos)
    {
        is3DViweForBattle = b;
        if (is3DViweForBattle)
        {
            targetAngle = angle;
            MyGame.m.mainCamera.orthographic = false;
            targetFOV = 30;
        }
        else
        {
            targetAngle = 0;
            MyGame.m.mainCamera.orthographic = true;
            MyGame.m.mainCamera.fieldOfView = 60;
            targetFOV = 60;
        }
        adjustCam3DFollowPos = adjustCamPos;
    }
    /// <summary>
    /// Leaves the camera in perspective with field of view 60, zeroes the rotation, then reapplies
    /// the stored 3D flag so Switch3DView chooses the pitch target. Outside story mode Switch3DView
    /// leaves targetAngle unchanged.
    /// </summary>
    public void Cancel3DViewForBattle()
    {
        is3DViweForBattle = false;
        MyGame.m.mainCamera.fieldOfView = 60;
        MyGame.m.mainCamera.orthographic = false;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        Switch3DView(is3DViwe);
    }
    public void SetFollowSpeed(float speed)
    {
        // Position damping still uses smoothTimeExtra instead whenever it is nonzero.
        fovSmoothTime = speed; smoothTime = speed; angleSmoothTime = speed;
    }
    void FixedUpdate()
    {
        if (isFollow == true && followTraget)
        {
            // The target's point 10 units behind it along its local Z, in world space; it is then
            // assigned to this rig's localPosition.
            Vector3 followPos = followTraget.TransformPoint(new Vector3(0, 0, -10));
            if (is3DViweForBattle)
            {
                // In battle 3D the height is pinned at -6 before the stored offset is added, so
                // the target's own height is ignored.
                followPos = new Vector3(followPos.x, -6f, followPos.z) + adjustCam3DFollowPos;
                MyGame.m.mainCamera.fieldOfView = Mathf.SmoothDampAngle(MyGame.m.mainCamera.fieldOfView, targetFOV, ref fovVelocity, fovSmoothTime);
            }
            else if (is3DViwe && MyGame.m.isStoryMode)
            {
                followPos += new Vector3(0, -15, 0);
            }

            if (smoothTimeExtra == 0)
            {
                transform.localPosition = Vector3.SmoothDamp(transform.localPosition, followPos, ref velocity, smoothTime);
            }
            else
            {
                transform.localPosition = Vector3.SmoothDamp(transform.localPosition, followPos, ref velocity, smoothTimeExtra);
            }

            angleCurrent = Mathf.SmoothDampAngle(angleCurrent, targetAngle, ref angleVelocity, angleSmoothTime);
            // While following, this overwrites the whole rotation every step, including any Z tilt
            // from ZAxisRotate or rotation set by SetFollow.
            transform.localRotation = Quaternion.Euler(angleCurrent, 0, 0);

            if (isActiveOutside == true)
            {
                // Screen corners mapped to world space; the rect uses the same left, bottom,
                // right, top slot convention as the bounds.
                Vector3 start = MyGame.m.mainCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
                Vector3 end = MyGame.m.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
                Rect cameraRect = new Rect(start.x, start.y, end.x, end.y);
                float tempX = transform.localPosition.x;
                float tempY = transform.localPosition.y;
                // Visible world width and height; half of each is the offset from an edge to the
                // view centre.
                float extendHorizonMaxX = cameraRect.width - cameraRect.x;
                float extendVerticalMaxY = cameraRect.height - cameraRect.y;
                // Example: with the view spanning -20 to 0 and the left bound -17.78, -20 < -17.28
                // puts the centre at -17.78 + 10 = -7.78. The right check runs after the left one,
                // so it wins when the view is wider than the bounds. Only the horizontal checks
                // have the 0.5 margin.
                if (cameraRect.x < cameraOutsideRect.x + 0.5f)
                {
                    tempX = cameraOutsideRect.x + extendHorizonMaxX / 2;
                }
                if (cameraRect.width > cameraOutsideRect.width - 0.5f)
                {
                    tempX = cameraOutsideRect.width - extendHorizonMaxX / 2;
                }

                if (cameraRect.y < cameraOutsideRect.y)
                {
                    tempY = cameraOutsideRect.y + extendVerticalMaxY / 2;
                }
                if (cameraRect.height > cameraOutsideRect.height)
                {
                    tempY = cameraOutsideRect.height - extendVerticalMaxY / 2;
                }
                Vector3 pos = new Vector3(tempX, tempY, transform.localPosition.z);
                // The clamp writes the position directly and leaves the damping velocity as it
                // was.
                transform.localPosition = pos;
            }
        }
    }

    public void AdjustOrthographicSize()
    {
        if (preScreenWidth != Screen.width || preScreenHeight != Screen.height)
        {
            // Keeps the base vertical size at 16:9 and grows it for taller screens. Example:
            // 1080x1920 portrait gives (1920/1080) × (1920/1080) × 10 ≈ 31.6. 2560x1080 gives
            // about 7.5, which the Max below raises to 10.
            float size = (((float)Screen.height) / Screen.width) * baseWidth / baseHeight * baseOrthographicSize;

            MyGame.m.mainCamera.orthographicSize = Mathf.Max(size, baseOrthographicSize);
            preScreenWidth = Screen.width;
            preScreenHeight = Screen.height;
        }
    }

    public void ZAxisRotate(float targetAngle, float costTime)
    {
        // Kills every tween running on this transform, so a new rotation does not fight an earlier
        // one.
        transform.DOKill();
        transform.DORotateQuaternion(Quaternion.Euler(0, 0, targetAngle), costTime);
    }

    public void SetInOrigin()
    {
        // originPos is the local position recorded in Init. Following stops and all smooth times
        // go back to 0.3.
        transform.localPosition = originPos;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        ActiveFollow(false);
        SetFollowSpeed(0.3f);
    }
    public void SetCameraPosition(Vector3 pos)
    {
        transform.localPosition = pos;
        ActiveFollow(false);
    }
    public void SetCameraRotate(Vector3 rot)
    {
        transform.localRotation = Quaternion.Euler(rot.x, rot.y, rot.z);
        ActiveFollow(false);
    }

    public void ActiveFollow(bool b)
    {
        isFollow = b;
    }
    public void ActiveOutside(bool b)
    {
        isActiveOutside = b;
    }

    /// <summary>
    /// The full distance comes from the value recorded in Init, so Init must run before this is
    /// called with false.
    /// </summary>
    public void SetCameraShortRenderDistance(bool enable)
    {
        if (enable)
        {
            MyGame.m.mainCamera.farClipPlane = 400;
        }
        else
        {
            MyGame.m.mainCamera.farClipPlane = defaultRenderDistance;
        }
    }

    public void SetCameBackgroundColor(CamBackgroundColor camBackgroundColor)
    {
        // Enum values without a case leave the background colour unchanged.
        switch (camBackgroundColor)
        {
            case CamBackgroundColor.Black:
                MyGame.m.mainCamera.backgroundColor = Color.black;
                break;
            case CamBackgroundColor.Blue:
                MyGame.m.mainCamera.backgroundColor = new Color(0.59f, 0.672f, 0.707f);
                break;
            case CamBackgroundColor.Yellow:
                MyGame.m.mainCamera.backgroundColor = new Color(0.729f, 0.7f, 0.611f);
                break;
            case CamBackgroundColor.Pink:
                MyGame.m.mainCamera.backgroundColor = new Color(0.764f, 0.674f, 0.677f);
                break;
            case CamBackgroundColor.Red:
                MyGame.m.mainCamera.backgroundColor = new Color(0.594f, 0.123f, 0);
                break;
            case CamBackgroundColor.Gray:
                MyGame.m.mainCamera.backgroundColor = new Color(0.3f, 0.3f, 0.3f);
                break;
            case CamBackgroundColor.Zone:
                MyGame.m.mainCamera.backgroundColor = new Color(1, 1, 1);
                break;
            case CamBackgroundColor.City:
                MyGame.m.mainCamera.backgroundColor = new Color(1, 1, 1);
                break;
            case CamBackgroundColor.Ruins:
                MyGame.m.mainCamera.backgroundColor = new Color(0.778f, 0.955f, 1);
                break;
            case CamBackgroundColor.Aisle:
                MyGame.m.mainCamera.backgroundColor = new Color(0.949f, 0.988f, 1);
                break;
            case CamBackgroundColor.Torii_Complete:
                MyGame.m.mainCamera.backgroundColor = new Color(1, 0.949f, 0.875f);
                break;
            case CamBackgroundColor.Torii_Destroy:
                MyGame.m.mainCamera.backgroundColor = new Color(0 / 255f, 0 / 255f, 0 / 255f);
                break;
        }
    }

    /// <summary>
    /// Resets fog, skybox and trilight ambient with intensity 0, then resets effects and lights
    /// held by other managers. The far clip plane is restored through the shared instance, not
    /// necessarily this one.
    /// </summary>
    public void EvnLightingDefault()
    {
        RenderSettings.fog = false;
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Skybox;
        RenderSettings.skybox = null;
        RenderSettings.ambientMode = AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.ambientEquatorColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.ambientGroundColor = new Color(0.392f, 0.392f, 0.392f);
        RenderSettings.ambientIntensity = 0f;

        ShakeManager.m.ActivateBloomAndColorGrading();
        MyGame.m.stand.Zone05standardPlayerPointLight.SetActive(false);
        MyGame.m.stand.isCanUIGuideMode = false;
        MyGame.m.stand.Zone03standardPlayerPointLight.SetActive(false);
        MyGame.m.cameraFollow.SetCameraShortRenderDistance(false);
        ShakeManager.m.TittleConner(false, 0);
    }
    /// <summary>
    /// followSpeed 0 keeps the regular smooth time. isForce jumps at once instead of easing. With
    /// isPerfactMatch in story 3D, it places the rig at the target's localPosition offset by (0,
    /// -15, -10) at -45 pitch. With isPerfactMatch otherwise, it only zeroes the rotation and
    /// leaves the position to be eased. angleCurrent is not touched, so the next FixedUpdate
    /// applies the damped pitch again.
    /// </summary>
    public void SetFollow(Transform targetTarget, bool isForce = false, bool isPerfactMatch = false, float followSpeed = 0f)
    {
        smoothTimeExtra = followSpeed;
        this.followTraget = targetTarget;
        ActiveFollow(true);
        if (isForce)
        {
            if (isPerfactMatch == false)
            {
                transform.localPosition = followTraget.TransformPoint(new Vector3(0, 0, -10));
            }
            else
            {
                if (is3DViwe && MyGame.m.isStoryMode)
                {
                    transform.localPosition = followTraget.localPosition + new Vector3(0, -15, -10);
                    transform.localRotation = Quaternion.Euler(view3DAngle, 0, 0);
                }
                else
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
        }
    }
    public int FindFourDirectionsNearestSide(Vector2 point)
    {
        // Each entry projects the point onto the full line through one bound edge. Example: with
        // bounds ±17.78 by ±10, point (10, 0) is 10 from top and bottom, 7.78 from the right and
        // 27.78 from the left, giving index 2. The strict comparison below makes a tie keep the
        // lower index. Bounds are read from the shared instance.
        Vector2[] directions =
        {
            // 北南東西
            new Vector2(point.x, MyGame.m.cameraFollow.pointLT.y),
            new Vector2(point.x, MyGame.m.cameraFollow.pointRB.y),
            new Vector2(MyGame.m.cameraFollow.pointRB.x, point.y),
            new Vector2(MyGame.m.cameraFollow.pointLT.x, point.y)
        };

        // 最小距離與對應索引
        float minDistance = Mathf.Infinity;
        int minIndex = 0;

        // 最小距離
        for (int i = 0; i < directions.Length; i++)
        {
            float distance = Vector2.Distance(point, directions[i]);

            // 判斷有沒有更小
            if (distance < minDistance)
            {
                minDistance = distance;
                minIndex = i;
            }
        }

        return minIndex;
    }
    public Vector2 FindFourDirectionsNearestPoint(Vector2 point, bool isOnlyHorizon)
    {
        List<Vector2> points = new List<Vector2>();
        // With isOnlyHorizon only the right and left edges are tested. At least two candidates
        // always exist, so the zero start value is replaced as long as the distances are finite.
        // On ties the edge added first wins: top, bottom, right, then left.
        if (isOnlyHorizon == false)
        {
            points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointLT, MyGame.m.cameraFollow.pointRT, point));
            points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointRB, MyGame.m.cameraFollow.pointLB, point));
        }
        points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointRT, MyGame.m.cameraFollow.pointRB, point));
        points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointLB, MyGame.m.cameraFollow.pointLT, point));
        // 最小距離與對應座標
        float minDistance = Mathf.Infinity;
        Vector2 nearestPoint = Vector2.zero;

        // 最小距離
        foreach (var checkPoint in points)
        {
            float distance = Vector2.Distance(point, checkPoint);
            // 判斷有沒有更小
            if (distance < minDistance)
            {
                minDistance = distance;
                nearestPoint = checkPoint;
                // 最小距離對應座標
            }
        }

        return nearestPoint;
    }

    /// <summary>
    /// The shortest distance from the point to the four bound edge segments. This is the same for
    /// points inside and outside the rectangle, so it does not tell which side the point is on.
    /// </summary>
    public float FindFourDirectionsNearestDis(Vector2 point)
    {
        List<Vector2> points = new List<Vector2>();
        points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointLT, MyGame.m.cameraFollow.pointRT, point));
        points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointRB, MyGame.m.cameraFollow.pointLB, point));
        points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointRT, MyGame.m.cameraFollow.pointRB, point));
        points.Add(AngleTool.ClosestPointOnLineSegment(MyGame.m.cameraFollow.pointLB, MyGame.m.cameraFollow.pointLT, point));
        // 最小距離
        float minDistance = Mathf.Infinity;
        foreach (var checkPoint in points)
        {
            float distance = Vector2.Distance(point, checkPoint);
            // 判斷有沒有更小
            if (distance < minDistance)
            {
                minDistance = distance;
            }
        }
        return minDistance;
    }


    // 镜头坐标限制
    public Vector2 FilterOutline(Vector2 inputPos, float scale = 1)
    {
        // scale multiplies each bound before clamping. Example: with scale 0.5 and a right bound
        // of 17.78, x = 12 becomes 8.89.
        return new Vector2(LimitHorizon(inputPos.x, scale), LimitVertical(inputPos.y, scale));
    }
    float LimitHorizon(float inputX, float scale = 1)
    {
        // 计算左右边界
        if (inputX > this.outsideRect.width * scale)
            inputX = this.outsideRect.width * scale;
        else if (inputX < this.outsideRect.x * scale)
            inputX = this.outsideRect.x * scale;

        return inputX;
    }
    float LimitVertical(float inputY, float scale = 1)
    {
        // 计算上下边界
        if (inputY > this.outsideRect.height * scale)
            inputY = this.outsideRect.height * scale;
        else if (inputY < this.outsideRect.y * scale)
            inputY = this.outsideRect.y * scale;

        return inputY;
    }

    // 越過镜头外框限制
    public bool CheckOverLimitOutside(Vector3 nextPos, float outsideExtend = 0)
    {
        // Reads the shared instance's bounds and ignores z. Example: with outsideExtend 1, x =
        // 18.5 is inside because 18.5 ≤ 17.78 + 1.
        Rect rect = MyGame.m.cameraFollow.outsideRect;

        // 判断角色是否超过矩形框的边界
        if (nextPos.x > rect.width + outsideExtend)
        {
            return true;
        }
        else if (nextPos.x < rect.x - outsideExtend)
        {
            return true;
        }
        else if (nextPos.y > rect.height + outsideExtend)
        {
            return true;
        }
        else if (nextPos.y < rect.y - outsideExtend)
        {
            return true;
        }
        return false;
    }

    public float GetCurrentAngle()
    {
        // Returns the damped pitch value, not the transform's actual rotation, which
        // SetCameraRotate or SetFollow can change on their own.
        return angleCurrent;
    }
}
