/*
 * Bridges on-screen HUD buttons to the game. Most handlers set a static InputManager flag on press
 * and clear it on release. The lift buttons forward to the lift the Player is on, and Start
 * schedules a leaderboard score request. Pressing dive, punch, block, jump or fire first clears
 * the dance flag, so these actions cancel dancing.
 */
using UnityEngine;
using UnityStandardAssets.Utility;
using UnityEngine.UI;

public class HudContol : MonoBehaviour
{
    public LeaderBoardData LBData;
    public GameObject upBtn;
    public GameObject downBtn;
    public GameObject[] buttons;
    public GameObject inventoryPanel;
    public RectTransform playerHealth;
    public Image playerHealthImage;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        Invoke("LeaderBoardCall", 2f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void MoveUp()
    {
        // Searches by the Player tag on each press; if no object has that tag, Player is null and
        // the next line throws.
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        Player.GetComponent<PlayerLiftController>().Lift.GetComponent<LiftController>().OnUp();
    }

    public void MoveDown()
    {
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        Player.GetComponent<PlayerLiftController>().Lift.GetComponent<LiftController>().OnDown();
    }

    void LeaderBoardCall()
    {
        SingeltonBase<LeaderBoardManager>.Instance.GetPlayerScore();
    }

    public void OnDiveDown()
    {
        OnDanceButtonUp();
        InputManager.IsDive = true;
    }

    public void OnDiveUp()
    {
        InputManager.IsDive = false;
    }

    public void OnGlideDown()
    {
        InputManager.IsGlide = true;
    }

    public void OnGlideUp()
    {
        InputManager.IsGlide = false;
    }

    public void OnParachuteDown()
    {
        InputManager.IsParachute = true;
    }

    public void OnParachuteUp()
    {
        InputManager.IsParachute = false;
    }

    public void OnPunchDown()
    {
        OnDanceButtonUp();
        InputManager.IsPunch = true;
    }

    public void OnPunchUp()
    {
        InputManager.IsPunch = false;
    }

    public void OnBlockDown()
    {
        OnDanceButtonUp();
        InputManager.IsBlock = true;
    }

    public void OnBlockUp()
    {
        InputManager.IsBlock = false;
    }

    public void OnJumpButtonUp()
    {
        InputManager.IsJump = false;
    }
    public void OnJumpButtonDown()
    {
        OnDanceButtonUp();
        InputManager.IsJump = true;
    }

    public void OnDanceButtonUp()
    {
        InputManager.IsDance = false;
    }
    public void OnDanceButtonDown()
    {
        InputManager.IsDance = true;
    }
    public void OnFiringButtonDown()
    {
        // While reloading, a press only forces firing off and leaves any pending delayed release
        // in place.
        if (GameConstants.isReload)
        {
            InputManager.IsFiring = false;
            return;
        }
        OnDanceButtonUp();
        // Cancels a delayed release pending from an earlier button-up, so a quick re-press keeps
        // firing on without a gap.
        CancelInvoke("Temp");
        InputManager.IsFiring = true;
    }

    public void OnFiringButtonUp()
    {
        // Firing stays on 0.5 s after release, unless the button is pressed again meanwhile.
        CancelInvoke("Temp");
        Invoke("Temp", 0.5f);
    }

    /// <summary>
    /// Invoked by name from both firing handlers, so renaming it breaks the delayed release.
    /// </summary>
    public void Temp()
    {
        InputManager.IsFiring = false;
    }

    public void EnableButtons()
    {
        Vector3 newPos = inventoryPanel.transform.position;
        // Sets the panel's world y to 25 while keeping its x and z, then activates each button in
        // buttons.
        newPos.y = 25.0f;
        inventoryPanel.transform.position = newPos;
        foreach (GameObject button in buttons)
        {
            button.SetActive(true);
        }
    }
}
