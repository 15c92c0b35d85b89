using UnityEngine;

// A soldier's shader switch; the stand-in engine draws nothing, so the switch changes nothing.
public class ShaderManager : MonoBehaviour {
    public enum SHADERTYPE {
        RIM = 0
    }
    public void SetShader(SHADERTYPE type, bool on) {
    }
}
