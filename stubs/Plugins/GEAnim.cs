// Stand-in for the GUI animator (GEAnim): slides a UI element in from below the screen and out again, or scales it in and out.
using UnityEngine;

public class GEAnim : MonoBehaviour
{
    [System.Serializable]
    public class Timing
    {
        public float Time;
        public float Delay;
    }

    public Timing m_MoveIn = new Timing();
    public Timing m_MoveOut = new Timing();
    public Timing m_ScaleIn = new Timing();
    public Timing m_ScaleOut = new Timing();

    // The element's own place and scale, remembered the first time they are needed.
    private bool remembered;
    private Vector2 place;
    private Vector3 scale;

    // The running animation: position or scale, from one value to another.
    private bool running;
    private bool scaling;
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float delay;
    private float elapsed;

    void Awake()
    {
        Remember();
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = duration > 0f ? (elapsed - delay) / duration : 1f;
        if (t >= 1f)
        {
            t = 1f;
            running = false;
        }
        Apply(from + (to - from) * t);
    }

    public void MoveIn()
    {
        Remember();
        Vector3 below = new Vector3(place.x, place.y - Screen.height, 0f);
        Begin(false, below, new Vector3(place.x, place.y, 0f), m_MoveIn);
    }

    public void MoveOut()
    {
        Remember();
        RectTransform rect = Rect();
        Vector3 start = rect != null ? new Vector3(rect.anchoredPosition.x, rect.anchoredPosition.y, 0f) : new Vector3(place.x, place.y, 0f);
        Begin(false, start, new Vector3(place.x, place.y - Screen.height, 0f), m_MoveOut);
    }

    public void Anim_In_Scale()
    {
        Remember();
        Begin(true, new Vector3(0f, 0f, 0f), scale, m_ScaleIn);
    }

    public void Anim_Out_Scale()
    {
        Remember();
        Begin(true, transform.localScale, new Vector3(0f, 0f, 0f), m_ScaleOut);
    }

    public void Reset()
    {
        Remember();
        running = false;
        RectTransform rect = Rect();
        if (rect != null)
        {
            rect.anchoredPosition = place;
        }
        transform.localScale = scale;
    }

    private void Remember()
    {
        if (remembered)
        {
            return;
        }
        remembered = true;
        RectTransform rect = Rect();
        if (rect != null)
        {
            place = rect.anchoredPosition;
        }
        scale = transform.localScale;
    }

    // The element is put at the start at once, so it waits there during the delay.
    private void Begin(bool isScale, Vector3 start, Vector3 end, Timing timing)
    {
        scaling = isScale;
        from = start;
        to = end;
        duration = timing.Time;
        delay = timing.Delay;
        elapsed = 0f;
        running = true;
        Apply(start);
    }

    private void Apply(Vector3 value)
    {
        if (scaling)
        {
            transform.localScale = value;
            return;
        }
        RectTransform rect = Rect();
        if (rect != null)
        {
            rect.anchoredPosition = new Vector2(value.x, value.y);
        }
    }

    private RectTransform Rect()
    {
        RectTransform rect = transform as RectTransform;
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }
        return rect;
    }
}
