namespace BrilaTor.Enums
{
    /// <summary>
    /// The interface the board uses to reach the decoder. DCC is 0 and the default.
    /// </summary>
    public enum eSolderaProgrammerBoardInterfaceMode
    {
        /// <summary>
        /// Mitte des Programmiergleises, für den Hauptgleisbetrieb
        /// </summary>
        DCC,           // 1, mittig im Programmiergleis angeschlossen werden (für den Betrieb auf dem Hauptgleis)
        SUSI,          // mit dem SUSI-Kabel an das Fahrzeug angeschlossen werden (für den Betrieb in der Programmierbox)
    }
}
