public static class HitPoints {
    // adds points to a hit-point counter
    public static void AddPoints(HitPointCounter counter, int points) {
        counter.m_nPoint += points;
    }
}
