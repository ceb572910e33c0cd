/*
 * Drives one player weapon. fireBullets either runs the flamethrower or fires a projectile,
 * spending ammo held in AmmoController. Projectiles are spawned from the rocketConstant prefab,
 * sent along the weapon's yaw, and given the damage and the shooter. Per-weapon counters decide
 * when the Reload coroutine plays a reload animation. GameConstants.isReload, which
 * ReloadBehaviour sets while its animator state plays, blocks firing in the meantime. A shared
 * gernadeTimer and its countdown coroutine space out grenade throws, and EnemyFiring spawns shots
 * with no ammo, rate or reload checks.
 */
using System.Collections;
using UnityEngine;

public class FireController : MonoBehaviour
{
    public GameObject cylinder;
    public bool isFire;
    public bool isPistle;
    public bool isAssult;
    public bool isCrossBow;
    public bool isGernade;
    public bool isRocket;

    /// <summary>
    /// Shots left before the next reload. After each reload, assault restarts at 10, pistol at 6
    /// and flame at 5. Rocket, crossbow and grenade are set to 1, so they reload after every shot.
    /// </summary>
    public int AssultReloadCount;
    public int PistleReloadCount;
    public int FireReloadCount;
    public int CrossBowReloadCount;
    public int GernadeReloadCount;
    public int RocketReloadCount;

    public bool isGernadeExplode;
    public GameObject fireParticle, player;
    public GameObject smoke;
    public ConstantForce rocketConstant;
    public GameObject shell, shellPos;

    /// <summary>
    /// bulletSpeed is both the projectile's constant forward force and its starting speed; damage
    /// is copied onto each spawned projectile.
    /// </summary>
    public float bulletSpeed, damage, ammoCount;
    private ConstantForce bulletPrefab;
    private BulletController bullet;
    private GernadeController gernade;

    public bool OverrideDamage;

    /// <summary>
    /// Seconds since the last shot, advanced only by bulletFiring calls that do not fire, and
    /// compared with gunFireRate.
    /// </summary>
    private float gunReload;
    /// <summary>
    /// A grenade can be thrown only while this is below gernadeTotalTime; each throw sets it to 15.
    /// </summary>
    public float gernadeTimer;

    public AudioSource firingSound, relaodSound;
    public float gunReLoad;
    public bool AllowReLoad;
    public AudioSource gunReloadSound;
    public GameObject gunParticle;

    public AmmoController ammoController;

    public Animator playerAnim;

    private PlayerAnimatorController pl_control;

    public float gernadeTotalTime = 10f;
    public float gunReloadTime = 200f;
    public float gunFireRate = 0.07f;
    /// <summary>
    /// flameRate collects the time the button is held; each time it passes flameUseRate, one unit
    /// of flame ammo is spent.
    /// </summary>
    float flameRate, flameUseRate = 1f;
    public bool isPlayerUseFire;
    private bool flameThrowerRunning;

    void Start()
    {

    }

    // Switching the weapon off stops its coroutines; a throw's countdown goes on once it is back.
    void OnEnable()
    {
        StartCoroutine("GernadeTimeController");
    }

    void Update()
    {
        // Only the flamethrower tracks the button here. Releasing it clears flameThrowerRunning, which ends
        // UseFlameThrower, so the next fireBullets call starts it again.
        if (isFire)
        {

            if (!UnityStandardAssets.Utility.InputManager.IsFiring)
            {
                isPlayerUseFire = false;
                flameThrowerRunning = false;

            }
            else
                isPlayerUseFire = true;
        }
    }

    /// <summary>
    /// Shows or hides the cylinder, and only for the flame weapon.
    /// </summary>
    public void setCylinder(bool status)
    {
        if (isFire)
        {
            cylinder.SetActive(status);
        }
    }

    public void DisbaleGunMuzzle()
    {
        gunParticle.SetActive(false);
    }

    /// <summary>
    /// Turns the muzzle particle back on half a second later.
    /// </summary>
    public void EnableGunMuzzleAfterDelay()
    {
        Invoke("EnableGunMuzzle", 0.5f);
    }

    public void EnableGunMuzzle()
    {
        gunParticle.SetActive(true);
    }

    public void Delay()
    {

    }

    public void GunStraight()
    {
    }

    private void bulletFiring()
    {

        // Fires only when three things hold: more than gunFireRate seconds have built up, a
        // PlayerAnimatorController reports the gun taken, and no reload state is active. For
        // example, at 60 fps each non-firing call adds about 0.0167 s. After five such calls
        // gunReload is about 0.083, above the default 0.07, so the sixth call fires.
        if (gunReload > gunFireRate && pl_control.gunTaken && !GameConstants.isReload)
        {
            // Crossbow, rocket and grenade shots play no firing sound here.
            if (!firingSound.isPlaying && !isCrossBow && !isGernade && !isRocket)
                firingSound.Play();
            if (isPistle)
            {
                // Each ammo count is lowered by one and floored at zero.
                ammoController.pistleAmmo--;
                if (ammoController.pistleAmmo < 0)
                    ammoController.pistleAmmo = 0;               
            }
            if (isAssult)
            {
                ammoController.AmmoCount--;
                if (ammoController.AmmoCount < 0)
                {
                    // On level 4 an empty assault rifle is refilled to 50 instead of staying at 0.
                    if (GameConstants.selectedLevel == 4)
                        ammoController.AmmoCount = 50;
                    else
                        ammoController.AmmoCount = 0;
                }
                
            }
            if (isCrossBow)
            {
                ammoController.CrossBowAmmo--;
                if (ammoController.CrossBowAmmo < 0)
                    ammoController.CrossBowAmmo = 0;               
            }
            if (isRocket)
            {
                ammoController.RocketAmmo--;
                if (ammoController.RocketAmmo < 0)
                    ammoController.RocketAmmo = 0;
            }

            if (!GameConstants.isReload)
            {
                firingSound.mute = false;
                if (isAssult || isPistle || isRocket || isCrossBow)
                {
                    firingSound.mute = false;

                    // The spawned prefab is the ConstantForce from rocketConstant; its object must
                    // carry a BulletController for the lookup below.
                    bulletPrefab = Instantiate(rocketConstant, transform.position,
                    transform.rotation);

                    Vector3 relativePos = GameConstants.Hit.point - transform.position;

                    // relativeForce keeps pushing along the projectile's local forward axis, while
                    // the velocity below sets its starting speed.
                    bulletPrefab.relativeForce = new Vector3(0f, 0f, bulletSpeed);


                    // 3.14f / 180 turns the yaw from degrees into radians, so the starting
                    // velocity is flat and points along the weapon's heading. At yaw 90, x is
                    // about 1 and z about 0, so the shot moves along world +x at bulletSpeed.
                    float x = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);
                    float z = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);

                    bulletPrefab.GetComponent<Rigidbody>().velocity = new Vector3(x * bulletSpeed, 0f, z * bulletSpeed);

                    if (isAssult || isPistle)
                    {
                        // Pistol and assault shots eject a shell at shellPos, kicked upward with a
                        // force of 80 and removed after 2 seconds.
                        GameObject shellPrefab = Instantiate(shell, shellPos.transform.position, Quaternion.Euler(shellPos.transform.localRotation.eulerAngles));
                                                
                        shellPrefab.GetComponent<Rigidbody>().AddForce(Vector3.up * 80);
                        Destroy(shellPrefab, 2f);
                    }
                    bullet = bulletPrefab.gameObject.GetComponent<

                        BulletController>();
                    bullet.damage = damage;
                    bullet.attackerObj = player;
                    gunReload = 0f;                   

                    if (isRocket)
                    {
                        RocketReloadCount = 1;
                        StartCoroutine(Reload());
                    }
                    if (isCrossBow)
                    {
                        CrossBowReloadCount = 1;
                        StartCoroutine(Reload());
                    }

                    if (isAssult)
                    {
                        // With AssultReloadCount at 10, the tenth shot brings it to 0, which
                        // resets it to 10 and starts a reload. The pistol does the same every 6
                        // shots.
                        AssultReloadCount--;
                        if (AssultReloadCount <= 0)
                        {
                            AssultReloadCount = 10;
                            StartCoroutine(Reload());
                        }
                    }
                    if (isPistle)
                    {
                        PistleReloadCount--;
                        if (PistleReloadCount <= 0)
                        {
                            PistleReloadCount = 6;
                            StartCoroutine(Reload());
                        }
                    }
                }
                else if (gernadeTimer < gernadeTotalTime)
                {
                    firingSound.mute = false;
                    // Setting 15 locks out further throws until the countdown, which lowers it by 1
                    // per second until it reaches 9, brings it below gernadeTotalTime (10 by default).
                    // The last throw's countdown is stopped first, so only one runs.
                    gernadeTimer = 15;
                    // StopCoroutine with a name stops only coroutines started with that name,
                    // which is why this countdown is started with a string in both places.
                    StopCoroutine("GernadeTimeController");
                    StartCoroutine("GernadeTimeController");
                    bulletPrefab = Instantiate(rocketConstant, transform.position,
                    transform.rotation);

                    bulletPrefab.relativeForce = new Vector3(0f, 0f, bulletSpeed);


                    float x = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);
                    float z = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);

                    bulletPrefab.GetComponent<Rigidbody>().velocity = new Vector3(x * bulletSpeed, 0f, z * bulletSpeed);

                    ammoController.GernadeAmmo--;
                    if (ammoController.GernadeAmmo < 0)
                        ammoController.GernadeAmmo = 0;
                    GernadeReloadCount = 1;
                    StartCoroutine(Reload());
                    // The grenade prefab must carry a GernadeController, which receives the damage
                    // and the thrower.
                    gernade = bulletPrefab.gameObject.GetComponent<

                        GernadeController>();
                    gernade.damage = damage;
                    gernade.attackerObj = player;
                    gunReload = 0f;
                }
            }
        }
        else
        {
            gunReload += Time.deltaTime;
            // gunReLoad adds up the time of these non-firing calls until it reaches gunReloadTime
            // (200 s by default). From then on, gunReload is zeroed here instead of growing.
            if (gunReLoad < gunReloadTime)
            {
                gunReLoad += Time.deltaTime;
            }
            else
            {
                gunReload = 0f;
            }
        }
    }

    /// <summary>
    /// Loops until the button is released (Update clears flameThrowerRunning). While the button is held it uses one
    /// unit of flame ammo per flameUseRate seconds (1 s by default) and plays the reload every 5 units.
    /// </summary>
    IEnumerator UseFlameThrower()
    {
        while (true)
        {
            // Checks once per frame, at the end of the frame, so each pass adds one frame's
            // deltaTime to flameRate.
            yield return new WaitForEndOfFrame();
            if (!flameThrowerRunning)
                yield break;
            if (isPlayerUseFire && isFire)
            {
                if (flameRate > flameUseRate)
                {
                    flameRate = 0;
                    ammoController.flameThrowerAmmoCount--;
                    if (ammoController.flameThrowerAmmoCount < 0)
                        ammoController.flameThrowerAmmoCount = 0;
                    FireReloadCount--;

                    if (FireReloadCount <= 0)
                    {
                        FireReloadCount = 5;
                        StartCoroutine(Reload());
                    }

                }
                else
                    flameRate += Time.deltaTime;
            }
        }
    }

    IEnumerator GernadeTimeController()
    {
        // The first decrement is immediate and the rest come a second apart. From 15, the timer
        // reaches 9, below the default gernadeTotalTime of 10, about 5 seconds after a throw.
        while (gernadeTimer > 9f)
        {
            gernadeTimer--;
            yield return new WaitForSeconds(1);
        }
        yield return new WaitForEndOfFrame();
    }

    private void throwFire()
    {
        // Marks the flamethrower as in use. The flame particle and firing sound are on while the
        // gun is taken and off otherwise.
        isPlayerUseFire = true;
        if (pl_control.gunTaken)
        {
            fireParticle.SetActive(true);


            if (!firingSound.isPlaying)
            {
                firingSound.mute = false;
                firingSound.Play();
            }
        }
        else
        {
            fireParticle.SetActive(false);
            if (firingSound.isPlaying)
            {
                firingSound.Stop();
            }
        }
    }

    public void fireBullets()
    {
        // The PlayerAnimatorController is looked up among the parents on first use; without one,
        // calls do nothing.
        if (pl_control == null)
        {
            pl_control = GetComponentInParent<

                PlayerAnimatorController>();
        }

        if (pl_control)
        {
            // The flame weapon takes its own path unless a reload state is active. In that case
            // bulletFiring runs, and its reload check stops any shot.
            if(isFire && !GameConstants.isReload)
            {
                // flameThrowerRunning keeps a single UseFlameThrower loop alive across repeated
                // calls.
                if (!flameThrowerRunning)
                {
                    StartCoroutine(UseFlameThrower());
                    flameThrowerRunning = true;
                }
                throwFire();
            }                
            else
                bulletFiring();
        }
       

    }

    /// <summary>
    /// Spawns a shot along this object's heading as bulletFiring does, but with no ammo, fire-rate
    /// or reload checks, and it always ejects a shell.
    /// </summary>
    public void EnemyFiring()
    {
        bulletPrefab = Instantiate(rocketConstant, transform.position,
             transform.rotation);

        bulletPrefab.relativeForce = new Vector3(0f, 0f, bulletSpeed);


        float x = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);
        float z = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);

        bulletPrefab.GetComponent<Rigidbody>().velocity = new Vector3(x * bulletSpeed, 0f, z * bulletSpeed);

        GameObject shellPrefab = Instantiate(shell, shellPos.transform.position, Quaternion.Euler(shellPos.transform.localRotation.eulerAngles));
        shellPrefab.GetComponent<Rigidbody>().AddForce(Vector3.up * 80);

        bullet = bulletPrefab.gameObject.GetComponent<

            BulletController>();
        bullet.damage = damage;
        bullet.attackerObj = player;
        gunReload = 0f;
        Destroy(shellPrefab, 2f);
    }

    IEnumerator Reload()
    {
        // Waits one frame, then clears IsFiring and mutes the firing sound; the next gun shot
        // unmutes it.
        yield return new WaitForEndOfFrame();
        UnityStandardAssets.Utility.InputManager.IsFiring = false;
        firingSound.mute = true;
        // The first matching weapon flag wins. Each branch sets IsFiring back to true, fires its
        // own animator trigger and waits 1 second, or 2 for the rocket. A weapon with no flag
        // leaves IsFiring false.
        if (isPistle)
        {
            UnityStandardAssets.Utility.InputManager.IsFiring = true;            
            playerAnim.SetTrigger("pReload");
            yield return new WaitForSeconds(1f);
        }
        else if (isAssult)
        {
            UnityStandardAssets.Utility.InputManager.IsFiring = true;
            
            playerAnim.SetTrigger("aReload");
            yield return new WaitForSeconds(1f);
        }
        else if (isCrossBow)
        {
            UnityStandardAssets.Utility.InputManager.IsFiring = true;
            
            playerAnim.SetTrigger("cReload");
            yield return new WaitForSeconds(1f);
        }
        else if (isRocket)
        {
            UnityStandardAssets.Utility.InputManager.IsFiring = true;
            
            playerAnim.SetTrigger("rReload");
            yield return new WaitForSeconds(2f);
        }
        else if (isGernade)
        {
            UnityStandardAssets.Utility.InputManager.IsFiring = true;
            
            playerAnim.SetTrigger("gReload");
            yield return new WaitForSeconds(1f);
        }
        else if (isFire)
        {
            // The flame weapon also hides its flame particle before it reloads.
            fireParticle.SetActive(false);
            UnityStandardAssets.Utility.InputManager.IsFiring = true;
            
            playerAnim.SetTrigger("fReload");
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(1f);
    }



}
