/*
 * Drives the game camera from LateUpdate, which yields to any running cutscene or spline
 * coroutine. Otherwise it either eases toward a target set by StartCameraLerp or handles player
 * zoom, drag-scroll and coasting. Each of these updates only a look point and a zoom coefficient,
 * which are combined with the camera's starting position, a tilt offset and the shake offset into
 * the final pose. A static instance set in Awake lets other code start lerps, shakes, the victory
 * spline and cutscenes, and ask IsWorldClickAllowed whether the camera is settled enough for a
 * world click.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;


public class GameCameraController : MonoBehaviour
{
    #region Internal Classes

    /// <summary>
    /// One camera segment: position and look target each move linearly from start to end over
    /// m_Time seconds.
    /// </summary>
    public class CutsceneData
    {
        public Vector3 m_PosStart;
        public Vector3 m_TargetStart;
        public Vector3 m_PosEnd;
        public Vector3 m_TargetEnd;
        public float m_Time;

        public CutsceneData(Vector3 posStart, Vector3 targetStart, Vector3 posEnd, Vector3 targetEnd, float time)
        {
            m_PosStart = posStart;
            m_TargetStart = targetStart;
            m_PosEnd = posEnd;
            m_TargetEnd = targetEnd;
            m_Time = time;
        }
    }

    #endregion

    protected const float ZOOM_LERP_TIME = 0.3f;

    protected const float ZOOM_SPEED = 1.4f;

    protected const float INTRO_TIME = 2.5f;

    protected const float VICTORY_TIME = 9f;

    protected const float VICTORY_LERP_TIME = 4f;

    protected static GameCameraController m_Instance = null;

    public float m_ZoomCoefMin = .35f;

    public float m_ZoomCoefMax = 2f;

    public Spline m_IntroSpline;

    public Spline m_VictorySpline;

    public Camera m_EMPCamera;

    protected Camera m_Camera;

    /// <summary>
    /// At 1 the camera sits at its starting offset from the look point; smaller values pull it
    /// closer and toward the tilt offset. Player zoom keeps it within m_ZoomCoefMin to
    /// m_ZoomCoefMax.
    /// </summary>
    protected float m_ZoomCoef = 1.0f;

    protected float m_ZoomLerpStartCoef = 1.0f;

    protected float m_ZoomLerpEndCoef = 1.0f;

    protected float m_ZoomLerpTimer;

    protected Vector3 m_CamLookPos = Vector3.zero;

    protected Vector3 m_CamZoomOffsetMax = Vector3.zero;

    /// <summary>
    /// Weighted by one minus the zoom coefficient, so it adds nothing at 1 and shifts the camera
    /// further along -Y as it zooms in.
    /// </summary>
    protected Vector3 m_TiltOffset = new Vector3(0, -10f, 0f);

    protected Vector2 m_DragVel = Vector2.zero;

    protected Vector3 m_DragLastTouchPos = Vector3.zero;

    protected float m_DragVelDamp = 0.05f;

    protected bool m_WorldTouchDisabled;

    protected bool m_DragScrollEnabled;

    /// <summary>
    /// Screen position where a press began; Vector3.zero means no press is waiting to pass the dead
    /// zone.
    /// </summary>
    protected Vector3 m_DragDeadZoneStart;

    protected Vector3 m_DragScrollStart;

    protected Vector3 m_DragInitialPos;

    protected Vector2 m_DragScrollScale;

    protected Vector3 m_CamLerpPosStart = Vector3.zero;

    protected Vector3 m_CamLerpPosEnd = Vector3.zero;

    protected float m_CamLerpZoomStart = 1;

    protected float m_CamLerpZoomEnd = 1;

    protected float m_CamLerpTime = GlobalDefines.CAMERA_LERP_TIME;

    /// <summary>
    /// Starts equal to the duration, so no lerp runs until StartCameraLerp resets it to 0.
    /// </summary>
    protected float m_CamLerpTimer = GlobalDefines.CAMERA_LERP_TIME;

    protected Vector3 m_ShakeOffset = Vector3.zero;

    protected Coroutine m_SplineCoroutine;

    protected Coroutine m_CutsceneCoroutine;

    #region Private

    private void Awake()
    {
        m_Instance = this;

        if(m_EMPCamera) {m_EMPCamera.gameObject.SetActive(false);}
    }


    private void Start()
    {
        m_Camera = GetComponent<Camera>();
        m_CamZoomOffsetMax = transform.position;                 //! original z value is max zoom

        // While this coroutine is set, LateUpdate skips manual control; SplineLerp clears it when
        // the intro ends.
        m_SplineCoroutine = StartCoroutine(SplineLerp(m_IntroSpline, INTRO_TIME));
    }


    private void LateUpdate()
    {
        // Runs before the early returns so input smoothing advances even during cutscenes.
        InputManager.UpdateInputSmoothing();

        //! If cutscene/intro/outro is running - leave manual camera commands
        if(m_CutsceneCoroutine != null) {return;}
        if(m_SplineCoroutine != null) {return;}

        if(!IsCameraLerpInProgress())
        {
            //! Zoom
            float zoom_delta = InputManager.GetZoomDelta();
            if(zoom_delta != 0 && !LevelManager.IsGamePaused())
            {
                GameUIManager.TurnOffAllDynamicUI();

                // Restarts the ease from the value reached so far instead of snapping. A
                // coefficient of 1 with a zoom delta of 0.5 gives an end of 1 - 0.7 = 0.3, clamped
                // to 0.35.
                m_ZoomLerpStartCoef = Mathf.Lerp(m_ZoomLerpStartCoef, m_ZoomLerpEndCoef, m_ZoomLerpTimer / ZOOM_LERP_TIME);
                m_ZoomLerpTimer = 0;
                m_ZoomLerpEndCoef = Mathf.Clamp(m_ZoomCoef - zoom_delta * ZOOM_SPEED, m_ZoomCoefMin, m_ZoomCoefMax);
            }

            if(m_ZoomLerpTimer < ZOOM_LERP_TIME)
            {
                m_ZoomLerpTimer += Time.unscaledDeltaTime;
                // Clamped so the lerp lands exactly on the end value. IsWorldClickAllowed compares
                // this timer to ZOOM_LERP_TIME with ==.
                if(m_ZoomLerpTimer >= ZOOM_LERP_TIME) {m_ZoomLerpTimer = ZOOM_LERP_TIME;}

                m_ZoomCoef = Mathf.Lerp(m_ZoomLerpStartCoef, m_ZoomLerpEndCoef, m_ZoomLerpTimer / ZOOM_LERP_TIME);
            }


            //! Scroll
            if(InputManager.GetPrimaryPointerPressed() && EventSystem.current.currentSelectedGameObject == null && !LevelManager.IsGamePaused())
            {
                m_DragDeadZoneStart = InputManager.GetPrimaryPointerPosition();
                m_WorldTouchDisabled = false;
            }

            if(InputManager.GetPrimaryPointerReleased()) {m_DragDeadZoneStart = Vector3.zero;}

            if(m_DragDeadZoneStart != Vector3.zero && InputManager.GetPrimaryPointerIsDown())
            {
                Vector3 pos = InputManager.GetPrimaryPointerPosition();
                // Squared threshold: the pointer must travel more than Screen.width times the
                // dead-zone fraction before a drag starts, and shorter moves stay clicks.
                float drag_dist = Screen.width * Screen.width * GlobalDefines.CONTROLS_MOBILE_TOUCH_SCROLL_DEADZONE * GlobalDefines.CONTROLS_MOBILE_TOUCH_SCROLL_DEADZONE;
                if((pos - m_DragDeadZoneStart).sqrMagnitude > drag_dist)
                {
                    m_DragDeadZoneStart = Vector3.zero;

                    m_DragScrollStart = InputManager.GetPrimaryPointerPosition();
                    m_DragInitialPos = m_CamLookPos;

                    m_DragVel = Vector2.zero;

                    m_DragScrollEnabled = true;

                    // The world distance covered by a 10-pixel screen step, times -0.1, gives
                    // world units per pixel, with the sign inverted so the look point moves
                    // opposite to the pointer.
                    Vector3 a = Utils.ScreenPosToWorldPos(new Vector2(Screen.width / 2, Screen.height / 2));
                    Vector3 b = Utils.ScreenPosToWorldPos(new Vector2(Screen.width / 2 + 10, Screen.height / 2 + 10));
                    m_DragScrollScale.Set((b.x - a.x) * -0.1f, (b.y - a.y) * -0.1f);

                    GameUIManager.TurnOffAllDynamicUI();

                    // Stays set until the next press, so IsWorldClickAllowed rejects the release
                    // that ends this drag.
                    m_WorldTouchDisabled = true;
                }
            }

            if(!InputManager.GetPrimaryPointerIsDown()) {m_DragScrollEnabled = false;}

            if(m_DragScrollEnabled)
            {
                Vector3 delta_pos = new Vector3((InputManager.GetPrimaryPointerPosition().x - m_DragScrollStart.x) * m_DragScrollScale.x,
                                                (InputManager.GetPrimaryPointerPosition().y - m_DragScrollStart.y) * m_DragScrollScale.y);

                Vector2 prev_pos = new Vector2(m_CamLookPos.x, m_CamLookPos.y);
                // Position comes from the total pointer offset since the drag began, not from
                // summed per-frame steps; the per-frame change is kept as velocity for coasting.
                m_CamLookPos = m_DragInitialPos + delta_pos;
                Vector2 cur_pos = new Vector2(m_CamLookPos.x, m_CamLookPos.y);
                m_DragVel = (cur_pos - prev_pos) / Time.unscaledDeltaTime;
            }
            else if(m_DragVel != Vector2.zero)
            {
                Vector2 currentVelocity = Vector2.zero;
                // A fresh zero currentVelocity each frame makes SmoothDamp a plain per-frame
                // decay. Below a speed of 0.1 the coast stops, which lets IsWorldClickAllowed
                // return true.
                m_DragVel = Vector2.SmoothDamp(m_DragVel, Vector2.zero, ref currentVelocity, m_DragVelDamp, Mathf.Infinity, Time.unscaledDeltaTime);

                if(m_DragVel.sqrMagnitude < 0.01f) {m_DragVel = Vector2.zero;}

                Vector3 coast_pos = new Vector3(m_CamLookPos.x + m_DragVel.x * Time.unscaledDeltaTime,
                                                m_CamLookPos.y + m_DragVel.y * Time.unscaledDeltaTime,
                                                m_CamLookPos.z);

                m_CamLookPos = coast_pos;
            }
        }
        else
        {
            // Clamped so SmoothStep ends exactly at 1 and the equality check below fires on the
            // finishing frame.
            m_CamLerpTimer += Time.unscaledDeltaTime;
            if(m_CamLerpTimer >= m_CamLerpTime) {m_CamLerpTimer = m_CamLerpTime;}

            float coef = Mathf.SmoothStep(0, 1, m_CamLerpTimer / m_CamLerpTime);
            m_CamLookPos = Vector3.Lerp(m_CamLerpPosStart, m_CamLerpPosEnd, coef);
            m_ZoomCoef = Mathf.Lerp(m_CamLerpZoomStart, m_CamLerpZoomEnd, coef);

            if(m_CamLerpTimer == m_CamLerpTime)
            {
                m_DragVel = new Vector2(0, 0);
                m_DragScrollEnabled = false;
                // Syncing both zoom ends to the lerp's result keeps the player-zoom easing from
                // pulling the coefficient back to its old target.
                m_ZoomLerpStartCoef = m_ZoomLerpEndCoef = m_ZoomCoef;
            }
        }

        // At coefficient 1 the camera sits at the look point plus its starting position; 0.35
        // gives look point + 0.35 × start + 0.65 × (0, -10, 0). Shake shifts both the camera and
        // its aim point, so the view jitters without turning.
        transform.position = m_CamLookPos + m_ZoomCoef * m_CamZoomOffsetMax + (1f - m_ZoomCoef) * m_TiltOffset + m_ShakeOffset;
        transform.LookAt(m_CamLookPos + m_ShakeOffset);
    }


    protected bool IsCameraLerpInProgress()
    {
        return m_CamLerpTimer < m_CamLerpTime;
    }


    private IEnumerator Shake(float duration, float magnitude)
    {
        float elapsed = 0f;

        // Uses real time, so the shake keeps its pace when the game is paused or time-scaled.
        float timeAtLastFrame = Time.realtimeSinceStartup;
        while(elapsed < duration)
        {
            elapsed += Time.realtimeSinceStartup - timeAtLastFrame;
            timeAtLastFrame = Time.realtimeSinceStartup;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(2f * percentComplete - 1f, 0f, 1f);             // full power for the first half, then ramp down to zero by the end

            float x = Random.value * 2f - 1f;
            float y = Random.value * 2f - 1f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // Every running shake writes this one offset, and the end of each one resets it to
            // zero.
            m_ShakeOffset = new Vector3(x, y, 0f);

            yield return null;
        }

        m_ShakeOffset = Vector3.zero;
    }


    private IEnumerator SplineLerp(Spline spline, float time, float lerpTime = 0, bool cancelCoroutineOnFinish = true)
    {
        if(spline != null)
        {
            float t = 0;
            float lerpt = lerpTime;
            Transform myTransform = transform;
            Vector3 startPos = myTransform.position;
            Quaternion startRot = myTransform.rotation;

            while(t <= time)
            {
                t += Time.deltaTime;
                lerpt -= Time.deltaTime;

                // Blend weight toward the starting pose: about 1 on the first frame, falling to 0
                // after lerpTime seconds, so the camera eases onto the spline; with lerpTime 0 it
                // starts on the spline.
                float smoothLerpCoef = lerpTime <= 0 ? 0 : Mathf.SmoothStep(0f, 1f, Mathf.Clamp01(lerpt / lerpTime));
                float smoothSplineCoef = Mathf.SmoothStep(0f, 1f, t / time);
                Vector3 splinePos = spline.GetPositionOnSpline(smoothSplineCoef);

                myTransform.position = splinePos + (startPos - splinePos) * smoothLerpCoef;

                // Aims at the world origin with -Z as up, and takes the rotation from the spline
                // point even while the blended position is used.
                Vector3 lookDir = Vector3.zero - splinePos;
                Quaternion splineRot = Quaternion.LookRotation(lookDir, new Vector3(0, 0, -1f));
                myTransform.rotation = Quaternion.Lerp(splineRot, startRot, smoothLerpCoef);

                yield return null;
            }
        }

        // The victory spline passes false, leaving m_SplineCoroutine set so LateUpdate keeps
        // skipping manual control and the camera holds its last pose.
        if(cancelCoroutineOnFinish) {m_SplineCoroutine = null;}
    }


    private IEnumerator RunCutscene(CutsceneData[] csData)
    {
        // Segments play in order, each waiting for the previous one to finish.
        foreach(CutsceneData data in csData)
            {yield return StartCoroutine(CutsceneCam(data));}

        m_CutsceneCoroutine = null;
    }


    private IEnumerator CutsceneCam(CutsceneData csData)
    {
        Transform myTransform = transform;
        float t = 0;
        while(t < csData.m_Time)
        {
            float coef = t / csData.m_Time;
            Vector3 pos = Vector3.Lerp(csData.m_PosStart, csData.m_PosEnd, coef);
            Vector3 target = Vector3.Lerp(csData.m_TargetStart, csData.m_TargetEnd, coef);

            Vector3 lookDir = target - pos;
            Quaternion lookRot = Quaternion.LookRotation(lookDir, new Vector3(0, 0, -1f));

            myTransform.position = pos;
            myTransform.rotation = lookRot;

            yield return null;
            t += Time.deltaTime;
        }
    }
    #endregion

    #region Public

    public static bool IsWorldClickAllowed()
    {
        if(m_Instance)
        {
            // True only when no drag has disabled world touches, coasting has stopped, zoom easing
            // has settled and no camera lerp is running.
            return !m_Instance.m_WorldTouchDisabled && m_Instance.m_DragVel == Vector2.zero && m_Instance.m_ZoomLerpTimer == ZOOM_LERP_TIME && 
                   !m_Instance.IsCameraLerpInProgress();
        }

        return false;
    }


    public static void StartCameraLerp(Vector3 pos, float zoom)
    {
        if(m_Instance)
        {
            // Starts from the current look point and zoom; resetting the timer switches LateUpdate
            // to the lerp branch, which overrides player input until it ends.
            m_Instance.m_CamLerpPosStart = m_Instance.m_CamLookPos;
            m_Instance.m_CamLerpPosEnd = pos;

            m_Instance.m_CamLerpZoomStart = m_Instance.m_ZoomCoef;
            m_Instance.m_CamLerpZoomEnd = zoom;

            m_Instance.m_CamLerpTimer = 0;
        }
    }


    public static void StartCameraLerp(GameObject obj, float zoom)
    {
        if(obj != null)
        {
            StartCameraLerp(obj.transform.position, zoom);
        }
    }


    public static void StartCameraShake(float time, float magnitude)
    {
         // Needs an instance set by Awake, as do the static methods below.
         m_Instance.StartCoroutine(m_Instance.Shake(time, magnitude));
   }


    public static void StartCameraVictorySpline()
    {
        m_Instance.m_SplineCoroutine = m_Instance.StartCoroutine(m_Instance.SplineLerp(m_Instance.m_VictorySpline, VICTORY_TIME, VICTORY_LERP_TIME, false));
    }


    public static void StartCutsceneCam(CutsceneData[] csData)
    {
        m_Instance.m_CutsceneCoroutine = m_Instance.StartCoroutine(m_Instance.RunCutscene(csData));
    }


    public static void LerpToStation()
    {
        if(m_Instance.m_CutsceneCoroutine == null && m_Instance.m_SplineCoroutine == null && !m_Instance.IsCameraLerpInProgress())
        {
            // Eases to the world origin at zoom 0.8 only when no cutscene, spline or lerp is
            // running; otherwise the call does nothing.
            StartCameraLerp(Vector3.zero, 0.8f);
        }
    }

    public Camera GetEMPCam()
    {
        return m_EMPCamera;
    }

    #endregion 
}
