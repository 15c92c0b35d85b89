using System.Collections.Generic;
using UnityEngine;

// The level's soldiers: the scene's PlayerNodes, their sides and scores from hits.
public class PlayerManager : MonoBehaviour {
    public static PlayerManager inst;
    private Dictionary<int, ScoreCounter> m_dicCounter = new Dictionary<int, ScoreCounter>();
    void Awake() {
        inst = this;
    }
    // the user's soldier
    public PlayerNode GetUserPlayer() {
        foreach (PlayerNode p in FindObjectsOfType<PlayerNode>()) {
            if (p.m_bUser) {
                return p;
            }
        }
        return null;
    }
    // nearest other living soldier within dist
    public PlayerNode FindNearestPlayer(PlayerNode self, float dist, bool enemiesOnly) {
        PlayerNode near = null;
        foreach (PlayerNode p in FindObjectsOfType<PlayerNode>()) {
            if (p == self || p.IsInvalidTarget() || (enemiesOnly && IsSameSide(self.actorNr, p.actorNr))) {
                continue;
            }
            float d = Vector3.Distance(self.transform.position, p.transform.position);
            if (d <= dist) {
                dist = d;
                near = p;
            }
        }
        return near;
    }
    // the side of a player index: odd or even
    public bool IsOdd(int playerIndex) {
        return LevelManager.Instance.IsOdd(playerIndex);
    }
    public bool IsSameSide(int actorA, int actorB) {
        return LevelManager.Instance.HaveSameParity(actorA, actorB);
    }
    // the special shot: every enemy of the shooter within 3 units of its aim point takes the power
    public void ApplySpecialShot(int viewID, float power) {
        PlayerNode shooter = PhotonView.Find(viewID).GetComponent<PlayerNode>();
        Vector3 aim = shooter.GetAimPoint();
        foreach (PlayerNode p in FindObjectsOfType<PlayerNode>()) {
            if (p != shooter && !IsSameSide(shooter.actorNr, p.actorNr) && Vector3.Distance(p.GetBodyCenter(), aim) <= 3f) {
                p.TakeDamage(power, shooter, PlayerNode.DAMAGETYPE.WEAPON);
            }
        }
    }
    // the score counter of an actor
    public ScoreCounter GetScoreCounter(int actorNr) {
        ScoreCounter counter;
        if (!m_dicCounter.TryGetValue(actorNr, out counter)) {
            counter = new ScoreCounter();
            m_dicCounter[actorNr] = counter;
        }
        return counter;
    }
}
