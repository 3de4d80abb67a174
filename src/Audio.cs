/*
 * Plays the attached AudioSource once when the object starts, then waits out the clip's length.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof ( AudioSource ) )]
public class Audio : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start( ) {

        AudioSource audio = GetComponent<AudioSource>();
        audio.Play();

        yield return new WaitForSeconds( audio.clip.length );
	}
}
