using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class HudControlTests : GameTest
{
    static HudContol Hud()
    {
        return new GameObject("HUD").AddComponent<HudContol>();
    }

    [Fact]
    public void ActionButtonsSetTheirFlagOnPressAndClearItOnRelease()
    {
        HudContol hud = Hud();
        hud.OnDanceButtonDown();
        Assert.True(InputManager.IsDance);
        hud.OnJumpButtonDown();
        Assert.True(InputManager.IsJump);
        Assert.False(InputManager.IsDance);
        hud.OnJumpButtonUp();
        Assert.False(InputManager.IsJump);
        hud.OnParachuteDown();
        Assert.True(InputManager.IsParachute);
        hud.OnParachuteUp();
        Assert.False(InputManager.IsParachute);
        hud.OnBlockDown();
        Assert.True(InputManager.IsBlock);
        hud.OnBlockUp();
        Assert.False(InputManager.IsBlock);
    }

    [Fact]
    public void FireIsRefusedWhileReloadingAndReleasedHalfASecondAfterTheButton()
    {
        HudContol hud = Hud();
        GameConstants.isReload = true;
        InputManager.IsFiring = true;
        hud.OnFiringButtonDown();
        Assert.False(InputManager.IsFiring);

        GameConstants.isReload = false;
        hud.OnFiringButtonDown();
        Assert.True(InputManager.IsFiring);
        hud.OnFiringButtonUp();
        Commands.Wait(0.4f);
        Assert.True(InputManager.IsFiring);
        Commands.Wait(0.2f);
        Assert.False(InputManager.IsFiring);
    }
}
