/*
 * Pans and pinch-zooms the Target map within fixed bounds, and turns taps into clicks on
 * CWFieldController colliders. Start derives the horizontal bounds from the screen's aspect ratio
 * and registers click, drag and drag-end handlers. Dragging runs through those event callbacks,
 * while Update polls touches for the two-finger pinch and, whenever the state is Idle, glides the
 * map on the speed left by the last drag. mState keeps the gestures apart: OnDrag does nothing
 * while Scaling, and gliding waits until Idle.
 */
using Common;
using Common.Base;
using Common.Event;
using GameLogic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CWTouchController : MonoBehaviour
{
    // 被拉伸的对象
    public GameObject Target;

    // 画布
    public CanvasScaler TouchCanvas;

    // 渲染使用的摄像机
    public Camera SceneCamera;

    // 上一次触摸点1
    private Vector2 mLastTouchPos1;

    // 上一次触摸点2
    private Vector2 mLastTouchPos2;

    // 编辑状态
    private SceneTouchState mState;

    // 开始点击时的对象位置
    private Vector2 mTargetStartPos;

    // 速度
    private Vector2 mSpeedVector;

    // 开始距离
    private float mStartDistance;

    // 左下角坐标
    private float MaxX = -4.595529f; //World坐标系
    private float MaxY = -4.8f;  // World坐标系
    private float MinX = -72.53989f; // World坐标系
    private float MinY = -41.28f; // World坐标系

    // 最小缩放
    public float MinScale = 0.3f;

    // 最大缩放
    public float MaxScale = 1.0f;

    // 缩放时世界位置
    private Vector2 mTargetAnchorPos;

    // 是否可点击
    public bool mShouldHandleClick = true;

    // 减速系数
    private float mDamp = 0.1f;

    // 最大速度
    private float mMaxSpeed = 5.0f;

    // 当前缩放
    private float mScale = 1.0f;

    // Use this for initialization
    void Start()
    {
        UIUtil.Init();
        // With a 16:9 screen, ratio ≈ 1.778 gives MaxX ≈ -8.533 and MinX ≈ -68.267. Whatever the
        // ratio, MinX + MaxX stays -76.8, and the lower-bound formulas below rely on that sum.
        float ratio = (float)Screen.width / (float)Screen.height;
        this.MaxX = ratio * this.MaxY;
        this.MinX = -(8.0f * 9.6f - 4.8f * ratio);

        EventTriggerManager.SetClickHandler(this.gameObject, this.OnClick);
        EventTriggerManager.SetDragHandler(this.gameObject, this.OnDrag);
        EventTriggerManager.SetEndDragHandler(this.gameObject, this.OnDragEnd);
    }

    private void OnClick(GameObject go, PointerEventData e)
    {
        // mShouldHandleClick is cleared once a drag moves over 2 pixels or a pinch scales, and
        // set again when the drag or the pinch ends.
        if (!this.mShouldHandleClick)
        {
            return;
        }

        // A zero direction makes the cast test only the point under the pointer, so it can hit
        // only a collider at that spot.
        RaycastHit2D h = Physics2D.Raycast(SceneCamera.ScreenToWorldPoint(e.position), Vector2.zero);
        if (h.collider != null)
        {
            CWFieldController ctrl = h.collider.GetComponent<CWFieldController>();
            if (ctrl != null)
            {
                ctrl.OnClick();
            }
        }
    }

    private void OnDragEnd(GameObject go, PointerEventData e)
    {
        if (this.mState == SceneTouchState.Draging)
        {
            this.mState = SceneTouchState.Idle;
            // Clicks are enabled again when a drag ends. mSpeedVector is kept, so Update goes on
            // gliding the map.
            this.mShouldHandleClick = true;
        }
    }

    // 拖动处理
    private void OnDrag(GameObject go, PointerEventData e)
    {
        if (this.mState == SceneTouchState.Scaling)
        {
            return;
        }

        // The first drag event only records the start pointer and Target positions and stops any
        // glide; movement begins with the next event.
        if (this.mState != SceneTouchState.Draging)
        {
            this.mState = SceneTouchState.Draging;
            this.mLastTouchPos1 = e.position;
            this.mTargetStartPos.x = this.Target.transform.localPosition.x;
            this.mTargetStartPos.y = this.Target.transform.localPosition.y;
            this.mSpeedVector = Vector2.zero;
        }
        else
        {
            Vector2 touchPos1 = e.position;
            // mLastTouchPos1 is set only when the drag starts, so dir is the total offset from
            // that point, and the 2-pixel test is measured from the start rather than from the
            // last event.
            Vector2 dir = touchPos1 - this.mLastTouchPos1;
            if (dir.magnitude > 2.0f)
            {
                this.mShouldHandleClick = false;
                Vector2 targetPos = this.mTargetStartPos + Util.ScreenToWorld(dir, this.SceneCamera);
                if (targetPos.x > this.MaxX)
                {
                    targetPos.x = this.MaxX;
                }
                if (targetPos.y > this.MaxY)
                {
                    targetPos.y = this.MaxY;
                }

                // The lower bound depends on zoom: tx = -76.8 * scale - MaxX. At scale 1 it equals
                // MinX, and with MaxX ≈ -8.533 at scale 0.5 it is about -29.87. Likewise, ty
                // equals MinY (-41.28) at scale 1 and is -18.24 at scale 0.5.
                float tx = (MinX + MaxX) * this.Target.transform.localScale.x - MaxX;
                if (targetPos.x < tx)
                {
                    targetPos.x = tx;
                }

                float ty = (MinY + MaxY) * this.Target.transform.localScale.y - MaxY;
                if (targetPos.y < ty)
                {
                    targetPos.y = ty;
                }

                Vector2 current;
                current.x = this.Target.transform.localPosition.x;
                current.y = this.Target.transform.localPosition.y;
                this.Target.transform.localPosition = new Vector3(targetPos.x, targetPos.y, this.Target.transform.localPosition.z);
                // Speed is this frame's step divided by deltaTime, capped at mMaxSpeed (5); Update
                // glides on it once the drag ends.
                this.mSpeedVector = (targetPos - current) / Time.deltaTime;
                if (this.mSpeedVector.magnitude > mMaxSpeed)
                {
                    this.mSpeedVector = this.mSpeedVector.normalized * this.mMaxSpeed;
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Util.IsTouchDevice())
        {
            if (Input.touchCount > 1)
            {
                // 两点触摸
                if (this.mState != SceneTouchState.Scaling)
                {
                    this.mState = SceneTouchState.Scaling;
                    this.mLastTouchPos1 = Input.GetTouch(0).position;
                    this.mLastTouchPos2 = Input.GetTouch(1).position;
                    this.mScale = this.Target.transform.localScale.x;
                    this.mStartDistance = Vector2.Distance(this.mLastTouchPos1, this.mLastTouchPos2);
                    this.mTargetStartPos.x = this.Target.transform.localPosition.x;
                    this.mTargetStartPos.y = this.Target.transform.localPosition.y;
                    // The world point under the midpoint of the two fingers is stored relative to
                    // Target and divided by the starting scale, so it can be rescaled on later
                    // frames.
                    Vector2 centerPos = Util.ScreenToWorldForPos((this.mLastTouchPos1 + this.mLastTouchPos2) * 0.5f, this.SceneCamera);
                    Vector2 toTargetOldPos = centerPos - this.mTargetStartPos;
                    this.mTargetAnchorPos = toTargetOldPos / this.mScale;
                }
                else
                {
                    this.mShouldHandleClick = false;
                    Vector2 touchPos0 = Input.GetTouch(0).position;
                    Vector2 touchPos1 = Input.GetTouch(1).position;
                    float distance = Vector2.Distance(touchPos0, touchPos1);
                    // Scale follows the finger spread. Starting at 0.8 with fingers 200 pixels
                    // apart, spreading them to 250 gives 0.8 * 250 / 200 = 1.0; the result is then
                    // held within MinScale and MaxScale.
                    float scale = this.mScale * distance / this.mStartDistance;
                    if (scale > MaxScale)
                    {
                        scale = MaxScale;
                    }

                    if (scale < MinScale)
                    {
                        scale = MinScale;
                    }

                    Vector2 newTargetAnchorPos = this.mTargetAnchorPos * scale;
                    Vector2 centerPos = Util.ScreenToWorldForPos((touchPos0 + touchPos1) * 0.5f, this.SceneCamera);
                    // Placing Target so that the rescaled anchor sits under the current midpoint
                    // keeps the pinched spot under the fingers.
                    Vector2 newTargetPos = centerPos - newTargetAnchorPos;
                    bool clamp = false;
                    if (newTargetPos.x > this.MaxX)
                    {
                        clamp = true;
                    }

                    if (newTargetPos.y > this.MaxY)
                    {
                        clamp = true;
                    }

                    float tx = (MinX + MaxX) * scale - MaxX;
                    if (newTargetPos.x < tx)
                    {
                        clamp = true;
                    }

                    float ty = (MinY + MaxY) * scale - MaxY;
                    if (newTargetPos.y < ty)
                    {
                        clamp = true;
                    }

                    // If any bound would be crossed, neither scale nor position changes this
                    // frame. Nothing is clamped; the pinch simply stalls until the fingers move
                    // back.
                    if (!clamp)
                    {
                        this.Target.transform.localScale = new Vector3(scale, scale, this.Target.transform.localScale.z);
                        this.Target.transform.localPosition = new Vector3(newTargetPos.x, newTargetPos.y, this.Target.transform.localPosition.z);
                    }
                }
            }
            else if (this.mState == SceneTouchState.Scaling)
            {
                // 不再两点触摸
                this.mState = SceneTouchState.Idle;
                // Only a pinch is ended here, and clicks are re-enabled; a drag is ended by
                // OnDragEnd.
                this.mShouldHandleClick = true;
            }
        }

        // 惯性移动
        if (this.mState == SceneTouchState.Idle &&
            this.mSpeedVector.magnitude > 0.01)
        {
            // Gliding runs only when Idle with speed above 0.01. Each step is speed times
            // deltaTime, bounded the same way as a drag.
            Vector2 curSpd = this.mSpeedVector * Time.deltaTime;
            Vector2 targetPos;
            targetPos.x = this.Target.transform.localPosition.x + curSpd.x;
            targetPos.y = this.Target.transform.localPosition.y + curSpd.y;

            if (targetPos.x > this.MaxX)
            {
                targetPos.x = this.MaxX;
            }
            if (targetPos.y > this.MaxY)
            {
                targetPos.y = this.MaxY;
            }

            float tx = (MinX + MaxX) * this.Target.transform.localScale.x - MaxX;
            if (targetPos.x < tx)
            {
                targetPos.x = tx;
            }

            float ty = (MinY + MaxY) * this.Target.transform.localScale.y - MaxY;
            if (targetPos.y < ty)
            {
                targetPos.y = ty;
            }

            this.Target.transform.localPosition = new Vector3(targetPos.x, targetPos.y, this.Target.transform.localPosition.z);
            // Speed loses mDamp (0.1) on every Update, not per second. From the cap of 5 it lasts
            // about 50 frames, and it is set to zero once subtracting 0.1 would overshoot.
            Vector2 dampSpeed = this.mSpeedVector.normalized * this.mDamp;
            if (dampSpeed.magnitude >= this.mSpeedVector.magnitude)
            {
                this.mSpeedVector = Vector2.zero;
            }
            else
            {
                this.mSpeedVector -= dampSpeed;
            }
        }
    }
}
