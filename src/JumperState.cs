public enum JumperState {
    GAMEPLAY,       // Where we can control our platform
    FAILED,         // Jumping failed, should trigger the game over UI
    WATCH_AD_TO_CONTINUE,    // Where we wait for player to make a choice
    WIN,
    GAMEOVER,
    EXIT        // Exiting the game once we fade to black
}
