/*
 * Keeps a single music player across scene loads. On Awake, if more than one MusicPlayer exists,
 * the one waking up destroys itself; otherwise it is marked DontDestroyOnLoad.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    int musicPlayerAmmount;


    private void Awake()
    {
        MusicPlayerSingleton();
    }

    private void MusicPlayerSingleton()
    {
        musicPlayerAmmount = FindObjectsOfType<MusicPlayer>().Length;

            if (musicPlayerAmmount > 1)
            {
                Destroy(gameObject);
            }

            else
            {
                DontDestroyOnLoad(gameObject);
            }
    }
}
