// A soldier's score from its hits.
public class ScoreCounter {
    public int m_nPoint;
}
