/*
 * Tracks which list games are unlocked and whether to advertise one. LockedGames pairs a game with
 * the skin that unlocks it and its list entry. Start sets selectedLockData to lockData, and both
 * ActivateGameList and TryShowNotification walk that array. ActivateGameList enables or disables
 * each entry by skin and records a notif_ flag. TryShowNotification shows a new-game notice for
 * the first unlocked, unseen game. Update hides the games notice whenever the shop notice is also
 * enabled.
 */
using UnityEngine;

/// <summary>
/// Holds information about locked games
/// </summary>
[System.Serializable]
public class LockedGames
{
    public GamesList game;
    public AnimalTypes lockItem;
    public GameObject displayObject;
    public Sprite displaySprite;
    public bool isPlayed;
}
public class GamesManager : MonoBehaviour
{
    public LockedGames[] lockData;
    public LockedGames[] lockDataIAP;
    public LockedGames[] selectedLockData;
    public NewItemNotification gamesNotification;
    public NewItemNotification shopNotification;

    /// <summary>
    /// Set lock data
    /// </summary>
    void Start()
    {
        selectedLockData = lockData;
    }

    /// <summary>
    /// Activate game list
    /// </summary>
    public void ActivateGameList()
    {
        foreach (LockedGames _game in selectedLockData)
        {
            // Saved played state is keyed by the game enum's name plus _isPlayed, with 1 meaning
            // played.
            if (CalneNor.SavedData.GetInt("" + _game.game + "_isPlayed") == 1)
            {
                _game.isPlayed = true;
            }

            if (World.instance.IsSkinActive("" + _game.lockItem))
            {
                ActivateGame(_game.displayObject);
                // Setting this flag on activation makes TryShowNotification later treat the game
                // as played.
                CalneNor.SavedData.SetInt("notif_" + _game.displaySprite.name, 1);
            }
            else
            {
                DeActivateGame(_game.displayObject);
            }
        }
    }

    /// <summary>
    /// Enable a game in the list
    /// </summary>
    public void ActivateGame(GameObject _game) 
    {
        _game.GetComponent<GameListGame>().Enable();
    }

    /// <summary>
    /// Disable a game in the list
    /// </summary>
    public void DeActivateGame(GameObject _game)
    {
        _game.GetComponent<GameListGame>().Disable();
    }

    /// <summary>
    /// Try to show notification to user to play a new game
    /// </summary>
    public void TryShowNotification()
    {
        // Returns on the first qualifying game; if none qualifies, the notification is hidden.
        foreach (LockedGames _game in selectedLockData)
        {
            if (!_game.isPlayed)
            {
                if (CalneNor.SavedData.GetInt("" + _game.game + "_isPlayed") == 1)
                {
                    _game.isPlayed = true;
                }
                else if(CalneNor.SavedData.GetInt("notif_" + _game.displaySprite.name) == 1)
                {
                    _game.isPlayed = true;
                }
                else if (World.instance.IsSkinActive("" + _game.lockItem) && shopNotification.state != NotificationState.Enabled)
                {
                    // Requires at least two animals, or at least one animal and one baby animal.
                    if (World.instance.animals.Count >= 2 || (World.instance.babyAnimals.Count >= 1 && World.instance.animals.Count >= 1))
                    {
                        gamesNotification.Show(NotificationType.NewGame, _game.displaySprite);
                        return;
                    }
                }
            }
        }
        gamesNotification.Hide();
    }

    private void Update()
    {
        if(shopNotification.state == NotificationState.Enabled && gamesNotification.state == NotificationState.Enabled)
        {
            gamesNotification.Hide();
        }
    }
}
