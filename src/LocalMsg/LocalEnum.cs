namespace LocalMsg
{
    /// <summary>
    /// Local form of the login results of the three room servers (EnumUtil.Change); None stands for
    /// a value that has no case there.
    /// </summary>
    public enum Code
    {
        None,
        YES,
        NO,
        BLOCKED,
        NOT_EXIST,
        SERVER_INTERNAL_ANOMALIES,
        TOKEN_UNUSUAL,
        FULL,
    }

    /// <summary>
    /// Local form of the cell contents of the three room servers. None is the same value as
    /// GRID_NONE: an emptied cell is what the battle controllers test with None to drop a bomb.
    /// </summary>
    public enum GridGood
    {
        None = 0,
        GRID_NONE = 0,
        GRID_GOOD_BOX,
        GRID_GOOD_BOMB,
        GRID_PROP_BOMB_NUM,
        GRID_PROP_BOMB_RANGE,
        GRID_PROP_SHOES,
        GRID_PROP_BLUE_DIAMOND,
        GRID_PROP_RED_DIAMOND,
        GRID_PROP_PURPLE_DIAMOND,
        GRID_PROP_SHIELD,
        GRID_PROP_SECCOTINE,
        GRID_PROP_VIOLENT,
        GRID_PROP_REVERSE,
        GRID_PROP_QUESTION,
        GRID_PROP_NEEDLE,
        GRID_PROP_VIOLENT_BUFF,
        GRID_PROP_SHIELD_BUFF,
        GRID_PROP_REVERSE_M,
        GRID_PROP_SECCOTINE_M,
        GRID_PROP_STONE,
    }

    public enum GameError
    {
        None,
        MOVE_GRID_NOTHING,
        MOVE_GRID_NOMOVE,
        NO_ADD_BOMB,
        LOAD_SKIN_ERROR,
        SERVER_INTERNAL,
    }

    public enum ChatType
    {
        None,
        TYPE_TEXT,
        TYPE_VOICE,
        TYPE_FACE,
    }

    /// <summary>
    /// The numbers equal playroom.PlayRoomPhase, because EnumUtil.ChangePlayRoomPhaseInt casts the
    /// raw number that msg.FindPlayRoomRes carries.
    /// </summary>
    public enum PlayRoomPhase
    {
        None = 0,
        PREPARE_PHASE = 1,
        GAME_PHASE = 2,
        GAME_CLEARING_PHASE = 3,
        END_PHASE = 4,
    }
}
