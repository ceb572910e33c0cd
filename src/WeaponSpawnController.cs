/*
 * Picks a random share of spawn points, pairs each with a random weapon prefab and later
 * instantiates them. The pairs can be read out and replaced, so a list made elsewhere can be
 * spawned instead; the point objects only mark positions and are hidden at start.
 */
using System.Collections.Generic;
using JalriTec;
using UnityEngine;

public class WeaponAndPlacePair
{
    public int weaponNumber;

    public int positionNumber;

    public WeaponAndPlacePair(int weapon, int position)
    {
        weaponNumber = weapon;
        positionNumber = position;
    }
}
public class WeaponSpawnController : MonoBehaviour
{
    public GameObject[] points;
    public GameObject[] weapons;
    public int percentPointsToCover = 50;
    List<WeaponAndPlacePair> weaponPairs;

    void Start()
    {
        weaponPairs = new List<WeaponAndPlacePair>();
        turnOffMeshes();
       
    }

    void turnOffMeshes()
    {
        for (int i = 0; i < points.Length; i++)
        {
            points[i].SetActive(false);
        }
    }

    public void randomize()
    {
        // The cast truncates: 50 percent of 7 points is 3.5, so 3 points are used.
        int amount = (int)(percentPointsToCover / 100f * points.Length);
        List<int> used = new List<int>();
        int counter = 0;
        int randpoint = 0;
        int randweap = 0;
        // Redraws until enough distinct points are found; weapons may repeat across points.
        while (counter < amount)
        {
            randpoint = UnityEngine.Random.Range(0, points.Length);
            if (!used.Contains(randpoint))
            {
                counter++;
                used.Add(randpoint);
            }
        }
        for (int i = 0; i < used.Count; ++i)
        {
            randweap= Random.Range(0, weapons.Length);
            // Pairs are appended, so calling randomize again adds to the earlier ones.
            weaponPairs.Add(new WeaponAndPlacePair(randweap, used[i]));
        }
    }
    public List<WeaponAndPlacePair> getWeaponPairs()
    {
        return weaponPairs;
    }

    public void setWeaponPairs(List<WeaponAndPlacePair> pairs)
    {
        weaponPairs = pairs;
    }

    public void spawnWeapons()
    {
        for (int i = 0; i < weaponPairs.Count; ++i)
        {
            spawnWeapon(weaponPairs[i].weaponNumber, weaponPairs[i].positionNumber);
        }
    }

    void spawnWeapon(int weaponNum, int positionNum)
    {
        Vector3 position = points[positionNum].transform.position;
        Quaternion rotation = points[positionNum].transform.rotation;
        // Position comes from the point, rotation from the prefab itself.
        GameObject weaponClone = Instantiate(weapons[weaponNum], position, weapons[weaponNum].transform.rotation);
    }
}
