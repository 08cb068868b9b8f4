using UnityEngine;

/// <summary>
/// Block that Curve pools and scatters around each sector. In a moving sector it drifts back and
/// forth along one axis, as Target does, and stops while the freeze bonus runs.
/// </summary>
public class Cube : MonoBehaviour, ObjectSpawner<Cube>.ISpawnable {
    private bool _Deleted = true;
    public Vector3 position;
    public Vector3 scale;
    public Quaternion rotation;

    private Vector3 positionMoving1;
    private Vector3 positionMoving2;

    private bool _Visible;
    private bool willnotmove = false;

    private Vector3 direction;
    private float startTime = 0f;
    private float moveDuration = 2f;

    private bool isMoving = false;
    private Vector3 positionDepart;

    public bool Deleted
    {
        set
        {
            _Deleted = value;
            Visible = !_Deleted;
        }

        get
        {
            return _Deleted;
        }
    }

    public bool Visible
    {
        set
        {
            if (_Visible != value)
            {
                _Visible = value;
                gameObject.SetActive(_Visible);
            }
        }

        get
        {
            return _Visible;
        }
    }

    /// <summary>
    /// Picks the axis: 0, 1 and 2 move along x, y and z by half the scale on each side; 3 never
    /// moves.
    /// </summary>
    public void Init()
    {
        int axis = Random.Range(0, 4);
        willnotmove = axis == 3;
        if (willnotmove)
            return;

        Vector3 modif = Vector3.zero;
        modif[axis] = scale[axis] * 0.5f;
        positionMoving1 = position + modif;
        positionMoving2 = position - modif;
    }

    /// <summary>
    /// Must run after Init. The first leg goes from the centre to a randomly chosen endpoint.
    /// </summary>
    public void StartMoving()
    {
        direction = (Random.Range(0, 2) == 0 ? positionMoving1 : positionMoving2) - position;
        startTime = Time.time;
        positionDepart = position;
        isMoving = true;
    }

    public void StopMoving()
    {
        isMoving = false;
    }

    private void Update()
    {
        if (!isMoving || willnotmove)
            return;

        // While frozen the leg start moves on by the frame's time, so the block resumes where it stopped.
        if (ValuesManager.Instance.freezeBonusActivated)
        {
            startTime += Time.deltaTime;
            return;
        }

        float speedMalusMilti = 1f;
        if (ValuesManager.Instance.speedItemMalusActivated)
        {
            speedMalusMilti = ValuesManager.Instance.SpeedItemMalusMultiplicator;
        }

        float s = Mathf.Clamp01((Time.time - startTime) / (moveDuration / speedMalusMilti));
        Vector3 actualPosition = positionDepart + (s * direction);
        transform.localPosition = actualPosition;

        // At the end of a leg the block turns back towards the other endpoint.
        if (s >= 1.0f)
        {
            direction = (actualPosition == positionMoving1 ? positionMoving2 : positionMoving1) - actualPosition;
            startTime = Time.time;
            positionDepart = actualPosition;
        }
    }
}
