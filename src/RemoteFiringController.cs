/*
 * Starts and stops firing through gunController for a networked player's copy. Two seconds after
 * Start, the component disables itself if the PhotonView belongs to the local client.
 */
using UnityEngine;

public class RemoteFiringController : MonoBehaviour
{
    public InventoryGunController gunController;
    public bool firingController;
    public PhotonView p_view;
    JalriTec.PlayerControl pl_control;
    void Start()
    {
        Invoke("isRemote",2f);
        pl_control = GetComponent<JalriTec.PlayerControl>();
    }


    void Update()
    {
    }

    void startFiring()
    {
        gunController.firingStatus(true);
    }

    void stopFiring()
    {
        gunController.firingStatus(false);
        // Stopping also clears gunTaken on the PlayerControl of the same object.
        pl_control.gunTaken = false;
    }
    void isRemote()
    {
        if (p_view.isMine)
        {
            this.enabled = false;
        }
    }

}
