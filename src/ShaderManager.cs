using UnityEngine;

// A soldier's shader switch; the stand-in engine draws nothing, so the switch is kept as state.
public class ShaderManager : MonoBehaviour {
    public enum SHADERTYPE {
        RIM = 0
    }
    public bool m_bRim;
    public void AAAAAAAAAAAAAAAAAAAAtj(SHADERTYPE type, bool on) {
        if (type == SHADERTYPE.RIM) {
            m_bRim = on;
        }
    }
}
