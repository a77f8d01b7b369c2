namespace ParkingGame.Domain
{
    /// <summary>
    /// Names of int values kept in PlayerPrefs.
    /// </summary>
    public enum PrefNamesInt
    {
        EndGameBuyNextVehiclePopupSkippedCount
    }

    /// <summary>
    /// Names of values read from remote settings.
    /// </summary>
    public enum RemoteParamName
    {
        END_GAME_BUY_NEXT_VEHICLE_POPUP_INTERVAL
    }
}
