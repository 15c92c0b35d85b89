public static class AAAAAAAAAAAAAAAAAAAAmq {
    // adds points to a hit-point counter
    public static void AAAAAAAAAAAAAAAAAmn(AAAAAAAAAAAAAAAAjt counter, int points) {
        counter.m_nPoint += points;
    }
}
