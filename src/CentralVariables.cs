/// <summary>
/// The kind of game being played and the matchmaking states that PhotonConnectionManager reports; the
/// state strings are shown to the player as they are.
/// </summary>
public static class CentralVariables
{
    public enum gType
    {
        multi
    }

    public enum MP_TYPE
    {
        QuickMatch
    }

    public static gType GAME_TYPE;
    public static MP_TYPE MULTIPLAYER_TYPE;

    public static class CallBacks
    {
        public const string Connecting = "Connecting...";
        public const string WaitingForRoom = "Waiting for room...";
        public const string RoomJoined = "Room Joined";
        public const string OpponentFound = "Opponent found";
        public const string Disconnected = "Disconnected";
        public const string NetworkIssue = "Network issue";
        public const string OpponentDisconneted = "Opponent disconnected";
        public const string BotFound = "Bot found";
        public static string CurrentState;
    }
}
