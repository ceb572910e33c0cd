using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Scene-wide holder for the character list.
/// </summary>
public class CharacterInfoManager : SingeltonBase<CharacterInfoManager>
{
    public CharacterInfo[] characters;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
