using UnityEngine;
using System.Collections;
using Photon;

/// <summary>
/// Fuel. Combustivel do carro, qnd o carro passa por cima dele, recupera o combustivel.
/// </summary>
public class Fuel : PunBehaviour {
	/// <summary>
	/// Can the recovery fuel.
	/// </summary>
	public bool canRecovery = true;
	/// <summary>
	/// The spawn time between fuel recovery.
	/// </summary>
	public float spawnTime = 10f;
	/// <summary>
	/// The amount of fuel recovered.
	/// </summary>
	public float recoveryAmount = 1f;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// A trigger lets cars drive through the pickup instead of hitting it.
		GetComponent<Collider>().isTrigger = true;
	}
	/// <summary>
	/// Metodo para todos os players.
	/// </summary>
	[PunRPC]
	public void TakeFuel(){
		StartCoroutine (SpawnTime ());
	}

	IEnumerator SpawnTime(){
		// canRecovery blocks pickups and the first child stays hidden for spawnTime seconds.
		canRecovery = false;
		transform.GetChild (0).gameObject.SetActive (false);
		yield return new WaitForSeconds (spawnTime);
		transform.GetChild (0).gameObject.SetActive (true);
		canRecovery = true;
	}
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter(Collider other){
		ControllerCar car = other.GetComponent<ControllerCar> ();
		if (car != null && canRecovery) {
			EffectsManager.OnTakeFuel ();
			// Fuel can go above 1 here. ControllerCar clamps it back to 1 on its next update.
			car.boostFuel += recoveryAmount;
			TakeFuel();
		}
	}
}
