/*
 * Each LateUpdate places the camera at the target's position plus an offset, pulled back along the
 * camera's own forward by a kick amount. While shake time remains it adds random x/y jitter. Shake
 * replaces any running shake, while Kick adds to the current kick. Nothing moves until SetTarget
 * is given a transform.
 */
using UnityEngine;

// The level camera: follows its focus at an offset, with shake and kick.
public class CameraManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it holds the last camera manager to wake.
    /// </summary>
    public static CameraManager instance;
    public Transform m_target;
    public Vector3 m_vOffset = new Vector3(0f, 2f, -3f);
    private float m_fShakeTime;
    private float m_fShakeAmount;
    private float m_fKick;
    void Awake() {
        instance = this;
    }
    // back to the level's start offset
    public void Reset() {
        m_vOffset = LevelManager.Instance.GetCameraStartOffset();
        m_fShakeTime = 0f;
        m_fKick = 0f;
    }
    public void SetTarget(Transform t) {
        m_target = t;
    }
    public void Shake(float time, float amount) {
        m_fShakeTime = time;
        m_fShakeAmount = amount;
    }
    public void Kick(float power) {
        m_fKick += power * 0.01f;
    }
    void LateUpdate() {
        if (m_target == null) {
            return;
        }
        // The kick pushes the camera back along its facing, so a larger kick moves it further from
        // the target.
        Vector3 pos = m_target.position + m_vOffset - base.transform.forward * m_fKick;
        if (m_fShakeTime > 0f) {
            m_fShakeTime -= Time.deltaTime;
            // Jitter is only in world x and y; depth is never shaken.
            pos += new Vector3(Random.Range(-m_fShakeAmount, m_fShakeAmount), Random.Range(-m_fShakeAmount, m_fShakeAmount), 0f);
        }
        // The kick decays at 5 units per second. For example, Kick(20) adds 0.2, which is gone
        // after 0.04 s.
        m_fKick = Mathf.MoveTowards(m_fKick, 0f, Time.deltaTime * 5f);
        base.transform.position = pos;
    }
}
