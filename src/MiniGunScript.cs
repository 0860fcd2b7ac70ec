/*
 * Drives one minigun. In LateUpdate it casts a line from startPosition to the target point for the
 * current level and swaps the crosshairs on what it hits. While gunStartFiring is set, it spins
 * the barrel, turns on tracer emission, loops the audio, shows the muzzle mesh and spawns impact
 * particles. fireButton_State sets that flag, and a coroutine that restarts itself ejects shells
 * while firing. AutoAimPressed separately turns robotObject toward the nearest layer-13 collider
 * unless its sight is blocked.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
public class MiniGunScript : MonoBehaviour {
	RaycastHit hit;
	public GameObject miniGun_FrontSideRotator;
	public GameObject emptyShellSpawn_location;
	public GameObject emptyshells;
	public GameObject bulletTracer;	
	public GameObject emptyShellSpawn_locationForGun2;
	public GameObject fireParticle;	
	public GameObject healthCollider;
	
	public float customFire_delay;
	public float barrelRotationSpeed;
	public bool firing;
	public bool stopping;
	ParticleSystem pst;
	public bool gunStartFiring;
	bool once;

	public Transform startPosition;
	
	public GameObject greenCrossHair;
	public  GameObject redCrossHair;
	
	public EnemyHandler _EnemyHandler;
	
	public bool gunOne;

	/// <summary>
	/// Selects only layer 13 for the OverlapSphere in AutoAimPressed.
	/// </summary>
	int layerMask = 1 << 13;
	Color temp;
	
	bool isTargetLocked;
	bool onceAgain;
	Transform newTarget;
	
	public Transform ParentTransform;
	public float radius;
	RaycastHit[] hits;
	public Transform robotObject;
	public int yOffsetForRaycast;
	public LayerMask searchLayer;
	Vector3 aimDirection = Vector3.zero;
	public float DetectorLength = 20000;
	
	public Transform[] _targetPositions;
	
	/// <summary>
	/// One-based level number, so level 1 reads _targetPositions[0]; the array needs at least as
	/// many entries as the highest level.
	/// </summary>
	int  curntLvl;
	
	void Start () {
		curntLvl = PlayerPrefsHandler.GetCurrentLevel ();
		
		// LateUpdate toggles this tracer emission every frame, so it must be cached here first.
		pst = bulletTracer.GetComponent<ParticleSystem> ();
	}
	IEnumerator scanTarget()
	{
		yield return new WaitForSeconds(0.5f);
		onceAgain = false;
		isTargetLocked = true;
	}
	
	void LateUpdate () {
		// Linecast reports only the first collider on the segment; when nothing is hit, both
		// crosshairs keep their previous state.
		if (Physics.Linecast(startPosition.position, _targetPositions[curntLvl - 1].position, out hit)) {
			if (hit.transform.tag.Equals ("Enemy")) {
			Debug.Log ("isEnemy");
				if(gunStartFiring)
				{
					ApplyDamage (hit.transform.gameObject);
					spawnParticle(hit.transform , hit.point );
					if(hit.transform.GetComponent<EnemyHandler>())
					{
						hit.transform.GetComponent<EnemyHandler>().UpdateEnemyHealthBar ();
					}
				}
				greenCrossHair.SetActive (false);
				redCrossHair.SetActive (true);
			} else if (gunStartFiring && hit.transform.tag.Equals ("Environment")) {
				spawnParticle(hit.transform , hit.point );
				greenCrossHair.SetActive (true);
				redCrossHair.SetActive (false);
			} else {
				greenCrossHair.SetActive (true);
				redCrossHair.SetActive (false);
			}
		}
		
		Debug.DrawLine(startPosition.position, _targetPositions[curntLvl - 1].position, Color.red);
		
		if (gunStartFiring) {
			fireBarrel_Rotation();
			firing = true;
			stopping = false;
			
			// The once flag keeps a single shell chain running; it is cleared when firing stops,
			// so the next press starts a new chain.
			if(!once)
			{
				once = true;
				StartCoroutine("spawnEmptyBullets");
				
			}
			ParticleSystem.EmissionModule em = pst.emission;
			em.enabled = true;
			
			if(!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Play ();
			}
			miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
			
		} else if (!gunStartFiring) {
			newTarget = null;
			once = false;
			// Stopping by string name halts the chain started with the same name.
			StopCoroutine("spawnEmptyBullets");
			firing = false;
			stopping = true;
			GetComponent<AudioSource>().Stop();
			miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
			ParticleSystem.EmissionModule em = pst.emission;
			em.enabled = false;
		}
	}
	
	
	/// <summary>
	/// Waits 0.1 s, then, if still firing, spawns one shell at gun one's or gun two's ejection
	/// point and starts itself again, giving about ten shells per second.
	/// </summary>
	IEnumerator spawnEmptyBullets()
	{
		
		
		yield return new WaitForSeconds(0.1f);
		if(firing)
		{
			if(gunOne){
				Instantiate( emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
			}
			else
			{
				Instantiate( emptyshells, emptyShellSpawn_locationForGun2.transform.position, emptyShellSpawn_locationForGun2.transform.rotation);
			}
			StartCoroutine("spawnEmptyBullets");
			
		}
	}
	
	public void fireButton_State(bool down)
	{
		if(down)
			gunStartFiring = true;
		else
			gunStartFiring = false;
	}
	
	void ApplyDamage (GameObject enemyObject) {
		if (gunStartFiring) {
			
		}

	}
	
	void fireBarrel_Rotation()
	{
		// Spins about local Z, scaled by frame time, so barrelRotationSpeed is degrees per second;
		// for example, 720 gives two turns per second.
		miniGun_FrontSideRotator.transform.Rotate(
			new Vector3(0, 0, Time.deltaTime*barrelRotationSpeed));
	}
	
	void spawnParticle(Transform obj , Vector3 pos)
	{
		GameObject _particle = Instantiate(fireParticle, pos,
		                                               obj.rotation
		                                               );
		
		// Each impact effect is removed after one second.
		Destroy(_particle , 1);
	}

	void SpawnhealthCollider(Transform obj , Vector3 pos)
	{
		GameObject _collider = Instantiate(healthCollider, pos,
		                                               obj.rotation
		                                               );
		
		Destroy(_collider , 1);
	}




	public void AutoAimPressed()
	{
		// The sphere is centred on robotObject, not on this gun.
		Collider[] _hitColliders = Physics.OverlapSphere (robotObject.position, radius, layerMask);
		if (_hitColliders.Length > 0) {

						int closestHitCollider = 0;
						// Starts at radius squared so sqrMagnitude can be compared without square
						// roots; with radius 10 the limit is 100, and a collider 6 units away
						// scores 36 and wins.
						float distance = radius * radius;

						for (int i = 0; i < _hitColliders.Length; i++) {
								float currentDistance = (_hitColliders [i].transform.position - robotObject.position).sqrMagnitude;
								if (currentDistance < distance) {
										distance = currentDistance;
										closestHitCollider = i;
								}

						}

						// The direction starts from this gun's position, while the search above
						// used robotObject's position.
						Vector3 direction = _hitColliders [closestHitCollider].transform.position - transform.position;

						// sorting the array according to their distances
						hits = Physics.RaycastAll (new Vector3 (transform.position.x, transform.position.y + yOffsetForRaycast, transform.position.z), direction, radius, searchLayer)
								.OrderBy (h => h.distance)
										.ToArray ();

						aimDirection = direction;

						// this check will determin wether something is blocking the robot's senses
						if (hits.Length >= 1 && hits [0].collider.gameObject.layer == 0 && !hits [0].collider.gameObject.CompareTag("Player")) {
								// The nearest raycast hit counts as an obstruction when it is on
								// layer 0 and not tagged Player; the turret is then left
								// unrotated.
								Debug.Log ("Sight is blocked");
						} else {
								// rotating our turret onto the target/enemy


								robotObject.LookAt (_hitColliders [closestHitCollider].transform.position);
						}
				} else {
						// Reached when no layer-13 collider lies within radius of robotObject.
						Debug.Log ("Enemy not in range");
				}
		
	}
}
