/// <summary>
/// Holds the string identifiers for achievements and one leaderboard as compile-time constants, so
/// callers refer to them by name instead of repeating the literals. Names follow a kind_description
/// pattern, with achievement_ on every entry but one. Nothing here holds state or has behaviour;
/// every member is a public const string inside a static class that cannot be instantiated. The
/// order of declarations carries no meaning, and related series such as the killer titles and their
/// royale counterparts are not grouped together.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Because these are const rather than static readonly, each value is copied into every
    /// assembly that reads it at compile time, so changing one means rebuilding the code that uses
    /// it.
    /// </summary>
    public const string achievement_royale_winner = "<ACHIEVEMENT_ROYALE_WINNER_ID>";
    public const string achievement_super_olympian = "<ACHIEVEMENT_SUPER_OLYMPIAN_ID>";
    public const string achievement_okay_you_can_kill = "<ACHIEVEMENT_OKAY_YOU_CAN_KILL_ID>";
    public const string achievement_first_royale_win = "<ACHIEVEMENT_FIRST_ROYALE_WIN_ID>";
    public const string achievement_mvp_runner = "<ACHIEVEMENT_MVP_RUNNER_ID>";
    public const string achievement_marathon_runner = "<ACHIEVEMENT_MARATHON_RUNNER_ID>";
    public const string achievement_olympian = "<ACHIEVEMENT_OLYMPIAN_ID>";
    public const string achievement_known_collector = "<ACHIEVEMENT_KNOWN_COLLECTOR_ID>";
    public const string achievement_smalltown_killer = "<ACHIEVEMENT_SMALLTOWN_KILLER_ID>";
    public const string achievement_local_winner = "<ACHIEVEMENT_LOCAL_WINNER_ID>";
    public const string achievement_serial_collector = "<ACHIEVEMENT_SERIAL_COLLECTOR_ID>";
    public const string achievement_athlete = "<ACHIEVEMENT_ATHLETE_ID>";
    public const string achievement_first_character_unlocked = "<ACHIEVEMENT_FIRST_CHARACTER_UNLOCKED_ID>";
    public const string achievement_maggot = "<ACHIEVEMENT_MAGGOT_ID>";
    public const string achievement_ultimate_killer = "<ACHIEVEMENT_ULTIMATE_KILLER_ID>";
    public const string achievement_royale_ultimate_killer = "<ACHIEVEMENT_ROYALE_ULTIMATE_KILLER_ID>";
    public const string achievement_royale_professional_killer = "<ACHIEVEMENT_ROYALE_PROFESSIONAL_KILLER_ID>";
    public const string achievement_beware_of_this_killer = "<ACHIEVEMENT_BEWARE_OF_THIS_KILLER_ID>";
    public const string achievement_mafia_killer = "<ACHIEVEMENT_MAFIA_KILLER_ID>";
    public const string achievement_regular_royale_player = "<ACHIEVEMENT_REGULAR_ROYALE_PLAYER_ID>";
    public const string achievement_first_royale_play = "<ACHIEVEMENT_FIRST_ROYALE_PLAY_ID>";
    public const string achievement_tutorial_completed = "<ACHIEVEMENT_TUTORIAL_COMPLETED_ID>";
    public const string achievement_small_collector = "<ACHIEVEMENT_SMALL_COLLECTOR_ID>";
    public const string achievement_small_winner = "<ACHIEVEMENT_SMALL_WINNER_ID>";
    public const string achievement_royale_killer = "<ACHIEVEMENT_ROYALE_KILLER_ID>";
    public const string achievement_some_characters_unlocked = "<ACHIEVEMENT_SOME_CHARACTERS_UNLOCKED_ID>";
    public const string achievement_known_killer = "<ACHIEVEMENT_KNOWN_KILLER_ID>";
    public const string achievement_major_character_collecter = "<ACHIEVEMENT_MAJOR_CHARACTER_COLLECTER_ID>";
    public const string achievement_angle_of_death = "<ACHIEVEMENT_ANGLE_OF_DEATH_ID>";
    public const string achievement_professional_winner = "<ACHIEVEMENT_PROFESSIONAL_WINNER_ID>";
    public const string achievement_runner = "<ACHIEVEMENT_RUNNER_ID>";
    public const string achievement_local_collector = "<ACHIEVEMENT_LOCAL_COLLECTOR_ID>";
    public const string achievement_occasional_royale_player = "<ACHIEVEMENT_OCCASIONAL_ROYALE_PLAYER_ID>";
    /// <summary>
    /// The only identifier here that names a leaderboard rather than an achievement; every other
    /// constant starts with achievement_.
    /// </summary>
    public const string leaderboard_based_on_online_points = "<LEADERBOARD_BASED_ON_ONLINE_POINTS_ID>";
    public const string achievement_progressive = "<ACHIEVEMENT_PROGRESSIVE_ID>";
    public const string achievement_royale_angle_of_death = "<ACHIEVEMENT_ROYALE_ANGLE_OF_DEATH_ID>";
    public const string achievement_first_collection = "<ACHIEVEMENT_FIRST_COLLECTION_ID>";
    public const string achievement_royale_smalltown_killer = "<ACHIEVEMENT_ROYALE_SMALLTOWN_KILLER_ID>";
    public const string achievement_professional_collector = "<ACHIEVEMENT_PROFESSIONAL_COLLECTOR_ID>";
    public const string achievement_royale_mafia_killer = "<ACHIEVEMENT_ROYALE_MAFIA_KILLER_ID>";
    public const string achievement_hitman = "<ACHIEVEMENT_HITMAN_ID>";
    public const string achievement_serial_killer = "<ACHIEVEMENT_SERIAL_KILLER_ID>";
    public const string achievement_local_killer = "<ACHIEVEMENT_LOCAL_KILLER_ID>";
    public const string achievement_royale_hitman = "<ACHIEVEMENT_ROYALE_HITMAN_ID>";
    public const string achievement_professional_killer = "<ACHIEVEMENT_PROFESSIONAL_KILLER_ID>";
    public const string achievement_zombie_killer = "<ACHIEVEMENT_ZOMBIE_KILLER_ID>";
    public const string achievement_first_run = "<ACHIEVEMENT_FIRST_RUN_ID>";
    public const string achievement_royale_known_killer = "<ACHIEVEMENT_ROYALE_KNOWN_KILLER_ID>";
    /// <summary>
    /// Progressive entries come in two forms, this royale one and the plain achievement_progressive
    /// above; the same pairing runs through the killer titles, for example royale_hitman beside
    /// hitman.
    /// </summary>
    public const string achievement_progressive_royale = "<ACHIEVEMENT_PROGRESSIVE_ROYALE_ID>";
    public const string achievement_killer = "<ACHIEVEMENT_KILLER_ID>";
    public const string achievement_zombie_hunter = "<ACHIEVEMENT_ZOMBIE_HUNTER_ID>";
    public const string achievement_royale_serial_killer = "<ACHIEVEMENT_ROYALE_SERIAL_KILLER_ID>";
    public const string achievement_known_winner = "<ACHIEVEMENT_KNOWN_WINNER_ID>";
}
