using UnityEngine;
[System.Serializable]
public class PlayParticlesAndSound : MonoBehaviour
{

	public ParticleSystem particles;
	public AudioSource audioS;
	public Light lum;
	/// <summary>
	/// Triggers twelve particles, the sound and the light together; StopLight turns the light off
	/// again.
	/// </summary>
	public virtual void Play()
	{
		//Play particle effects
		particles.Emit(12);
		//Play sound
		audioS.Play();
		//Turn on the light
		lum.enabled = true;
	}

	
	public virtual void StopLight()
	{
		lum.enabled = false;
	}

	
	public virtual void Main()
	{
	}

}
