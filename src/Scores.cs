public static class Scores {
    // adds points to a score counter
    public static void AddPoints(ScoreCounter counter, int points) {
        counter.m_nPoint += points;
    }
}
