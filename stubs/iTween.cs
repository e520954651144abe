// A small working replacement for the iTween tweening library, as far as the game calls it:
// Hash, EaseType.linear and LookTo, which turns an object about y until it faces "looktarget",
// linearly over "time" seconds, through the stand-in's frame loop.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private Vector3 m_target;
    private float m_duration;
    private float m_elapsed;
    private float m_startYaw;
    private float m_turn;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void LookTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_target = (Vector3)args["looktarget"];
        tween.m_duration = args.ContainsKey("time") ? (float)args["time"] : 1f;
    }

    private void Start()
    {
        Vector3 toTarget = m_target - transform.position;
        m_startYaw = transform.rotation.eulerAngles.y;
        if (toTarget.x != 0f || toTarget.z != 0f)
        {
            m_turn = Mathf.DeltaAngle(m_startYaw, Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg);
        }
    }

    private void Update()
    {
        m_elapsed += Time.deltaTime;
        float t = m_duration > 0f ? Mathf.Clamp(m_elapsed / m_duration, 0f, 1f) : 1f;
        transform.rotation = Quaternion.Euler(0f, m_startYaw + m_turn * t, 0f);
        if (t >= 1f)
        {
            Destroy(this);
        }
    }
}
