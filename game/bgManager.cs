[System.Serializable]
public partial class bgManager : UnityEngine.MonoBehaviour
{
    public float hvar;
    public UnityEngine.GameObject cam;
    public static bool og;
    public bgManager() {}
    public virtual void Start()
    {
        // First call comes 10 seconds after Start, then every 10 seconds.
        InvokeRepeating("asdf", 10f, 10f);
    }

    public virtual void asdf()
    {
        // Starting from 0, hvar climbs 0.5 per call to 20.5, and the next call stops the repeat.
        if (!(hvar > 20))
        {
            hvar += 0.5f;
        }
        else
        {
            CancelInvoke();
        }
    }

    public virtual void LateUpdate()
    {
        UnityEngine.Vector3 pos = transform.position;
        // Only x tracks the camera; y and z keep their own values.
        pos.x = cam.transform.position.x;
        transform.position = pos;
    }

    public virtual void Main()
    {
    }
}
