/*
 * Drives two child leaf particle systems in a loop: emission turns on for one second, then off for
 * pauseInterval seconds. enableParticle and disableParticle keep the loop going by scheduling each
 * other through Invoke. setSpeed and setDirection change the start speed and the z rotation and
 * clear leaves already emitted. Both use the particle references found in Start, so they need
 * Start to have run.
 */
using UnityEngine;

public class leafParticleController : MonoBehaviour
{
	public LeafSpeed leafSpeed;
	public LeafDirection leafDirection;
	private ParticleSystem particleType1;
	private ParticleSystem particleType2;

	public float pauseInterval = 3f;
	
	// Use this for initialization
	void Start ()
	{
		// The children must be named exactly "leafType1Particle" and "leafType2Particle";
		// otherwise Find returns null and this line throws.
		particleType1 = transform.Find ("leafType1Particle").gameObject.GetComponent<ParticleSystem> ();
		particleType2 = transform.Find ("leafType2Particle").gameObject.GetComponent<ParticleSystem> ();
		// Invoke finds methods by name, so renaming enableParticle or disableParticle stops the
		// loop.
		Invoke ("enableParticle", pauseInterval);
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void enableParticle ()
	{
		this.setEmitParticle (true);
		Invoke ("disableParticle", 1);
	}

	void disableParticle ()
	{
		this.setEmitParticle (false);
		Invoke ("enableParticle", pauseInterval);
	}

	private void setEmitParticle (bool value)
	{
		// EmissionModule is a struct that refers to the system, so setting enabled on this copy
		// still changes the particle system.
		ParticleSystem.EmissionModule emissionModule = particleType1.emission;
		emissionModule.enabled = value;
		emissionModule = particleType2.emission;
		emissionModule.enabled = value;
	}

	public void setSpeed (LeafSpeed speed)
	{
		float windSpeed = 0;
		// Speeds map to 0, 4, 8 and 16; an unlisted value stays 0.
		if (speed == LeafSpeed.LEAF_SPEED_NO_WIND) {
			windSpeed = 0;
		} else if (speed == LeafSpeed.LEAF_SPEED_SLOW) {
			windSpeed = 4;
		} else if (speed == LeafSpeed.LEAF_SPEED_NORMAL) {
			windSpeed = 8;
		} else if (speed == LeafSpeed.LEAF_SPEED_FAST) {
			windSpeed = 16;
		}
		ParticleSystem.MainModule mainModule = particleType1.main;
		mainModule.startSpeed = windSpeed;
		mainModule = particleType2.main;
		mainModule.startSpeed = windSpeed;

		particleType1.Clear ();
		particleType2.Clear ();
	}

	public void setDirection (LeafDirection direction)
	{
		// Rotation is about z in degrees: SOUTH is 0, WEST -90, EAST 90 and NORTH 180, with each
		// diagonal halfway between.
		if (direction == LeafDirection.LEAF_DIR_WEST) {
			this.transform.localEulerAngles = new Vector3 (0, 0, -90);
		} else if (direction == LeafDirection.LEAF_DIR_SOUTH) {
			this.transform.localEulerAngles = new Vector3 (0, 0, 0);
		} else if (direction == LeafDirection.LEAF_DIR_SOUTH_WEST) {
			this.transform.localEulerAngles = new Vector3 (0, 0, -45);
		} else if (direction == LeafDirection.LEAF_DIR_SOUTH_EAST) {
			this.transform.localEulerAngles = new Vector3 (0, 0, 45);
		} else if (direction == LeafDirection.LEAF_DIR_NORTH) {
			this.transform.localEulerAngles = new Vector3 (0, 0, 180);
		} else if (direction == LeafDirection.LEAF_DIR_NORTH_WEST) {
			this.transform.localEulerAngles = new Vector3 (0, 0, -135);
		} else if (direction == LeafDirection.LEAF_DIR_NORTH_EAST) {
			this.transform.localEulerAngles = new Vector3 (0, 0, 135);
		} else if (direction == LeafDirection.LEAF_DIR_EAST) {
			this.transform.localEulerAngles = new Vector3 (0, 0, 90);
		}

		particleType1.Clear ();
		particleType2.Clear ();
	}

}
