// Stands in for the network library's view and RPC call: one process, so "All" runs here and "Others" is only recorded.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others }

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute { }

public class PhotonView : MonoBehaviour {
    // A call sent to the other players; Deliver runs it on the view with the sender's id, as their copies would.
    public class SentCall {
        public int viewID;
        public string method;
        public object[] args;
        public void Deliver() { PhotonView.Find(viewID).RunRPC(method, args); }
    }
    public static List<SentCall> Sent = new List<SentCall>();

    public int viewID;
    public bool isMine;

    public static PhotonView Find(int viewID) {
        return System.Array.Find(FindObjectsOfType<PhotonView>(), v => v.viewID == viewID);
    }

    public void RPC(string method, PhotonTargets target, params object[] args) {
        if (target == PhotonTargets.All) {
            RunRPC(method, args);
        } else {
            Sent.Add(new SentCall { viewID = viewID, method = method, args = args });
        }
    }

    // Invokes the [PunRPC] method of that name on this object's components.
    public void RunRPC(string method, object[] args) {
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.IsDefined(typeof(PunRPC), true)) {
                m.Invoke(b, args);
            }
        }
    }
}
