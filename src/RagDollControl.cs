/*
 * Plays the first clip in its list when the ragdoll spawns. On hitting water it plays splash
 * sounds, spawns two splash effects at the first contact point and removes the ragdoll.
 */
using UnityEngine;

public class RagDollControl : MonoBehaviour
{
    public AudioClip[] SoundList;
    public GameObject PlayerSplash;
    private GameData getGameData;
    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().clip = SoundList[0];
        GetComponent<AudioSource>().Play();
    }

    void Awake()
    {
        // Cached in Awake, so it is set before any collision callback runs.
        getGameData = GameData.instance;
    }

    void OnCollisionEnter(Collision other)
    {
        //add water splash sound here
        if (other.transform.tag == "water")
        {
            getGameData.PlaySound("splash02Official");
            getGameData.PlaySound("ughMan");
            Instantiate(PlayerSplash, other.contacts[0].point, PlayerSplash.transform.rotation);
            Instantiate(PlayerSplash, other.contacts[0].point, PlayerSplash.transform.rotation);
            Destroy(gameObject);
        }
    }
}
