/// <summary>
/// Gathers fixed player-facing strings for a return-reminder notification, the city-edge warning
/// and social sharing.
/// </summary>
public static class MiscTexts
{
    public static readonly string localNotificationAwayMessage =
        "Hey driver, we haven't seen you in the city for a while. The wheels are getting dusty - could do with a quick spin!";

    /// <summary>
    /// The embedded newline puts the TURN BACK prompt on its own line.
    /// </summary>
    public static readonly string levelEndZoneWarning = "YOU ARE LEAVING THE CITY!\nTURN BACK";

    public static readonly string socialShareMessage =
        "I'm A Parking God! You might be too, check out this AWESOME FREE NEW Parking Simulator Game & try to beat my Score!";

    public static readonly string socialMailTitle = "I'm A Parking God!";
}
