// A soldier's hit-point counter.
public class AAAAAAAAAAAAAAAAjt {
    public int m_nPoint;
}
