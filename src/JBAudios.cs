/*
 * Holds a character's sound clips and plays them as one-shots. General sounds go through
 * audioSource, while the hit sound has its own audioSourceBeAttacked. The public clip fields are
 * chosen by callers and handed to PlayOneShot; the lifecycle methods do nothing.
 */
using UnityEngine;
using LitJson;

public class JBAudios : MonoBehaviour {

    public AudioSource audioSource;
    public AudioSource audioSourceBeAttacked;

    public AudioClip eat;
    public AudioClip walk;
    public AudioClip walkGrass;
    public AudioClip walkSea;
    public AudioClip walkRiver;
    public AudioClip potion;
    public AudioClip openChest;

    public AudioClip dead;
    public AudioClip hunger;

    public AudioClip heartbeat;

    public AudioClip attackBase;
    public AudioClip attackAxe;
    public AudioClip attackBow;
    public AudioClip attackDagger;
    public AudioClip attackKnife;
    public AudioClip attackShovel;
    public AudioClip attackStick;
    public AudioClip attackSword;

    public AudioClip beAttack;
    public AudioClip electricity;

	#region ----- Unity
	
	// Use this for initialization
	void Awake () 
    {
	    
	}
	// Use this for initialization
	void Start () 
    {
	    
	}
	// Update is called once per frame
	void Update () 
    {
	    
	}

	#endregion
	#region ----- custom method
	
	public void PlayOneShot(AudioClip clipArg)
    {
        // A missing source or unassigned clip is skipped silently instead of being passed to
        // Unity.
        if (audioSource != null && clipArg != null)
        {
            audioSource.PlayOneShot(clipArg);
        }
    }
    public void PlayOneShotBeAttacked()
    {
        // Always plays the beAttack clip; only the source is checked, not the clip.
        if (audioSourceBeAttacked != null)
        {
            audioSourceBeAttacked.PlayOneShot(beAttack);
        }
    }

    #endregion
}
