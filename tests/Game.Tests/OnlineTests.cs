// The online match's network layer through the game's scripts, on the host's "Photon" scene: the
// connection manager's callbacks, RPCs, and the weapons a dead player drops.
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// Loads the Photon scene and lets 2.2 s of game time pass so that connecting and joining the
    /// room finish before the Player-tagged object is looked up. Tests that spawn other players do
    /// so only after this returns.
    /// </summary>
    static PlayerController JoinRoom()
    {
        Engine.LoadScene("Photon");
        Commands.Wait(2.2f);
        return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    [Fact]
    public void JoiningTheRoomSpawnsTheLobbyPlayerAtASpawnPoint()
    {
        PlayerController player = JoinRoom();

        Assert.Equal(CentralVariables.CallBacks.RoomJoined, CentralVariables.CallBacks.CurrentState);
        Assert.True(player.p_view.isMine);
        Assert.NotEqual(0, player.p_view.viewID);
        MultiplayerUIController muc = Object.FindObjectOfType<MultiplayerUIController>();
        // Assert.Contains uses Vector3.Equals, an exact comparison, so the player must stand
        // exactly on one spawn point and not merely near it.
        Assert.Contains(player.transform.position, muc.p_points.points.Select(p => p.position));
        Assert.Equal(Social.localUser.userName, player.playerData.playerName);
        Assert.Same(player.transform, Object.FindObjectOfType<SmoothFollow2>().target);
        Assert.Same(player.gameObject, muc.miniMap.m_Target);
        // Right after the join, only the local player counts as alive.
        Assert.Equal(1, GameConstants.aliveCount);
        Assert.True(GameConstants.isRoomJoined);
        Assert.Equal(GameConstants.maxPlayersInRoom, PhotonNetwork.room.MaxPlayers);
    }

    [Fact]
    public void AFailedConnectionFallsBackToOfflineModeWithAHundredGems()
    {
        // The flag is set before the scene loads so that scene's connection attempt fails. The
        // finally block clears it even when an assertion inside throws, so the static flag does
        // not carry into other tests.
        PhotonNetwork.connectFails = true;
        int gems;
        try
        {
            Engine.LoadScene("Photon");
            Commands.Wait(2.2f);
            Assert.Null(PhotonNetwork.room);
            Assert.Null(GameObject.FindGameObjectWithTag("Player"));
            // The balance is read after the failed join but before the 4-second wait. The check
            // below then measures only what the offline fallback adds during that wait.
            gems = PreferenceManager.getGems();
            Commands.Wait(4);
        }
        finally { PhotonNetwork.connectFails = false; }

        Assert.True(GameConstants.isOffLineMode);
        Assert.Equal(gems + 100, PreferenceManager.getGems());
        Assert.Equal("OffLineMode", Engine.ActiveScene);
    }

    [Fact]
    public void AKillScoresOnTheKillersObjectAndTheVictimWatchesTheKiller()
    {
        PlayerController victim = JoinRoom();
        // PhotonNetwork.Instantiate takes a prefab name, so the name of the selected character's
        // Player prefab is looked up here.
        string prefab = SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player.name;
        PlayerController killer = PhotonNetwork.Instantiate(prefab, Vector3.zero, Quaternion.identity, 0).GetComponent<PlayerController>();
        killer.playerData.playerName = "Rival";
        // Two seconds let the new player's start-up run before the death is triggered.
        Commands.Wait(2);

        victim.PlayerDeath(killer.gameObject);

        Assert.Equal(1, killer.playerData.pScore);
        // The killer records each victim by view ID as a string, and exactly one entry is expected
        // for one kill.
        Assert.Equal(new[] { victim.p_view.viewID.ToString() }, killer.playerData.killPlayersIDs);
        Assert.Equal(0, victim.playerData.pScore);
        Assert.NotNull(GameObject.Find("KillAnimation(Clone)"));
        Assert.Same(killer.transform, Object.FindObjectOfType<SmoothFollow2>().target);
        // The spectator caption is built from the killer's playerName, which was set above to
        // "Rival".
        Assert.Equal("Spectating: Rival", GameObject.Find("SpectatingMessage").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(GameObject.Find("CancelButton"));
    }

    [Fact]
    public void ADeadPlayersWeaponsAreDroppedAtTheirPlacesOnTheOtherClients()
    {
        JoinRoom();
        Commands.Run("join Rival");
        InventoryButtonData[] slots = Object.FindObjectOfType<MainMenuManger>().inventoryController.inventoryButtons;
        // Slot 0 gets the AK47 and slot 1 the Pistol. The asserts below expect the weapon in slot
        // i to land at places[i].
        slots[0].onWeaponSelected(WeaponInfo.weaponCategory.Gun, WeaponInfo.weaponName.AK47, new Sprite());
        slots[1].onWeaponSelected(WeaponInfo.weaponCategory.Gun, WeaponInfo.weaponName.Pistol, new Sprite());
        var places = new[] { new Vector3(10.5f, 0, -3), new Vector3(-7, 1, 20.5f) };

        Object.FindObjectOfType<MultiplayerUIController>().spawnAllWeapons(places);
        // One engine step is enough for the dropped weapons to exist.
        Engine.Step();

        WeaponInfo[] dropped = Object.FindObjectsOfType<WeaponInfo>();
        // Inside these predicates, == is Unity's Vector3 operator, which compares within a small
        // tolerance, unlike the exact Equals used in the spawn-point check.
        Assert.Contains(dropped, w => w.name == WeaponInfo.weaponName.AK47 && w.transform.position == places[0]);
        Assert.Contains(dropped, w => w.name == WeaponInfo.weaponName.Pistol && w.transform.position == places[1]);

        // A second drop, to the same copy, drops only its own weapons at its own places.
        Object.FindObjectOfType<MultiplayerUIController>().spawnAllWeapons(new[] { new Vector3(4, 0, 4) });
        Engine.Step();
        dropped = Object.FindObjectsOfType<WeaponInfo>();
        // Exactly one weapon remains at places[0], so the second call neither moved the first AK47
        // nor dropped another there. With only one place given for two slots, both weapons are
        // expected at (4, 0, 4).
        Assert.Single(dropped, w => w.transform.position == places[0]);
        Assert.Equal(2, dropped.Count(w => w.transform.position == new Vector3(4, 0, 4)));
    }
}
