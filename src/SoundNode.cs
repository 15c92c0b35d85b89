using UnityEngine;

// A soldier's sounds: the AudioSources on it and its children, by index.
public class SoundNode : MonoBehaviour {
    private AudioSource[] m_listSound;
    void Awake() {
        m_listSound = GetComponentsInChildren<AudioSource>();
    }
    public void PlaySound(int i) {
        if (i < m_listSound.Length) {
            m_listSound[i].Play();
        }
    }
    public void StopSound(int i) {
        if (i < m_listSound.Length) {
            m_listSound[i].Stop();
        }
    }
}
