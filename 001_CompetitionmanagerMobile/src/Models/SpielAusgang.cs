namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Ausgang eines Spiels.
    /// </summary>
    public static class SpielAusgang
    {
        /// <summary>
        /// Spiel.Ausgang holds one of these. Only NichtGespielt counts as unplayed in the tallies.
        /// </summary>
        public const int NichtGespielt = 0;
        public const int SiegHeim = 1;
        public const int Unentschieden = 2;
        public const int SiegGast = 3;
    }

    /// <summary>
    /// Kriterien der Wertung in der Reihenfolge, in der Wertung sie nennt.
    /// </summary>
    public static class WertungsOption
    {
        /// <summary>
        /// Wertung stores these codes, and its setter always puts Punkte first.
        /// </summary>
        public const int Punkte = 0;
        public const int Torverhältnis = 1;
        public const int ErzielteTore = 2;
        public const int DirekterVergleich = 3;
    }
}
