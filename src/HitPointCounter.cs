// A soldier's hit-point counter.
public class HitPointCounter {
    public int m_nPoint;
}
